/*
 * Runs as a mission view that, once created, adds a fixed set of behaviours to the same mission,
 * so each battle scene gets them together. These cover camera effects, control switching, a
 * conversation handler and scene presets. OnCreated builds the list, then hands each entry to the
 * mission through the private AddMissionBehavior wrapper.
 */
using System.Collections.Generic;

using ZenneLin.CameraMission.SandBox;
using ZenneLin.SpecialEffectTemplates;
using ZenneLin.ScenePresetMissionLogics;

using TaleWorlds.MountAndBlade;
using TaleWorlds.MountAndBlade.View.MissionViews;

namespace ZenneLin.Behaviors
{
    class AddAdditionalMissionBehaviourView : MissionView
    {
        public override void OnCreated()
        {
            base.OnCreated();  // 调用基类方法，确保继承链上的初始化逻辑被执行
            // The behaviours are added to the mission in the order of this list.
            List<MissionBehavior> behaviors = new List<MissionBehavior>()
            {
                new RotateSwing(),
                new FadeOutAndIn(),
                new FadeOut(),
                new FadeIn(),
                new EyePerspective(),
                new SpecialEffectController(),
                new OriginalCamera(),
                new SmoothMovement(),
                new PointToPointRotationAndMovement(),
                new RotateSwingCoordinateVersion(),
                new FollowTheCamera(),
                new TeleportCamera(),
                new AgentControllerSwitch(),
                new MyMissionConversationHandler(),
                new FirstScenePreset(),
                new FirstScenePresetCamera()
            };
            foreach (MissionBehavior behavior in behaviors)
            {
                if (!(behavior is AddAdditionalMissionBehaviourView))
                {
                    AddMissionBehavior(behavior);
                }
            }
        }

        /// <summary>
        /// Thin wrapper that adds the behaviour to the mission this view belongs to.
        /// </summary>
        private void AddMissionBehavior(MissionBehavior behaviour)
        {
            base.Mission.AddMissionBehavior(behaviour);
        }
    }
}
