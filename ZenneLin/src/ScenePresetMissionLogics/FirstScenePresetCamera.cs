/*
 * Scripts a mission cutscene around a custom camera. Initialization clones the combat camera into
 * controlCamera and must run before the shot methods. Those methods place the camera near the main
 * agent or at tagged scene entities and pass effect templates to SpecialEffectController.
 * SecondCamera and ThirdCamera also kill every unit of the first and second preset formations.
 * EndCamera hands the last frame to the free camera, releases controlCamera and returns the main
 * agent to the player, so shot methods belong before it.
 */
using HarmonyLib;
using ZenneLin.CameraControlSystem;
using ZenneLin.SpecialEffectTemplates;
using ZenneLin.Utils;
using System.Collections.Generic;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.MountAndBlade.View;
using TaleWorlds.MountAndBlade.View.MissionViews;

namespace ZenneLin.ScenePresetMissionLogics
{
    public class FirstScenePresetCamera : MissionView
    {
        private Camera controlCamera;
        public GameEntity gameEntity;
        private MatrixFrame objectWorldFrame;
        private Mat3 controlCameraFrameRotation;
        private float GetFovVertical;



        /// <summary>
        /// Initialization dereferences this, so a combat camera must exist when it runs.
        /// </summary>
        public Camera combatCamera
        {
            get
            {
                if (this.MissionScreen.CombatCamera != null)
                {
                    return this.MissionScreen.CombatCamera;
                }
                return null;
            }
        }



        public FirstScenePresetCamera Initialization()
        {
            controlCamera=Camera.CreateCamera();
            controlCamera.FillParametersFrom(combatCamera);

            gameEntity = combatCamera.Entity;
            objectWorldFrame = combatCamera.Frame;
            controlCamera.Frame=objectWorldFrame;
            controlCameraFrameRotation = controlCamera.Frame.rotation;
            // Saved so ThirdCamera can reapply the original vertical field of view.
            GetFovVertical = controlCamera.GetFovVertical();
            Mission.GetMissionBehavior<SpecialEffectController>().SpecialEffectOperation(ref controlCamera, Mission);
            return this;
        }

        public void drink()
        {
            Mission.GetMissionBehavior<SpecialEffectController>().SpecialEffectOperation(ref controlCamera, Mission);
            // Making controlCamera the mission's custom camera is what puts the frame set below on
            // screen.
            MissionScreen.CustomCamera = controlCamera;

            // Starts from the main agent's frame, turns it about the identity side and forward
            // axes, then anchors it at the eye position before raising and tilting it.
            MatrixFrame matrix = Agent.Main.Frame;
            RotationalMove.Move(ref matrix, 1.5707963f, MatrixFrame.Identity.rotation.s);
            RotationalMove.Move(ref matrix, 3.1415925f, MatrixFrame.Identity.rotation.f);

            matrix.origin = Agent.Main.GetEyeGlobalPosition();
            HorizontalMove.Move(ref matrix, 2, CameraMoveEnum.ELEVATE);
            RotationalMove.Move(ref matrix, -0.31415924f, MatrixFrame.Identity.rotation.f);
            RotationalMove.Move(ref matrix, 0.07853981f, MatrixFrame.Identity.rotation.s);
            controlCamera.Frame = matrix;
        }
        public void FirstCamera()
        {
            controlCamera.Frame = Mission.Scene.FindEntityWithTag("zaltavo_camera_000").GetFrame();
        }

        /// <summary>
        /// u is set to the negated direction with fixed side and forward seeds. Orthonormalize then
        /// turns the three axes into an orthonormal basis.
        /// </summary>
        private void SetCameraFrame(Vec3 position, Vec3 direction, out MatrixFrame cameraFrame)
        {
            cameraFrame.origin = position;
            cameraFrame.rotation.s = Vec3.Side;
            cameraFrame.rotation.f = Vec3.Up;
            cameraFrame.rotation.u = -direction;
            cameraFrame.rotation.Orthonormalize();
        }

        public void SecondCamera()
        {
            // The templates switch the main agent to AI control and follow the last unit of
            // formation2, which therefore needs at least one unit. That unit also gets a torch.
            Mission.GetMissionBehavior<SpecialEffectController>().SpecialEffectLinearControl
                (
                new AbstractSpecialEffectTemplateStruct(Mission.GetMissionBehavior<AgentControllerSwitch>(),Mission.MainAgent,Agent.ControllerType.AI),
                new AbstractSpecialEffectTemplateStruct(Mission.GetMissionBehavior<FollowTheCamera>(), FirstScenePreset.formation2.GetUnitWithIndex(FirstScenePreset.formation2.CountOfUnits-1), 5, 6.8f, 0, 3.1415925f, 0)
                );
            Extends.GetTorch(FirstScenePreset.formation2.GetUnitWithIndex(FirstScenePreset.formation2.CountOfUnits-1));


            // Agents are gathered before any dies, so the kill loop never indexes the formation
            // while deaths may change its contents.
            var count = FirstScenePreset.formation1.CountOfUnits;
            List<Agent> agents = new List<Agent>();

            for (int i = 0; i < count; i++)
            {
                agents.Add(FirstScenePreset.formation1.GetUnitWithIndex(i));
            }

            Blow blow = new Blow
            {
                VictimBodyPart = BoneBodyPartType.Chest,
                InflictedDamage =1000,
                SelfInflictedDamage = 1,
                AbsorbedByArmor = 0,
                DamageCalculated = true,
            };


            for (int i = 0; i < count; i++)
            {
                agents[i].Die(blow);
            }
        }

        public void ThirdCamera() 
        {
            // Reapplies the field of view saved in Initialization, with near and far planes 0.02
            // and 200.
            controlCamera.SetFovVertical(GetFovVertical, Screen.AspectRatio, 0.02f, 200f);
            controlCamera.Frame = Mission.Scene.FindEntityWithTag("zaltavo_camera_002").GetFrame();

            MatrixFrame matrix = controlCamera.Frame;
            // matrix is the tagged frame raised by 60. The second template gets its origin and
            // rotation, while the camera itself starts at the tag.
            HorizontalMove.Move(ref matrix, 60, CameraMoveEnum.ELEVATE);

            Mission.GetMissionBehavior<SpecialEffectController>().SpecialEffectLinearControl
                (
                new AbstractSpecialEffectTemplateStruct(Mission.GetMissionBehavior<PointToPointRotationAndMovement>(), 0.003f, default(MatrixFrame)),
                new AbstractSpecialEffectTemplateStruct(Mission.GetMissionBehavior<PointToPointRotationAndMovement>(), matrix.origin, matrix.rotation)
                );

            // Uses the same gather-then-kill steps as SecondCamera, applied to formation2.
            var count = FirstScenePreset.formation2.CountOfUnits;
            List<Agent> agents = new List<Agent>();

            for (int i = 0; i < count; i++)
            {
                agents.Add(FirstScenePreset.formation2.GetUnitWithIndex(i));
            }

            Blow blow = new Blow
            {
                VictimBodyPart = BoneBodyPartType.Chest,
                InflictedDamage = 1000,
                SelfInflictedDamage = 1,
                AbsorbedByArmor = 0,
                DamageCalculated = true,
            };

            for (int i = 0; i < count; i++)
            {
                agents[i].Die(blow);
            }
        }


        public void EndCamera()
        {
            // The free camera continues from the custom camera's last frame before that camera is
            // cleared and released.
            MissionScreen.UpdateFreeCamera(MissionScreen.CustomCamera.Frame);
            MissionScreen.CustomCamera = null;
            controlCamera.ReleaseCamera();
            // Reverses the AI switch made in SecondCamera.
            Agent.Main.Controller = Agent.ControllerType.Player;
        }

        public void BattleEnd()
        {
            controlCamera.Frame = Mission.Scene.FindEntityWithTag("zaltavo_camera_002").GetFrame();
        }
    }
}
