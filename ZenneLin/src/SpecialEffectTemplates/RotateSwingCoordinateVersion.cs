/*
 * Derives a target orientation from the direction toward a world position, then swings the camera
 * to it over several ticks. Targe builds a frame from the unit direction between the camera origin
 * and the position, keeps it in rotaryPositioning and queues its rotation. The tick loop then pops
 * the head once the camera rotation matches within tolerance, and otherwise steps toward it with
 * PointToPointMove.Move. Targe reads controlCamera's frame, so the camera has to be set before
 * Targe is called.
 */
using HarmonyLib;
using ZenneLin.CameraControlSystem;
using ZenneLin.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.MountAndBlade.View.MissionViews;

namespace ZenneLin.SpecialEffectTemplates
{
    internal class RotateSwingCoordinateVersion : AbstractSpecialEffectTemplate
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MatrixFrame targetFrame = default(MatrixFrame);

        public override MatrixFrame targetMatrixFrame
        {
            get { return targetFrame; }
            set { targetFrame = value; }
        }

        public override Camera controlCamera { get; set; } = Camera.CreateCamera();

        /// <summary>
        /// Overwritten by each Targe call with the frame built there.
        /// </summary>
        private MatrixFrame rotaryPositioning = MatrixFrame.Identity;

        public override Mission controlMission { get; set; }

        public override MissionCameraFadeView cameraFadeViewController { get; set; }

        public override float speed { get; set; }

        public List<Mat3> targetMat3s { get; set; } = new List<Mat3>();

        public override bool trigger { get; set; } = false;

        public bool trigger2 { get; set; } = false;
        public Mat3 targetMat3 { get; set; }

        public override void OnMissionTick(float dt)
        {
            base.OnMissionTick(dt);
        }

        public override void SpecialEffectOperation(ref Camera controlCamera, Mission controlMission = null, float speed = 1, MatrixFrame targetMatrixFramee = default(MatrixFrame), float dt = 0)
        {
            this.controlCamera = controlCamera;
            this.controlMission = controlMission;
            this.speed = speed;
        }
        /// <summary>
        /// 输入Mat3。速度
        /// </summary>
        public override void SpecialEffectOperation(ref Camera controlCamera, Mission controlMission, float speed, Mat3 targetMat3, float dt = 0)
        {
            // In this class targetMat3 is only stored: nothing is queued and trigger is not
            // touched.
            this.controlCamera = controlCamera;
            this.targetMat3 = targetMat3;
            this.controlMission = controlMission;
            this.speed = speed;
        }

        /// <summary>
        /// Diagonal-only comparison: entries [0][0], [1][1] and [2][2] must each differ by less
        /// than 0.001.
        /// </summary>
        private bool RotationDifferenceJudgment(Mat3 m1, Mat3 m2)
        {
            int a = 0;
            float d = 0.001f;
            if (MathF.Abs(m1[0][0] - m2[0][0]) < d)
            {
                a++;
            }
            if (MathF.Abs(m1[1][1] - m2[1][1]) < d)
            {
                a++;
            }
            if (MathF.Abs(m1[2][2] - m2[2][2]) < d)
            {
                a++;
            }
            if (a == 3)
            {
                return true;
            }
            else
            {
                return false;
            }
                
        }
        /// <summary>
        /// 输坐标。一次性轨道
        /// </summary>
        public override void Targe(Vec3 Position) 
        {
            // Unit vector from the camera origin toward Position. For example, a camera at (0, 0,
            // 0) and Position (0, 0, 10) give (0, 0, 1).
            Vec3 v = (Position - controlCamera.Frame.origin).NormalizedCopy();
            SetCameraFrame(controlCamera.Frame.origin, v, out rotaryPositioning);
            targetMat3s.Add(rotaryPositioning.rotation);
            trigger = true;
        }

        /// <summary>
        /// The u row is the reversed direction, while the s and f rows start from the constant Side
        /// and Up vectors. Orthonormalize then adjusts the rows so they form a rotation matrix.
        /// </summary>
        private void SetCameraFrame(Vec3 position, Vec3 direction, out MatrixFrame cameraFrame)
        {
            cameraFrame.origin = position;
            cameraFrame.rotation.s = Vec3.Side;
            cameraFrame.rotation.f = Vec3.Up;
            cameraFrame.rotation.u = -direction;
            cameraFrame.rotation.Orthonormalize();
        }

        public override void OnMissionScreenTick(float dt)
        {
            base.OnMissionScreenTick(dt);
            if (base.Mission != null && base.MissionScreen.IsMissionTickable)
            {
                UpdateFadeState(dt);
            }
        }
        protected void UpdateFadeState(float dt)
        {
            // A pop happens only after at least one step has been issued, and an exact frame match
            // with targetMatrixFrame also counts as arrival.
            if (trigger2)
            {
                if (controlCamera.Frame == targetMatrixFrame || RotationDifferenceJudgment(controlCamera.Frame.rotation, targetMat3s[0]))
                {
                    targetMat3s.Remove(targetMat3s[0]);
                    if (targetMat3s.Count == 0)
                    {
                        trigger = false;
                        trigger2 = false;
                    }
                }
            }
            // Once the last target is popped trigger is false, so targetMat3s[0] is not read on an
            // empty list.
            if (trigger)
            {
                Camera c = TaleWorlds.Engine.Camera.CreateCamera();
                c = controlCamera;
                PointToPointMove.Move(ref c, targetMat3s[0], speed);
                controlCamera = c;
                trigger2 = true;
            }
        }
    }
}
