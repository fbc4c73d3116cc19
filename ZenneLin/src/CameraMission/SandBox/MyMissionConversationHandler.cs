/*
 * Turns the main player agent's interactions into conversations by passing the other agent to the
 * mission's MissionConversationLogic.
 */
using SandBox.Conversation.MissionLogics;
using TaleWorlds.MountAndBlade;

namespace ZenneLin.CameraMission.SandBox
{
    public class MyMissionConversationHandler : MissionLogic
    {
        public override void OnAgentInteraction(Agent userAgent, Agent agent)
        {
            base.OnAgentInteraction(userAgent, agent);
            // Interactions started by any other agent, or with no target agent, go only to the
            // base handler.
            if (userAgent != null && userAgent == Agent.Main && agent != null)
            {
                base.Mission.GetMissionBehavior<MissionConversationLogic>().StartConversation(agent, false);
            }
        }
    }
}
