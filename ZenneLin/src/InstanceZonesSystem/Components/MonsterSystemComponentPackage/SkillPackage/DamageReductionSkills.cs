/*
 * Lets monsters soften or reshape incoming blows. A Harmony prefix on Agent.RegisterBlow looks at
 * the agent being hit; if it carries a MonsterComponent, each DamageReductionSkills in its
 * monster's skill list can edit the blow before the game registers it. A skill edits the blow when
 * all of its triggers accept it and its cooling timer has run out, and it keeps editing blows
 * until its duration timer runs out. The blow passes through the static blow2 field, so skills see
 * one another's changes in list order.
 */
using HarmonyLib;
using ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.MosnterPackage;
using System;
using System.Linq;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.SkillPackage
{
    /// <summary>
    /// Effects take the blow by ref, so each handler in a multicast chain receives the blow as the
    /// previous handler left it.
    /// </summary>
    internal delegate void BlowEffect(Agent agent, ref Blow blow);
    //伤害减免技，免疫一击造成的伤害多少，如 敌方致命一击减免50%
    [HarmonyPatch(typeof(Agent))]
    internal class DamageReductionSkills : ISkill
    {
        /// <summary>
        /// Scratch copy of the blow currently being registered; it only has meaning inside Prefix.
        /// </summary>
        private static Blow blow2;
        public string Name { get; }
        private DamageReductionSkills() { }
        public SkillType SkillType { get; } = SkillType.DamageReductionSkills;
        public float coolingTime { get; private set; } = 0;
        public float duration { get; private set; } = 0;
        private MissionTimer missionTimer = new MissionTimer(0);
        private MissionTimer missionTimer2 = new MissionTimer(0);
        public DamageReductionSkills(string name, BlowEffect effect, Func<Agent, Blow, bool> trigger = null, float coolingTime = 0, float duration = 0)
        {
            Name = name;
            Effects += effect;
            // Adding a null trigger or effect leaves that event null, and Run does nothing while
            // either event is null.
            Triggers += trigger;
            this.coolingTime = coolingTime;
            this.duration = duration;
            missionTimer = new MissionTimer(coolingTime);
            missionTimer2 = new MissionTimer(duration);
        }
        public DamageReductionSkills AddEffect(params BlowEffect[] effects)
        {
            foreach (var item in effects)
            {
                Effects += item;
            }
            return this;
        }
        public DamageReductionSkills SetCoolingTime(float coolingTime)
        {
            this.coolingTime = coolingTime;
            missionTimer = new MissionTimer(coolingTime);
            return this;
        }
        public DamageReductionSkills SetDuration(float duration)
        {
            this.duration = duration;
            missionTimer2 = new MissionTimer(duration);
            return this;
        }
        private event BlowEffect Effects;
        private event Func<Agent, Blow, bool> Triggers;
        /// <summary>
        /// Prefix sets this before each Run and it is cleared once an effect has been applied, so
        /// Run only acts on a blow handed over by Prefix.
        /// </summary>
        public bool isBlowChange = false;
        public void Run(Agent selfAgent, Agent EnemyAgent)
        {
            if (isBlowChange)
            {
                if (Triggers != null && Effects != null)
                {
                    // All stops at the first trigger that returns false, and the cooling timer is
                    // checked and reset only when every trigger passed, so a refused blow does not
                    // restart the cooldown.
                    if (Triggers.GetInvocationList().Cast<Func<Agent, Blow, bool>>().All(t => t(selfAgent, blow2)) && missionTimer.Check(true))
                    {
                        Effects(selfAgent, ref blow2);
                        missionTimer2 = new MissionTimer(duration);
                        isBlowChange = false;
                    }
                    else if (!missionTimer2.Check(false))
                    {
                        Effects(selfAgent, ref blow2);
                        isBlowChange = false;
                    }
                }
            }
        }

        [HarmonyPrefix]
        [HarmonyPatch(typeof(Agent), "RegisterBlow")]
        public static bool Prefix(Agent __instance, ref Blow blow)
        {
            if (__instance.GetComponent<MonsterComponent>() != null)
            {
                var skills = __instance.GetComponent<MonsterComponent>().InstanceZonesMonster.Skills;
                if (skills != null)
                {
                    foreach (var skill in skills)
                    {
                        if (skill.SkillType == SkillType.DamageReductionSkills)
                        {
                            // After each skill the edited blow is copied back into blow, so the
                            // next skill starts from that result.
                            blow2 = blow;
                            ((DamageReductionSkills)skill).isBlowChange = true;
                            ((DamageReductionSkills)skill).Run(__instance, null);
                            blow = blow2;
                        }
                    }
                }
            }
            // Returning true lets the game's RegisterBlow run with the edited blow.
            return true;
        }



        public DamageReductionSkills AddTrigger(params Func<Agent, Blow, bool>[] triggers)
        {
            foreach (var item in triggers)
            {
                Triggers += item;
            }
            return this;
        }
    }
}
