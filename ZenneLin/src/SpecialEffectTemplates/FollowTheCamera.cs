/*
 * Keeps a camera fixed relative to an agent's eyes for a given number of seconds. The agent
 * overload of SpecialEffectOperation starts a timed follow. The screen tick rebuilds the camera
 * frame from the agent's current frame on every tick. When time runs out, the tick clears trigger
 * and resets time to zero, which lets the next request through.
 */
using ZenneLin.CameraControlSystem;
using ZenneLin.Utils;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.MountAndBlade.View.MissionViews;

namespace ZenneLin.SpecialEffectTemplates
{

    public class FollowTheCamera : AbstractSpecialEffectTemplate
    {
        public override bool trigger { get; set; } = false;
        public bool trigger2 { get; set; } = false;

        private MatrixFrame rotaryPositioning = MatrixFrame.Identity;
        public MatrixFrame mainAgentPosition;
        public Vec3 eyeGlobalPosition { get; set; }
        public override MatrixFrame targetMatrixFrame { get; set; }
        public override Camera controlCamera { get; set; }
        public override Mission controlMission { get; set; }
        public override MissionCameraFadeView cameraFadeViewController { get; set; }
        public override float speed { get; set; }
        public Agent agent { get; set; }
        public float distance { get; set; }

        /// <summary>
        /// Records the camera and mission and arms trigger. The tick path, however, reads agent and
        /// missionTimer, which only the agent overload sets.
        /// </summary>
        public override void SpecialEffectOperation(ref Camera controlCamera, Mission controlMission = null, float speed = 1, MatrixFrame targetMatrixFramee = new MatrixFrame(), float dt = 0f)
        {
            this.controlCamera = controlCamera;
            targetMatrixFrame = targetMatrixFramee;
            this.controlMission = controlMission;
            this.speed = speed;
            this.trigger = true;
        }
        public float dt2 = 0f;
        public float radianS { get; set; } = 0f;
        public float radianF { get; set; } = 0f;
        public float radianU { get; set; } = 0f;
        public float time { get; set; } = 0f;


        private MissionTimer missionTimer;
        

        /// <summary>
        /// Ignored while time is non-zero, so a follow that is already running is not restarted;
        /// the tick sets time back to 0 when the follow ends. Passing a time of 0 leaves the guard
        /// open, so the next call overwrites these settings.
        /// </summary>
        public override void SpecialEffectOperation(ref Camera controlCamera, Agent agent, float distance, float time, float radianS = 0, float radianF = 0, float radianU = 0)
        {
            if (this.time == 0f)
            {
                this.controlCamera = controlCamera;
                this.agent = agent;
                this.distance = distance;
                this.time = time;
                missionTimer = new MissionTimer(time);
                this.radianS = radianS;
                this.radianF = radianF;
                this.radianU = radianU;
                trigger = true;
            }

        }
        public override void OnMissionScreenTick(float dt)
        {
            base.OnMissionScreenTick(dt);
            if (this.trigger)
            {
                // Ends about 0.1 s early. With time 5, the follow stops on the first tick where at
                // least 4.9 s have passed since the timer started.
                if (time - missionTimer.GetStartTime().ElapsedSeconds<=0.1f)
                {
                    this.trigger = false;
                    this.time = 0f;
                }
                else
                {
                    // Starts from the agent's frame on every tick, so the camera tracks the agent
                    // as it moves and turns. The frame is turned a quarter turn plus radianS about
                    // the s axis, then by radianF about f and radianU about u, with all axes taken
                    // from an identity frame. It is then placed at the eye and offset by distance.
                    MatrixFrame matrixFrame = agent.Frame;
                    RotationalMove.Move(ref matrixFrame, MathF.PI / 2f, rotaryPositioning.rotation.s);

                    RotationalMove.Move(ref matrixFrame, radianS, rotaryPositioning.rotation.s);
                    RotationalMove.Move(ref matrixFrame, radianF, rotaryPositioning.rotation.f);
                    RotationalMove.Move(ref matrixFrame, radianU, rotaryPositioning.rotation.u);
                    matrixFrame.origin = agent.GetEyeGlobalPosition();
                    HorizontalMove.Move(ref matrixFrame, distance, CameraMoveEnum.ELEVATE);
                    controlCamera.Frame = matrixFrame;
                }
            }

            
        }
    }
}
