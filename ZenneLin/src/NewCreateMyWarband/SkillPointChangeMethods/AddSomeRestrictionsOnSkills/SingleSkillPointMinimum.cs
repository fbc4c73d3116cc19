/*
 * Keeps a single skill from dropping below zero when it is being lowered; raises always pass.
 * RestrictedNode is forced to 0 on every call, so any value set earlier is ignored.
 */
using ZenneLin.NewCreateMyWarband.MyWarbandUnit;
using TaleWorlds.Core;
using TaleWorlds.InputSystem;

namespace ZenneLin.NewCreateMyWarband.SkillPointChangeMethods.AddSomeRestrictionsOnSkills
{
    public class SingleSkillPointMinimum : SkillsChangeRestrictionsBase
    {
        public override int Changelevel { get; set; }
        public override MBCharacterSkills Skills { get; set; }
        public override SkillObject SkillObject { get; set; }
        public override int RestrictedNode { get; set; }
        public override MyWarbandUnitBase MyWarbandUnitBase { get; set; }
        public override bool DoFilter(MBCharacterSkills skills, SkillObject skillObject, int changelevel, bool CounterEffect = false, MyWarbandUnitBase myWarbandUnitBase = null)
        {
            Skills = skills;
            SkillObject = skillObject;
            Changelevel = changelevel;
            RestrictedNode = 0;
            if (CounterEffect)
            {
                // A current value of 3 with a change of 5 would give -2, so the decrease is
                // rejected. A change of 3 reaches exactly 0 and passes.
                int SkillPointPlus = Skills.Skills.GetPropertyValue(skillObject) - Changelevel;
                if (SkillPointPlus < RestrictedNode)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
