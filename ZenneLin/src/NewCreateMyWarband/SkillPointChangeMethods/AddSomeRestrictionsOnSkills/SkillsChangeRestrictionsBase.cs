/*
 * Contract for one rule on a skill change. DoFilter receives the skills, the skill, the change
 * size, whether it is a decrease and optionally the unit, and returns false to block the change.
 */
using ZenneLin.NewCreateMyWarband.MyWarbandUnit;
using TaleWorlds.Core;
using TaleWorlds.InputSystem;

namespace ZenneLin.NewCreateMyWarband.SkillPointChangeMethods.AddSomeRestrictionsOnSkills
{
    public abstract class SkillsChangeRestrictionsBase
    {
        public abstract int Changelevel { get; set; }
        public abstract MBCharacterSkills Skills { get; set; }
        public abstract SkillObject SkillObject { get; set; }
        public abstract MyWarbandUnitBase MyWarbandUnitBase { get; set; }
        public abstract int RestrictedNode { get; set; }
        public abstract bool DoFilter(MBCharacterSkills skills, SkillObject skillObject, int changelevel, bool CounterEffect = false, MyWarbandUnitBase myWarbandUnitBase = null);
    }
}
