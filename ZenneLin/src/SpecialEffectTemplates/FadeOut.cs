/*
 * Starts a camera fade-out on a mission. SpecialEffectOperation only records the camera, mission,
 * target frame and speed and arms trigger. The next OnMissionScreenTick looks up the mission's
 * MissionCameraFadeView and calls BeginFadeOut with that speed.
 */
using SandBox.View.Map;
using ZenneLin.SpecialEffectTemplates;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.MountAndBlade.View.MissionViews;
//淡出
namespace ZenneLin.SpecialEffectTemplates
{
    public class FadeOut : AbstractSpecialEffectTemplate
    {
        public override bool trigger { get; set; } = false;
        public bool trigger2 { get; set; } = false;
        public override MatrixFrame targetMatrixFrame { get; set; }
        public override Camera controlCamera { get; set; }
        public override Mission controlMission { get; set; }
        public override MissionCameraFadeView cameraFadeViewController { get; set; }
        public override float speed { get; set; }

        /// <summary>
        /// controlMission defaults to null but is dereferenced on the next tick, so callers must
        /// pass the mission that owns the fade view.
        /// </summary>
        public override void SpecialEffectOperation(ref Camera controlCamera, Mission controlMission = null, float speed = 1, MatrixFrame targetMatrixFramee = default, float dt = 0)
        {
            
            this.controlCamera = controlCamera;
            this.targetMatrixFrame = targetMatrixFramee;
            this.controlMission = controlMission;
            this.speed = speed;
            trigger = true;
        }
        public override void OnMissionScreenTick(float dt)
        {
            base.OnMissionScreenTick(dt);
            if (trigger)
            {
                cameraFadeViewController = controlMission.GetMissionBehavior<MissionCameraFadeView>() as MissionCameraFadeView;
                cameraFadeViewController.BeginFadeOut(speed);
                trigger2 = true;
            }
            // trigger2 was just set, so both flags clear in the same tick and BeginFadeOut runs
            // only once for each SpecialEffectOperation call.
            if (trigger && trigger2)
            {
                trigger = false;
                trigger2 = false;

            }
        }
    }
}
