/*
 * Mission-wide rules that apply to every agent, not only monsters. Whoever stops using an object
 * is set to NoAttack. An agent that turns alarmed or cautious abandons its object or scripted
 * move, and one that calms down sheathes its weapon.
 */
using SandBox;


using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;

namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.MosnterPackage
{
    internal class MonsterMissionController : MissionLogic
    {

        public override void OnObjectStoppedBeingUsed(Agent userAgent, UsableMissionObject usedObject)
        {
            userAgent.SetScriptedFlags(Agent.AIScriptedFrameFlags.NoAttack);
        }

        public override void OnAgentAlarmedStateChanged(Agent agent, Agent.AIStateFlag flag)
        {
            bool flag2 = flag == Agent.AIStateFlag.Alarmed;
            // Unlike the per-tick check in MonsterComponent, cautious agents are stopped here even
            // while they are moving.
            if (flag2 || flag == Agent.AIStateFlag.Cautious)
            {
                if (agent.IsUsingGameObject)
                {
                    agent.StopUsingGameObject(true, true, false);
                }
                else
                {
                    // Only reached when the agent is not using an object.
                    agent.DisableScriptedMovement();
                    HumanAIComponent humanAIComponent2 = agent.HumanAIComponent;
                    if (humanAIComponent2 != null && humanAIComponent2.IsMovingTo)
                    {
                        agent.AIMoveToGameObjectDisable();
                        Formation formation2 = agent.Formation;
                        if (formation2 != null)
                        {
                            formation2.Team.DetachmentManager.RemoveScoresOfAgentFromDetachments(agent);
                        }
                    }
                }
            }
            else if (flag == Agent.AIStateFlag.None)
            {
                agent.TryToSheathWeaponInHand(Agent.HandIndex.MainHand, Agent.WeaponWieldActionType.WithAnimation);
            }
            // Only a change to Alarmed makes the agent yell, after it has dropped its object or
            // scripted move.
            if (flag2)
            {
                agent.SetWantsToYell();
            }
        }
    }
}
