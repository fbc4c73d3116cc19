/*
 * Slides a camera's position through a queue of target points. Points come from the second
 * SpecialEffectOperation overload, or from Targe, which shifts a given frame with
 * HorizontalMove.Move and queues its new origin. On each tickable mission screen tick, the head
 * point is popped once the camera origin is within 0.1 of it on every axis. Otherwise the camera
 * steps toward the head with PointToPointMove.Move at speed. trigger and trigger2 clear together
 * when the last point is reached.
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
    internal class SmoothMovement : AbstractSpecialEffectTemplate
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MatrixFrame targetFrame = default(MatrixFrame);

        public override MatrixFrame targetMatrixFrame
        {
            get { return targetFrame; }
            set { targetFrame = value; }
        }

        public override Camera controlCamera { get; set; } = Camera.CreateCamera();

        private MatrixFrame rotaryPositioning = MatrixFrame.Identity;

        public override Mission controlMission { get; set; }

        public override MissionCameraFadeView cameraFadeViewController { get; set; }

        public override float speed { get; set; }

        /// <summary>
        /// Pending camera origins, consumed from index 0.
        /// </summary>
        public List<Vec3> targetVec3s { get; set; } = new List<Vec3>();

        public override bool trigger { get; set; } = false;

        public bool trigger2 { get; set; } = false;
        public Vec3 targetVec3 { get; set; }

        public override void OnMissionTick(float dt)
        {
            base.OnMissionTick(dt);
        }

        /// <summary>
        /// Stores the camera, the mission and the speed without queueing a point or arming trigger.
        /// </summary>
        public override void SpecialEffectOperation(ref Camera controlCamera, Mission controlMission = null, float speed = 1, MatrixFrame targetMatrixFramee = default(MatrixFrame), float dt = 0)
        {
            this.controlCamera = controlCamera;
            this.controlMission = controlMission;
            this.speed = speed;
        }
        /// <summary>
        /// Queues targetVec3 and arms trigger, so movement begins on the next tickable tick.
        /// </summary>
        public override void SpecialEffectOperation(ref Camera controlCamera, Mission controlMission, float speed, Vec3 targetVec3, float dt = 0)
        {
            this.controlCamera = controlCamera;
            this.targetVec3 = targetVec3;
            this.controlMission = controlMission;
            this.speed = speed;
            targetVec3s.Add(this.targetVec3);
            trigger = true;
        }

        /// <summary>
        /// Compares two points component by component, and all three must be within 0.1. For
        /// example, (5, 0, 2.05) matches (5, 0, 2), but (5, 0.2, 2) does not.
        /// </summary>
        private bool RotationDifferenceJudgment(Vec3 m1, Vec3 m2)
        {
            int a = 0;
            float d = 0.1f;
            if (MathF.Abs(m1[0] - m2[0]) < d)
            {
                a++;
            }
            if (MathF.Abs(m1[1] - m2[1]) < d)
            {
                a++;
            }
            if (MathF.Abs(m1[2] - m2[2]) < d)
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
        /// Shifts originalPosition in place by movingDistance and queues its new origin. Types 1, 2
        /// and 3 make the same call, with the casted CameraMoveEnum carrying the difference. Any
        /// other type queues the origin unchanged.
        /// </summary>
        public override void Targe(ref MatrixFrame originalPosition, float movingDistance, int type)
        {
            CameraMoveEnum c = (CameraMoveEnum)type;
            switch (type)
            {
                case 1:
                    HorizontalMove.Move(ref originalPosition, movingDistance,c, 1);
                    break;
                case 2:
                    HorizontalMove.Move(ref originalPosition, movingDistance, c, 1);
                    break;
                case 3:
                    HorizontalMove.Move(ref originalPosition, movingDistance, c, 1);              
                    break;
                default:
                    break;
            }
            targetVec3s.Add(originalPosition.origin);
            trigger = true;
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
            // Arrival is checked before the next step, so a point is popped on the tick after the
            // camera reaches it.
            if (trigger2)
            {
                if (controlCamera.Frame == targetMatrixFrame || RotationDifferenceJudgment(controlCamera.Frame.origin, targetVec3s[0]))
                {
                    targetVec3s.Remove(targetVec3s[0]);
                    if (targetVec3s.Count == 0)
                    {
                        trigger = false;
                        trigger2 = false;
                    }
                }
            }
            // Once the last point is popped trigger is false, so targetVec3s[0] is not read on an
            // empty list.
            if (trigger)
            {
                Camera c = TaleWorlds.Engine.Camera.CreateCamera();
                c = controlCamera;
                PointToPointMove.Move(ref c, targetVec3s[0], speed);
                controlCamera = c;
                trigger2 = true;
            }
        }
    }
    
}
