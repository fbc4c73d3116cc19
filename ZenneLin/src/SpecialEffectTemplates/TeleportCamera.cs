/*
 * Moves a camera through a queue of positions and rotations, one queued pair per screen tick.
 * Targe appends a target and arms trigger. While trigger is set, UpdateFadeState places the camera
 * on the first queued rotation and origin, and TriggerMonitor drops each head entry the camera has
 * reached. Trigger clears once both queues are drained. The SpecialEffectOperation overloads only
 * store settings and do not arm trigger.
 */
using System;
using System.Collections.Generic;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.MountAndBlade.View.MissionViews;
using TaleWorlds.ScreenSystem;

namespace ZenneLin.SpecialEffectTemplates
{

    class TeleportCamera : AbstractSpecialEffectTemplate
    {
        private MatrixFrame _targetMatrixFrame = new MatrixFrame();
        public override MatrixFrame targetMatrixFrame {
            
            get {
                return this._targetMatrixFrame;
            }
            
            set {
                this._targetMatrixFrame = value;
            }
        }
        /// <summary>
        /// Starts out as a newly created camera, which is replaced by whatever camera a
        /// SpecialEffectOperation overload passes in.
        /// </summary>
        public override Camera controlCamera { get; set; } = Camera.CreateCamera();
        /// <summary>
        /// Parallel queues filled together by Targe; index 0 holds the current target.
        /// </summary>
        public List<Vec3> targetVec3s { get; set; } = new List<Vec3>();
        public List<Mat3> targetMat3s { get; set; } = new List<Mat3>();
        public override Mission controlMission { get; set; }
        public override MissionCameraFadeView cameraFadeViewController { get; set; }
        public override float speed { get; set; }
        public override bool trigger { get; set; } = false;
        public bool trigger2 { get; set; } = false;
        public bool trigger3 { get; set; } = false;
        public Vec3 targetVec3 { get; set; }
        public Mat3 targetMat3 { get; set; }
        public override void OnMissionTick(float dt)
        {
            base.OnMissionTick(dt);
        }


        public override void SpecialEffectOperation(ref Camera controlCamera, Mission controlMission = null, float speed = 1, MatrixFrame targetMatrixFramee = new MatrixFrame(), float dt = 0)
        {
            this.controlCamera = controlCamera;
            targetMatrixFrame = targetMatrixFramee;
            this.controlMission = controlMission;
            this.speed = speed;
            
        }
        

        public override void SpecialEffectOperation(ref Camera controlCamera, Mission controlMission, float speed, Vec3 targetVec3, float dt = 0)
        {
            this.controlCamera = controlCamera;
            this.targetVec3 = targetVec3;
            this.controlMission = controlMission;
            this.speed = speed;
        }
        

        /// <summary>
        /// Compares within a tolerance. Vec3 values match when all three components differ by less
        /// than 0.1. Mat3 values match when the three diagonal entries differ by less than 0.001;
        /// off-diagonal entries are not compared. Any other type returns false. The num counter is
        /// shared by both blocks, but a value is never both types, so at most one block counts.
        /// </summary>
        private bool DifferenceJudgment<T>(T ob1, T ob2)
        {


            int num = 0;
            float small = 0.1f;
            float rotationTolerance = 0.001f;
            if (ob1.GetType()==typeof(Vec3)&& ob1.GetType() == typeof(Vec3))
            {
                Vec3 vec3_1 = (Vec3)(object)ob1;
                Vec3 vec3_2 = (Vec3)(object)ob2;
                if (MathF.Abs(vec3_1[0] - vec3_2[0]) < small)
                {
                    num++;
                }
                if (MathF.Abs(vec3_1[1] - vec3_2[1]) < small)
                {
                    num++;
                }
                if (MathF.Abs(vec3_1[2] - vec3_2[2]) < small)
                {
                    num++;
                }
                if (num == 3)
                {
                    return true;
                }
            }
            if (ob1.GetType() == typeof(Mat3) && ob1.GetType() == typeof(Mat3))
            {
                Mat3 mat3_1 = (Mat3)(object)ob1;
                Mat3 mat3_2 = (Mat3)(object)ob2;
                if (MathF.Abs(mat3_1[0][0] - mat3_2[0][0]) < rotationTolerance)
                {
                    num++;
                }
                if (MathF.Abs(mat3_1[1][1] - mat3_2[1][1]) < rotationTolerance)
                {
                    num++;
                }
                if (MathF.Abs(mat3_1[2][2] - mat3_2[2][2]) < rotationTolerance)
                {
                    num++;
                }
                if (num == 3)
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Adds to both queues in one call, so their lengths stay equal as long as entries are only
        /// added here.
        /// </summary>
        public override void Targe(Vec3 targetVec3,Mat3 targetMat3)
        {
            this.targetVec3s.Add(targetVec3);
            this.targetMat3s.Add(targetMat3);
            this.trigger = true;
        }
        

        public override void OnMissionScreenTick(float dt)
        {
            base.OnMissionScreenTick(dt);
            // Skips the update while there is no mission or the mission screen is not tickable, so
            // queued targets wait until the screen can tick.
            if (base.Mission != null && base.MissionScreen.IsMissionTickable)
            {
                this.UpdateFadeState(dt);
            }
        }
       
        
        /// <summary>
        /// Example: after two Targe calls, both queues hold two entries. On tick one, the camera is
        /// placed on entry 0, the monitors remove it, and they return true. On tick two, the camera
        /// is placed on entry 1, both queues empty, both monitors return false, and trigger clears.
        /// </summary>
        protected void UpdateFadeState(float dt)
        {
            if (this.trigger)
            {
                Camera camera = Camera.CreateCamera();
                camera = controlCamera;
                MatrixFrame mf = camera.Frame;
                if (targetMat3s.Count != 0)
                {
                    mf.rotation = targetMat3s[0];
                    trigger2 = true;
                }
                if (targetVec3s.Count != 0)
                {
                    mf.origin = targetVec3s[0];
                    trigger3 = true;
                }
                camera.Frame = mf;
                controlCamera = camera;

            }
            if (trigger2)
            {
                 trigger2 = TriggerMonitor(targetMat3s, controlCamera.Frame.rotation);
            }
            if (trigger3)
            {
                trigger3 = TriggerMonitor(targetVec3s, controlCamera.Frame.origin);
            }
            if (!trigger2 && !trigger3)
            {
                this.trigger = false;
            }
        }
        /// <summary>
        /// Removes the head of obj1 when the camera frame equals targetMatrixFrame or when obj2 is
        /// within tolerance of that head. Returns false only when this removal empties the list;
        /// otherwise it returns true, which keeps the caller's flag set. The list must not be empty
        /// on entry.
        /// </summary>
        public bool TriggerMonitor<T>(List<T> obj1,T obj2)
        {
            if (controlCamera.Frame == targetMatrixFrame ||
               DifferenceJudgment(obj2, obj1[0]))
            {
                obj1.Remove(obj1[0]);
                if(obj1.Count==0)
                {
                    return false;
                }
            }
            return true;
        }
    }



}
