/*
 * Plays queued effect entries one after another. SpecialEffectLinearControl appends
 * AbstractSpecialEffectTemplateStruct entries and sets trigger. On each mission screen tick, if
 * the head entry's template has trigger false, the controller does one of two things. If the head
 * was already started, it removes it. Otherwise, or after the removal, it starts the head by
 * dispatching on its useBool code to the matching Targe, SpecialEffectOperation or
 * AgentControllers overload. trigger2 records that the head has been started, so a template whose
 * trigger has gone back to false counts as finished. The camera and mission passed on to templates
 * come from SpecialEffectOperation, so that call has to come first.
 */
using HarmonyLib;
using ZenneLin.Utils;
using System.Collections.Generic;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.MountAndBlade.View.MissionViews;

namespace ZenneLin.SpecialEffectTemplates
{
    /// <summary>
    /// 特效演出控制器
    /// 串联式控制:一次传入多个特效数据,播完一个播下一个
    /// 控制类接收方法类接收
    /// </summary>
    public class SpecialEffectController : AbstractSpecialEffectTemplate
    {
        public override MatrixFrame targetMatrixFrame { get; set; }

        public override Camera controlCamera { get; set; }

        public override Mission controlMission { get; set; }

        public override MissionCameraFadeView cameraFadeViewController { get; set; }

        public override float speed { get; set; }

        public override bool trigger { get; set; } = false;
        public bool trigger2 { get; set; } = false;

        /// <summary>
        /// Pending effects. Index 0 is the entry that is playing or about to start.
        /// </summary>
        public List<AbstractSpecialEffectTemplateStruct> abstractSpecialEffectTemplateStruct { get; set; } =new List<AbstractSpecialEffectTemplateStruct>();

        /// <summary>
        /// Sets the camera and mission that later dispatches hand to each template.
        /// </summary>
        public override void SpecialEffectOperation(ref Camera controlCamera, Mission controlMission = null, float speed = 1, MatrixFrame targetMatrixFramee = default(MatrixFrame), float dt = 0)
        {
            this.controlCamera = controlCamera;
            this.controlMission = controlMission;
            this.speed = speed;
        }
        /// <summary>
        /// 线性串联控制
        /// </summary>
        /// <param name="AbstractSpecialEffectTemplateStructs"></param>
        public override void SpecialEffectLinearControl(params AbstractSpecialEffectTemplateStruct[] AbstractSpecialEffectTemplateStructs)
        {
            Camera c = controlCamera;
            // Entries are appended, so a call during a running chain extends the chain instead of
            // restarting it.
            foreach (AbstractSpecialEffectTemplateStruct item in AbstractSpecialEffectTemplateStructs)
            {
                abstractSpecialEffectTemplateStruct.Add(item);
            }
            trigger = true;

        }
        public override void OnMissionScreenTick(float dt)
        {
            base.OnMissionScreenTick(dt);
            
            // Finish check: the head was started and its template has since cleared its own
            // trigger. This runs before the start step, so the next entry starts on the same tick.
            // For example, with queue [fade, swing], once the fade clears its trigger, this tick
            // removes the fade and starts the swing.
            if (trigger && trigger2 && abstractSpecialEffectTemplateStruct[0].attributeStruct.abstractSpecialEffectTemplate.trigger == false) //目标可以进行下面的操作则脱掉时，这一操作需要放在播放器
            {
                abstractSpecialEffectTemplateStruct.Remove(abstractSpecialEffectTemplateStruct[0]);
                // When the last entry is removed, both flags clear, and the start step below is
                // skipped because trigger is now false.
                if (abstractSpecialEffectTemplateStruct.Count == 0)
                {
                    trigger = false;
                    trigger2 = false;
                }
            }

            // Start step. It reads the queue head without a count check, so the queue has to be
            // non-empty whenever trigger is true. An entry whose dispatched call leaves the
            // template's trigger false is removed on the next tick.
            if (trigger==true && abstractSpecialEffectTemplateStruct[0].attributeStruct.abstractSpecialEffectTemplate.trigger==false ) //目标可以进行下面的操作
            {
                Camera c = controlCamera;
                // useBool decides which template entry point gets which attributeStruct fields.
                // Handled codes are 1, 2 and 4 to 12. Any other code calls nothing but still sets
                // trigger2, so that entry is removed on the next tick.
                switch ((int)abstractSpecialEffectTemplateStruct[0].attributeStruct.useBool)
                {
                    case 1:
                        // Targe takes this local by ref, so any change it makes to the frame lands
                        // in the local.
                        MatrixFrame originalPosition = abstractSpecialEffectTemplateStruct[0].attributeStruct.originalPosition;//克隆原始矩阵结构体
                        abstractSpecialEffectTemplateStruct[0].attributeStruct.abstractSpecialEffectTemplate.Targe(ref originalPosition, abstractSpecialEffectTemplateStruct[0].attributeStruct.movingDistanceORradian, abstractSpecialEffectTemplateStruct[0].attributeStruct.typeEnum);
                        break;
                    case 2:
                        // Code 2 uses the basic overload with the entry's speed and no target
                        // frame.
                        abstractSpecialEffectTemplateStruct[0].attributeStruct.abstractSpecialEffectTemplate.SpecialEffectOperation(ref c, controlMission, abstractSpecialEffectTemplateStruct[0].attributeStruct.speed, default(MatrixFrame), 0);
                        break;
                    case 4:
                        abstractSpecialEffectTemplateStruct[0].attributeStruct.abstractSpecialEffectTemplate.SpecialEffectOperation(ref c, abstractSpecialEffectTemplateStruct[0].attributeStruct.missionScreen, controlMission, abstractSpecialEffectTemplateStruct[0].attributeStruct.speed, abstractSpecialEffectTemplateStruct[0].attributeStruct.targetMatrixFramee, 0);
                        break;
                    case 5:
                        // Code 5 uses the Mat3 target overload, the one RotateSwing uses to queue
                        // an orientation.
                        abstractSpecialEffectTemplateStruct[0].attributeStruct.abstractSpecialEffectTemplate.SpecialEffectOperation(ref c, controlMission, abstractSpecialEffectTemplateStruct[0].attributeStruct.speed , abstractSpecialEffectTemplateStruct[0].attributeStruct.targetMat3 , 0);
                        break;
                    case 6:
                        // Code 6 passes the fade timings, matching FadeOutAndIn's timing overload.
                        abstractSpecialEffectTemplateStruct[0].attributeStruct.abstractSpecialEffectTemplate.SpecialEffectOperation(ref c, controlMission, abstractSpecialEffectTemplateStruct[0].attributeStruct.fadeOutTime, abstractSpecialEffectTemplateStruct[0].attributeStruct.blackTime, abstractSpecialEffectTemplateStruct[0].attributeStruct.fadeInTime);
                        break;
                    case 7:
                        // Code 7 uses the Vec3 target overload, the one SmoothMovement uses to
                        // queue a point.
                        abstractSpecialEffectTemplateStruct[0].attributeStruct.abstractSpecialEffectTemplate.SpecialEffectOperation(ref c, controlMission, abstractSpecialEffectTemplateStruct[0].attributeStruct.speed, abstractSpecialEffectTemplateStruct[0].attributeStruct.targetVec3, 0);
                        break;
                    case 8:
                        // Codes 8, 9 and 12 call Targe with a position plus rotation, a position
                        // only, or a rotation only.
                        abstractSpecialEffectTemplateStruct[0].attributeStruct.abstractSpecialEffectTemplate.Targe(abstractSpecialEffectTemplateStruct[0].attributeStruct.targetVec3, abstractSpecialEffectTemplateStruct[0].attributeStruct.targetMat3);
                        break;
                    case 9:
                        abstractSpecialEffectTemplateStruct[0].attributeStruct.abstractSpecialEffectTemplate.Targe(abstractSpecialEffectTemplateStruct[0].attributeStruct.targetVec3);
                        break;
                    case 10:
                        abstractSpecialEffectTemplateStruct[0].attributeStruct.abstractSpecialEffectTemplate.SpecialEffectOperation(ref c, abstractSpecialEffectTemplateStruct[0].attributeStruct.agent, abstractSpecialEffectTemplateStruct[0].attributeStruct.distance, abstractSpecialEffectTemplateStruct[0].attributeStruct.time, abstractSpecialEffectTemplateStruct[0].attributeStruct.radianS, abstractSpecialEffectTemplateStruct[0].attributeStruct.radianF, abstractSpecialEffectTemplateStruct[0].attributeStruct.radianU);
                        break;
                    case 11:
                        abstractSpecialEffectTemplateStruct[0].attributeStruct.abstractSpecialEffectTemplate.AgentControllers(abstractSpecialEffectTemplateStruct[0].attributeStruct.agent, abstractSpecialEffectTemplateStruct[0].attributeStruct.controllerType);
                        break;
                    case 12:
                        abstractSpecialEffectTemplateStruct[0].attributeStruct.abstractSpecialEffectTemplate.Targe(abstractSpecialEffectTemplateStruct[0].attributeStruct.targetMat3);
                        break;
                    default:
                        break;
                }
                // Marks the head as started whichever case ran, so the finish check can remove it
                // once its template goes idle.
                trigger2 = true;
            }

        }
    }
}
