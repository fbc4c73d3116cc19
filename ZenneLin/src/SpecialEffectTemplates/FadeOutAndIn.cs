/*
 * Runs a camera fade-out, an optional black hold and a fade-in on a mission. A
 * SpecialEffectOperation call stores the camera, the mission and the timings, then sets trigger.
 * On the next mission screen tick, the mission's MissionCameraFadeView is looked up,
 * BeginFadeOutAndIn is started with the stored times and the flags are cleared, so each call
 * produces one fade.
 */
using HarmonyLib;
using ZenneLin.Utils;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.MountAndBlade.View.MissionViews;

namespace ZenneLin.SpecialEffectTemplates
{
    public class FadeOutAndIn : AbstractSpecialEffectTemplate
    {
        public override MatrixFrame targetMatrixFrame { get; set; }

        public override Camera controlCamera { get; set; }

        public override Mission controlMission { get; set; }

        public override MissionCameraFadeView cameraFadeViewController { get; set; }

        public override float speed { get; set; }

        public override bool trigger { get; set; } = false;

        public bool trigger2 { get; set; } = false;

        /// <summary>
        /// These durations are passed straight to BeginFadeOutAndIn. The defaults give a fade out
        /// of 1, no black hold, then a fade in of 1.
        /// </summary>
        public float blackTime { get; set; } = 0;
        public float fadeOutTime { get; set; } = 1;
        public float fadeInTime { get; set; } = 1;

        /// <summary>
        /// This overload only arms the fade. It runs with whatever fade times are already stored:
        /// 1, 0 and 1 unless the timing overload set them earlier.
        /// </summary>
        public override void SpecialEffectOperation(ref Camera controlCamera, Mission controlMission = null, float speed = 1, MatrixFrame targetMatrixFramee = default(MatrixFrame), float dt = 0)
        {
            this.controlCamera = controlCamera;
            this.controlMission = controlMission;
            this.speed = speed;
            trigger = true;
        }
        /// <summary>
        /// controlMission has to be non-null by the next tick, because the tick fetches the fade
        /// view from it.
        /// </summary>
        public override void SpecialEffectOperation(ref Camera controlCamera, Mission controlMission = null, float fadeOutTime=1, float blackTime=0, float fadeInTime=1)
        {
            this.controlCamera = controlCamera;
            this.controlMission = controlMission;
            this.fadeOutTime = fadeOutTime;
            this.blackTime = blackTime;
            this.fadeInTime = fadeInTime;
            trigger = true;
        }
        public override void OnMissionScreenTick(float dt)
        {
            base.OnMissionScreenTick(dt);
            if (trigger)
            {
                // The fade view is fetched again on every run instead of being kept from an
                // earlier call.
                cameraFadeViewController = controlMission.GetMissionBehavior<MissionCameraFadeView>();
                cameraFadeViewController.BeginFadeOutAndIn(fadeOutTime, blackTime, fadeInTime);
                trigger2 = true;
                if (trigger2)
                {
                    // Clearing trigger makes the fade start once per call instead of every frame.
                    // SpecialEffectController takes trigger back at false as the sign that this
                    // entry is done.
                    trigger = false;
                    trigger2 = false;
                }
            }
        }
    }
}
