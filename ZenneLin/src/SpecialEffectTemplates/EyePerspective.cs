/*
 * Puts the mission camera at the main agent's eye position, keeping the camera's current
 * orientation. SpecialEffectOperation builds the target frame, the next screen tick applies it,
 * and the tick after that clears both flags.
 */
using ZenneLin.CameraControlSystem;
using ZenneLin.Utils;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.MountAndBlade.View.MissionViews;

namespace ZenneLin.SpecialEffectTemplates
{
    public class EyePerspective : AbstractSpecialEffectTemplate
    {
        public override bool trigger { get; set; } = false;
        public bool trigger2 { get; set; } = false;

        public MatrixFrame mainAgentPosition;
        public override MatrixFrame targetMatrixFrame { get; set; }
        public override Camera controlCamera { get; set; }
        public override Mission controlMission { get; set; }
        public override MissionCameraFadeView cameraFadeViewController { get; set; }
        public override float speed { get; set; }
        public Vec3 eyeGlobalPosition { get; set; }

        

        /// <summary>
        /// Requires a non-null mission whose MainAgent is set, since the eye position is read from
        /// it here. The frame is rebuilt from scratch on every call, so the -0.3 offset applied in
        /// the tick does not pile up across repeated requests.
        /// </summary>
        public override void SpecialEffectOperation(ref Camera controlCamera, Mission controlMission = null, float speed = 1, MatrixFrame targetMatrixFramee = new MatrixFrame(), float dt = 0f)
        {
            this.controlCamera = controlCamera;
            targetMatrixFrame = targetMatrixFramee;
            this.controlMission = controlMission;
            this.eyeGlobalPosition = this.controlMission.MainAgent.GetEyeGlobalPosition();
            mainAgentPosition = controlCamera.Frame;
            mainAgentPosition.origin = eyeGlobalPosition;
            this.speed = speed;
            this.trigger = true;
        }
        /// <summary>
        /// Runs as a two-tick cycle. The first tick with trigger set moves the frame by -0.3
        /// through HorizontalMove in ELEVATE mode and assigns it to the camera. The second tick
        /// sees trigger2 and resets both flags.
        /// </summary>
        public override void OnMissionScreenTick(float dt)
        {
            base.OnMissionScreenTick(dt);
            if(trigger)
            {
                if(trigger2)
                {
                    trigger = false;
                    trigger2 = false;
                    return;
                }
                HorizontalMove.Move(ref mainAgentPosition, -0.3f, CameraMoveEnum.ELEVATE);
                controlCamera.Frame = mainAgentPosition;
                trigger2 = true;
            }
            
        }


    }
}
