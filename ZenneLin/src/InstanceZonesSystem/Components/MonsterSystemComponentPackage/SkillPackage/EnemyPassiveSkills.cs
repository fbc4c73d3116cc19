/*
 * A monster skill that acts on its enemy. When every trigger accepts the monster and enemy pair
 * and the cooling timer has elapsed, the effects are applied to the enemy and a duration window
 * opens; during that window each further Run applies them again without checking triggers. With
 * cooling 10 and duration 3, one firing is followed by repeats on every Run for about 3 seconds,
 * then nothing until the triggers pass and the cooling timer has run out again.
 */
using System;
using System.Linq;
using TaleWorlds.MountAndBlade;

namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.SkillPackage
{
    /// <summary>
    /// 敌人触发型（技能），怪物施放于敌人，如：盗贼德，降低目标防御、做出任何行动时（无论是否触发）自身扣血
    /// </summary>
    internal class EnemyPassiveSkills : ISkill
    {
        public SkillType SkillType { get; } = SkillType.EnemyPassiveSkills;
        public float coolingTime { get; private set; } = 0;
        public float duration { get; private set; } = 0;
        private MissionTimer missionTimer = new MissionTimer(0);
        private MissionTimer missionTimer2 = new MissionTimer(0);
        /// <summary>
        /// coolingTime is an int here, while SetCoolingTime accepts a float. A null trigger or
        /// effect leaves its event null, and Run does nothing while either event is null.
        /// </summary>
        public EnemyPassiveSkills(Action<Agent> effect, Func<Agent, Agent, bool> trigger = null, int coolingTime = 0, float duration = 0)
        {
            Effects += effect;
            Triggers += trigger;
            this.coolingTime = coolingTime;
            this.duration = duration;
            missionTimer = new MissionTimer(coolingTime);
            missionTimer2 = new MissionTimer(duration);
        }
        public EnemyPassiveSkills AddEffect(params Action<Agent>[] effects)
        {
            foreach (var item in effects)
            {
                Effects += item;
            }
            return this;
        }
        public EnemyPassiveSkills SetCoolingTime(float coolingTime)
        {
            this.coolingTime = coolingTime;
            missionTimer = new MissionTimer(coolingTime);
            return this;
        }
        public EnemyPassiveSkills SetDuration(float duration)
        {
            this.duration = duration;
            missionTimer2 = new MissionTimer(duration);
            return this;
        }
        private event Action<Agent> Effects;
        private event Func<Agent, Agent, bool> Triggers;
        public void Run(Agent selfAgent, Agent EnemyAgent)
        {
            if (Triggers != null && Effects != null)
            {
                // Triggers are called in the order they were added, and evaluation stops at the
                // first false; the cooling timer resets only when all of them passed.
                if (Triggers.GetInvocationList().Cast<Func<Agent, Agent, bool>>().All(t => t(selfAgent, EnemyAgent)) && missionTimer.Check(true))
                {
                    Effects(EnemyAgent);
                    missionTimer2 = new MissionTimer(duration);
                }
                else if (!missionTimer2.Check(false))
                {
                    Effects(EnemyAgent);
                }
            }
        }
        public EnemyPassiveSkills AddTrigger(params Func<Agent, Agent, bool>[] triggers)
        {
            foreach (var item in triggers)
            {
                Triggers += item;
            }
            return this;
        }
    }
}
