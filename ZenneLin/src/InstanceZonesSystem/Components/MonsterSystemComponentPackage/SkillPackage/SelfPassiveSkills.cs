/*
 * A timed skill that acts on the monster itself. A firing needs every trigger to accept the
 * monster and enemy pair and the cooling timer to have elapsed, and it opens a duration window in
 * which each later Run reapplies the effects without consulting the triggers. Apart from the
 * effect target, it follows the same cycle as EnemyPassiveSkills.
 */
using System;
using System.Linq;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;

namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.SkillPackage
{
    /// <summary>
    /// 自身触发/被动技能（自身产生技能，如：猛士）
    /// </summary>
    internal class SelfPassiveSkills : ISkill
    {
        public SkillType SkillType { get; } = SkillType.SelfPassiveSkills;
        public float coolingTime { get; private set; } = 0;
        public float duration { get; private set; } = 0;
        private MissionTimer missionTimer = new MissionTimer(0);
        private MissionTimer missionTimer2 = new MissionTimer(0);
        /// <summary>
        /// A null trigger or effect leaves its event null, and Run does nothing until both are
        /// supplied.
        /// </summary>
        public SelfPassiveSkills(Action<Agent> effect, Func<Agent, Agent, bool> trigger = null, float coolingTime = 0, float duration = 0)
        {
            Effects += effect;
            Triggers += trigger;
            this.coolingTime = coolingTime;
            this.duration = duration;
            missionTimer = new MissionTimer(coolingTime);
            missionTimer2 = new MissionTimer(duration);
        }
        /// <summary>
        /// Replacing the timer restarts the cooldown from now, not from the last firing.
        /// </summary>
        public SelfPassiveSkills SetCoolingTime(float coolingTime)
        {
            this.coolingTime = coolingTime;
            missionTimer = new MissionTimer(coolingTime);
            return this;
        }
        public SelfPassiveSkills SetDuration(float duration)
        {
            this.duration = duration;
            missionTimer2 = new MissionTimer(duration);
            return this;
        }
        public SelfPassiveSkills AddEffect(params Action<Agent>[] effects)
        {
            foreach (var item in effects)
            {
                Effects += item;
            }
            return this;
        }
        private event Action<Agent> Effects;
        private event Func<Agent, Agent, bool> Triggers;
        public void Run(Agent selfAgent, Agent EnemyAgent)
        {
            if (Triggers != null && Effects != null)
            {
                // missionTimer.Check(true) is reached only when all triggers pass, so refused
                // calls do not reset the cooldown.
                if (Triggers.GetInvocationList().Cast<Func<Agent, Agent, bool>>().All(t => t(selfAgent, EnemyAgent)) && missionTimer.Check(true))
                {
                    Effects(selfAgent);
                    missionTimer2 = new MissionTimer(duration);
                }
                else if (!missionTimer2.Check(false))
                {
                    Effects(selfAgent);
                }
            }
        }
        public SelfPassiveSkills AddTrigger(params Func<Agent, Agent, bool>[] triggers)
        {
            foreach (var item in triggers)
                Triggers += item;
            return this;
        }
    }
}
