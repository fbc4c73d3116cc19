/*
 * Replaces the campaign map camera calculation. It builds a frame that views the target from the
 * given bearing, elevation and distance. It then clamps the target to a box around the map center
 * and shifts the camera by the same amount.
 */
using HarmonyLib;
using SandBox.View.Map;
using System;
using System.Runtime.CompilerServices;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;

namespace ZenneLin.Utils
{
	[HarmonyPatch(typeof(MapScreen), "ComputeMapCamera")]
	public class HarmonyComputeMapCamera
	{
        public static Vec2 vec2  = new Vec2();
        public static bool Prefix(ref MatrixFrame __result, MapScreen __instance, ref Vec3 cameraTarget, float cameraBearing, float cameraElevation, float cameraDistance, ref Vec2 lastUsedIdealCameraTarget)
        {

            Vec2 vec = cameraTarget.AsVec2;
            MatrixFrame identity = MatrixFrame.Identity;
            identity = MatrixFrame.Identity;
            identity.origin = cameraTarget;

            // Each rotation acts on the already rotated frame, so their order sets the final view
            // direction.
            identity.rotation.RotateAboutSide(MathF.PI / 2f);
            identity.rotation.RotateAboutForward(-cameraBearing);
            identity.rotation.RotateAboutSide(-cameraElevation);
            // Backs the camera away from the target along the rotated up axis, two units beyond
            // the requested distance.
            identity.origin += identity.rotation.u * (cameraDistance + 2f);

            Vec2 center = (Campaign.MapMinimumPosition + Campaign.MapMaximumPosition) * 0.5f;

            // Half-extents of the allowed box, measured from the map center to the static vec2
            // field.
            float num = vec2.y - center.y;
            float num2 = vec2.x - center.x;

            vec.x = MBMath.ClampFloat(vec.x, center.x - num2, center.x + num2);
            vec.y = MBMath.ClampFloat(vec.y, center.y - num, center.y + num);
            // Written back through ref, so the caller's remembered target is clamped too.
            lastUsedIdealCameraTarget.x = MBMath.ClampFloat(lastUsedIdealCameraTarget.x, center.x - num2, center.x + num2);
            lastUsedIdealCameraTarget.y = MBMath.ClampFloat(lastUsedIdealCameraTarget.y, center.y - num, center.y + num);
            // Moves the camera in x and y by the amount the target was clamped, keeping its angle
            // and height.
            identity.origin.x += vec.x - cameraTarget.x;
            identity.origin.y += vec.y - cameraTarget.y;
            __result = identity;
            return false;
        }

    }
}
