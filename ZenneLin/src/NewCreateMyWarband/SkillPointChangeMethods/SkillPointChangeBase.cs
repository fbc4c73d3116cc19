/*
 * Pairs a restriction chain with a key-binding chain behind a single StartUp entry point, so
 * callers trigger a skill edit without touching either chain.
 */
using ZenneLin.NewCreateMyWarband.MyWarbandUnit;
using ZenneLin.NewCreateMyWarband.SkillPointChangeMethods.AddSomeRestrictionsOnSkills;
using ZenneLin.NewCreateMyWarband.SkillPointChangeMethods.KeyJudgment;
using TaleWorlds.Core;

namespace ZenneLin.NewCreateMyWarband.SkillPointChangeMethods
{
    public abstract class SkillPointChangeBase
    {
        /// <summary>
        /// Restriction chain that each key binding consults before it changes a skill.
        /// </summary>
        public abstract SkillPointFilter MySkillPointFilter { get; set; }
        public abstract InputKeyJudgmentFilter MyInputKeyJudgmentFilter { get; set; }
        /// <summary>
        /// 默认反击增加技能点是false
        /// </summary>
        /// <param name="CounterEffect">开启以反击处理</param>
        public abstract void StartUp(MyWarbandUnitBase myWarbandUnitBase, SkillObject skillObject, bool CounterEffect = false);
    }
}
