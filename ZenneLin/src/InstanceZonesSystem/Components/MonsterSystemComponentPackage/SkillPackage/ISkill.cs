/*
 * Defines the skill categories and the skill contract. SkillType tells which category a skill
 * belongs to, and Run applies its effect given the monster's own agent and its enemy.
 */
using TaleWorlds.MountAndBlade;

namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.SkillPackage
{
    internal enum SkillType
    {
        SelfPassiveSkills,EnemyPassiveSkills,SelfActiveSkills,EnemyActiveSkills,DamageReductionSkills
    }
    internal interface ISkill
    {
        /// <summary>
        ///  run the effect
        /// </summary>
        /// <param name="selfAgent">self agent</param>
        /// <param name="EnemyAgent">enemy agent</param>
        void Run(Agent selfAgent,Agent EnemyAgent);

        SkillType SkillType { get;  }

    }
}
