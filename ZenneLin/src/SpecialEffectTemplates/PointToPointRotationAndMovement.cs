/*
 * Moves a camera through queued target rotations and positions, one target at a time. Targe calls
 * append to targetMat3s and targetVec3s and set trigger. On each tickable mission screen tick,
 * UpdateFadeState steps the camera toward the head of each non-empty queue with
 * PointToPointMove.Move at the stored speed. TriggerMonitor then drops a head once the camera is
 * close enough to it. Rotation and position progress are tracked separately by trigger2 and
 * trigger3, and trigger returns to false only when neither has work left. SpecialEffectOperation
 * supplies the camera that UpdateFadeState moves, so it has to run before the first tick with
 * trigger set.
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
    internal class PointToPointRotationAndMovement : AbstractSpecialEffectTemplate
    {
        /// <summary>
        /// targetFrame backs targetMatrixFrame. TriggerMonitor counts an exact match between the
        /// camera frame and this value as arriving at the current target.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MatrixFrame targetFrame = default(MatrixFrame);

        public override MatrixFrame targetMatrixFrame {
            get { return targetFrame; }
            set { targetFrame = value; }
        }

        public override Camera controlCamera { get; set; }

        public override Mission controlMission { get; set; }

        public override MissionCameraFadeView cameraFadeViewController { get; set; }

        public override float speed { get; set; }

        public Vec3 targetVec3 { get; set; }

        public Mat3 targetMat3 { get; set; }

        /// <summary>
        /// These are first-in, first-out queues. Index 0 is the target being approached, and
        /// entries are removed from the front as they are reached.
        /// </summary>
        public List<Vec3> targetVec3s { get; set; } = new List<Vec3>();
        public List<Mat3> targetMat3s { get; set; } = new List<Mat3>();
        public override bool trigger { get; set; } = false;

        /// <summary>
        /// trigger2 stays true while rotation targets remain, and trigger3 does the same for
        /// position targets.
        /// </summary>
        public bool trigger2 { get; set; } = false;

        public bool trigger3 { get; set; } = false;

        public override void OnMissionTick(float dt)
        {
            base.OnMissionTick(dt);
        }

        /// <summary>
        /// Only the camera and speed are kept here; targets come in through Targe.
        /// </summary>
        public override void SpecialEffectOperation(ref Camera controlCamera, Mission controlMission = null, float speed = 1, MatrixFrame targetMatrixFramee = default(MatrixFrame), float dt = 0)
        {
            this.controlCamera = controlCamera;
            this.speed = speed;
        }
        public override void SpecialEffectOperation(ref Camera controlCamera, Mission controlMission, float speed, Vec3 targetVec3, float dt = 0)
        {
            this.controlCamera = controlCamera;
            this.speed = speed;
        }

        /// <summary>
        /// Closeness test for arrival. When ob1 is a Vec3, all three components must be within 0.1:
        /// a camera at (1, 2, 3.05) matches a target at (1, 2, 3), but one at (1, 2, 3.2) does not.
        /// When ob1 is a Mat3, only the diagonal entries [0][0], [1][1] and [2][2] are compared,
        /// each within 0.001. Any other type returns false.
        /// </summary>
        private bool DifferenceJudgment<T>(T ob1, T ob2) 
        {
            int a = 0;
            float d = 0.1f;
            float f = 0.001f;
            if (ob1.GetType() == typeof(Vec3) && ob1.GetType() == typeof(Vec3))
            {
                Vec3 o1 = (Vec3)(object)ob1;
                Vec3 o2 = (Vec3)(object)ob2;
                if (MathF.Abs(o1[0]- o2[0])< d) 
                {
                    a++;
                }
                if (MathF.Abs(o1[1] - o2[1]) < d)
                {
                    a++;
                }
                if (MathF.Abs(o1[2] - o2[2]) < d)
                {
                    a++;
                }
                if (a== 3)
                {
                    return true;
                }
            }
            if (ob1.GetType() == typeof(Mat3) && ob1.GetType() == typeof(Mat3))
            {
                Mat3 o1 = (Mat3)(object)ob1;
                Mat3 o2 = (Mat3)(object)ob2;
                if (MathF.Abs(o1[0][0] - o2[0][0]) < f)
                {
                    a++;
                }
                if (MathF.Abs(o1[1][1] - o2[1][1]) < f)
                {
                    a++;
                }
                if (MathF.Abs(o1[2][2] - o2[2][2]) < f)
                {
                    a++;
                }
                if (a == 3)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// 传入目标视角
        /// </summary>
        public override void Targe(Vec3 targetVec3, Mat3 targetMat3)
        {
            // Both queues receive an entry, so rotation and position are approached in the same
            // ticks, each toward its own queue head.
            targetMat3s.Add(targetMat3);
            targetVec3s.Add(targetVec3);

            trigger = true;
        }
        /// <summary>
        /// 传入目标Mat3
        /// </summary>
        public override void Targe(Mat3 targetMat3) 
        {
            // Only the rotation queue grows; any queued positions are left as they are.
            targetMat3s.Add(targetMat3);

            trigger = true;
        }
        /// <summary>
        /// 传入目标Vec3
        /// </summary>
        public override void Targe(Vec3 targetVec3)
        {
            targetVec3s.Add(targetVec3);

            trigger = true;
        }
        public override void OnMissionScreenTick(float dt)
        {
            base.OnMissionScreenTick(dt);
            // Outside a tickable mission screen nothing moves and the queues keep their contents.
            if (base.Mission != null && base.MissionScreen.IsMissionTickable)
            {
                UpdateFadeState(dt);
            }
        }
        protected void UpdateFadeState(float dt)
        {
            // The camera is copied into a local because Move takes it by ref; the result is
            // written back to controlCamera afterwards.
            Camera c = controlCamera;
            if (trigger)
            {
                // When both queues hold entries, both moves are applied in the same tick.
                if (targetMat3s.Count != 0)
                {
                    PointToPointMove.Move(ref c, targetMat3s[0], speed);
                    trigger2 = true;
                }
                if (targetVec3s.Count != 0)
                {
                    PointToPointMove.Move(ref c, targetVec3s[0], speed);
                    trigger3 = true;
                }
                controlCamera = c;
            }

            // Arrival is checked against the camera frame after this tick's moves.
            if (trigger2)//看看是不是到位了
            {
                trigger2= TriggerMonitor<Mat3>(targetMat3s, controlCamera.Frame.rotation);
            }
            if (trigger3)
            {
                trigger3 = TriggerMonitor<Vec3>(targetVec3s, controlCamera.Frame.origin);
            }
            // trigger drops only once both queues report done. A later Targe call sets it again.
            if (!trigger2&&!trigger3)
            {
                trigger = false;
            }
        }

        /// <summary>
        /// Returns whether the queue still has work. If the camera frame equals targetMatrixFrame,
        /// or obj2 is within DifferenceJudgment tolerance of the head, the head is removed, and
        /// false is returned when nothing is left. For example, with queue [A, B] and the camera
        /// near A, A is removed, true is returned and B becomes the head. obj1 has to be non-empty
        /// when this is called.
        /// </summary>
        public bool TriggerMonitor<T>(List<T> obj1, T obj2) 
        {
            if (controlCamera.Frame == targetMatrixFrame || DifferenceJudgment<T>(obj2, obj1[0]))
            {
                obj1.Remove(obj1[0]);
                if (obj1.Count == 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
  
    
}
