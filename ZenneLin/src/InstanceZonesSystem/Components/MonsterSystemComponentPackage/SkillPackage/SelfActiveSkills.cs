/*
 * A skill with no cooling or duration: each Run applies its effects to the monster itself whenever
 * every trigger accepts the monster and enemy pair.
 */
using System;
using System.Linq;
using TaleWorlds.MountAndBlade;
namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.SkillPackage
{
    /// <summary>
    /// 主动技能（无冷却 无持续时间，需要预先知道造成系统消息）如 猛士，增加速度、防御
    /// </summary>
    internal class SelfActiveSkills : ISkill
    {
        public SkillType SkillType { get; } = SkillType.SelfActiveSkills;
        /// <summary>
        /// With the default null trigger the Triggers event stays null, and Run does nothing until
        /// AddTrigger adds a trigger.
        /// </summary>
        public SelfActiveSkills(Action<Agent> effect, Func<Agent, Agent, bool> trigger = null)
        {
            Effects += effect;
            Triggers += trigger;
        }
        public ISkill AddEffect(params Action<Agent>[] effects)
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
                // All stops at the first trigger that returns false; triggers run in the order
                // they were added.
                if (Triggers.GetInvocationList().Cast<Func<Agent, Agent, bool>>().All(t => t(selfAgent, EnemyAgent)))
                {
                    Effects(selfAgent);
                }
            }
        }
        public ISkill AddTrigger(params Func<Agent, Agent, bool>[] triggers)
        {
            foreach (var item in triggers)
            {
                Triggers += item;
            }
            return this;
        }
    }
}
