/*
 * Gives a monster agent its alert behaviour. Ordinary monsters start out patrolling, can be
 * alarmed but never retreat, and get a navigator. A hit alarms them. On each AI tick, an alarmed
 * or idle-cautious monster drops its objects and scripted moves, while a calm one sheathes its
 * weapon. The LookAgent overloads are separate facing tests.
 */
using SandBox;

using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;

namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.MosnterPackage
{
    internal class MonsterComponent : AgentComponent
    {
        public InstanceZonesMonster InstanceZonesMonster { get; set; }

        private MonsterComponent(Agent agent) : base(agent) { }

        public MonsterComponent(Agent agent, InstanceZonesMonster instanceZonesMonster) : base(agent)
        {
            this.InstanceZonesMonster = instanceZonesMonster;
            // Bosses keep their own setup, but only if their BossMonsterComponent was added to the
            // agent before this one.
            if (Agent.GetComponent<BossMonsterComponent>() is null)
            {
                //初始状态
                Agent.SetWatchState(Agent.WatchState.Patrolling);
                //设置AgentFlag
                AgentFlag temp = Agent.GetAgentFlags();
                // Sets the alarm bit and clears the retreat bit, keeping every other flag as it
                // was.
                Agent.SetAgentFlags((temp | AgentFlag.CanGetAlarmed) & (~AgentFlag.CanRetreat));

                //创建导航器
                Agent.GetComponent<CampaignAgentComponent>().CreateAgentNavigator();
            }
        }
        public override void OnHit(Agent affectorAgent, int damage, in MissionWeapon affectorWeapon)
        {
            Agent.SetWatchState(Agent.WatchState.Alarmed);
        }
        /// <summary>
        /// True when the two normalised vectors are less than 90 degrees apart. For example,
        /// (1,0,0) with (1,1,0) gives about 0.71 and passes, while with (-1,0,0) it gives -1 and
        /// fails.
        /// </summary>
        public bool LookAgent(Vec3 Position,Vec3 Direction2)
        {
            //当Agent不是意向对象的时候检测意向对象是否在该Agent视角内
            if (Vec3.DotProduct(Direction2.NormalizedCopy(), Position.NormalizedCopy()) > 0f )
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// All three axes must pass, and evaluation stops at the first axis that fails.
        /// </summary>
        public bool LookAgent(Mat3 Direction,Mat3 Direction2)
        {
            if (LookAgent(Direction.s, Direction2.s) && LookAgent(Direction.f, Direction2.f) &&
                LookAgent(Direction.u, Direction2.u)) return true;
            return false;
        }
        public bool LookAgent(Agent agent, Agent agent2)
        {
            Vec3 Position = agent2.Position - agent.Position;
            // The gate is a 20-unit square on x and y, and height is ignored. Agent at (10,0,0)
            // looking along (1,0,0) with agent2 at (15,5,0) gives offset (5,5,0); its dot with the
            // look direction is about 0.71, so the result is true.
            if (MathF.Abs(agent.LookFrame.origin.y - agent2.LookFrame.origin.y) <= 20f && MathF.Abs(agent.LookFrame.origin.x - agent2.LookFrame.origin.x) <= 20)
            {

                if (LookAgent(agent.LookDirection,Position))
                {
                    return true;
                }
                return false;
            }

            return false;
        }
        public override void OnTickAsAI(float dt)
        {
            // An alarmed monster is interrupted at once, but a cautious one only after it has
            // stopped moving.
            bool flag = (Agent.AIStateFlags & Agent.AIStateFlag.Alarmed) == Agent.AIStateFlag.Alarmed;
            if (flag || (Agent.AIStateFlags == Agent.AIStateFlag.Cautious && !Agent.HumanAIComponent.IsMovingTo))
            {
                if (Agent.IsUsingGameObject)
                {
                    Agent.StopUsingGameObject(true, true, false);
                }
                else
                {
                    Agent.DisableScriptedMovement();
                    var halm = Agent.HumanAIComponent;
                    if (halm != null && halm.IsMovingTo)
                    {
                        Agent.AIMoveToGameObjectDisable();
                        var dom = Agent.Formation;
                        if (dom != null)
                            dom.Team.DetachmentManager.RemoveScoresOfAgentFromDetachments(Agent);
                    }
                }
            }
            else if (Agent.AIStateFlags == Agent.AIStateFlag.None)
            {
                Agent.TryToSheathWeaponInHand(Agent.HandIndex.MainHand, Agent.WeaponWieldActionType.WithAnimation);
            }
        }
    }
}
