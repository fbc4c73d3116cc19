/*
 * Hands the view back from a custom camera to the mission screen's own camera. The missionScreen
 * overload stores the screen and arms trigger. The next screen tick moves the free camera to the
 * custom camera's last frame, drops the custom camera, and clears both flags within that same
 * tick.
 */
using ZenneLin.Utils;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.MountAndBlade.View.MissionViews;

namespace ZenneLin.SpecialEffectTemplates
{
    class OriginalCamera : AbstractSpecialEffectTemplate
    {
       
        public override bool trigger { get; set; } = false;
        public bool trigger2 { get; set; } = false;
        public override MatrixFrame targetMatrixFrame { get; set; }
        public override Camera controlCamera { get; set; }
        public override Mission controlMission { get; set; }
        public override MissionCameraFadeView cameraFadeViewController { get; set; }
        public override float speed { get; set; }

        public TaleWorlds.MountAndBlade.View.Screens.MissionScreen missionScreen { get; set; }

        /// <summary>
        /// Leaves missionScreen unset, but the tick dereferences it. A request through this
        /// overload therefore needs the screen to have been stored earlier by the other overload.
        /// </summary>
        public override void SpecialEffectOperation(ref Camera controlCamera, Mission controlMission = null, float speed = 1, MatrixFrame targetMatrixFramee = new MatrixFrame(), float dt = 0)
        {
            this.controlCamera = controlCamera;
            targetMatrixFrame = targetMatrixFramee;
            this.controlMission = controlMission;
            this.speed = speed;
            this.trigger = true;
        }

        public override void SpecialEffectOperation(ref Camera controlCamera, TaleWorlds.MountAndBlade.View.Screens.MissionScreen missionScreen, Mission controlMission = null, float speed = 1, MatrixFrame targetMatrixFramee = new MatrixFrame(), float dt = 0)
        {
            
            this.controlCamera = controlCamera;
            targetMatrixFrame = targetMatrixFramee;
            this.controlMission = controlMission;
            this.missionScreen = missionScreen;
            this.speed = speed;
            this.trigger = true;
        }

        public override void OnMissionScreenTick(float dt)
        {
            base.OnMissionScreenTick(dt);
            if (trigger)
            {
                // The free camera is updated before CustomCamera is cleared, so it takes over from
                // the frame the custom view last had.
                if(missionScreen.CustomCamera !=null)
                {
                    missionScreen.UpdateFreeCamera(missionScreen.CustomCamera.Frame);
                    missionScreen.CustomCamera = null;
                    controlCamera.ReleaseCamera();
                    this.trigger2 = true;
                }
                // This is also true right after the block above runs. So a screen with no custom
                // camera, and one that has just lost it, both finish in a single tick.
                if (missionScreen.CustomCamera == null)
                {
                    this.trigger2 = true;
                }
            }
            if(trigger && trigger2)
            {
                this.trigger = false;
                this.trigger2 = false;
            }
        }
    }
}
