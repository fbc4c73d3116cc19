/*
 * Contract for one key-driven skill change. DoFilter gets the skills store, the unit, the skill
 * and the restriction to consult, plus whether the change is a decrease.
 */
using ZenneLin.NewCreateMyWarband.MyWarbandUnit;
using ZenneLin.NewCreateMyWarband.SkillPointChangeMethods.AddSomeRestrictionsOnSkills;
using TaleWorlds.Core;
using TaleWorlds.InputSystem;

namespace ZenneLin.NewCreateMyWarband.SkillPointChangeMethods.KeyJudgment
{
    public abstract class KeyJudgmentBase
    {
        public abstract int Changelevel { get; set; }
        public abstract MBCharacterSkills Skills { get; set; }

        public abstract SkillObject SkillObject { get; set; }
        /// <summary>
        /// The key this judgment listens to; Changelevel is the step applied when it fires.
        /// </summary>
        public abstract InputKey MyInputKey { get; set; }
        public abstract SkillsChangeRestrictionsBase SkillsChangeRestrictions { get; set; }
        public abstract MyWarbandUnitBase MyWarbandUnitBase { get; set; }

        /// <summary>
        /// 返回true执行该键判断后面的代码，返回false则不执行
        /// </summary>
        public abstract bool DoFilter(MBCharacterSkills skills, MyWarbandUnitBase myWarbandUnitBase, SkillObject skillObjec, SkillsChangeRestrictionsBase skillsChangeRestrictions, bool CounterEffect = false);
    }
}
