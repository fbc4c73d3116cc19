/*
 * Caps the combined value of eight combat and movement skills at RestrictedNode. As a side effect
 * it keeps the unit's SkillPoints equal to the points left under that cap.
 */
using ZenneLin.NewCreateMyWarband.MyWarbandUnit;
using System.Collections.Generic;
using TaleWorlds.Core;
using TaleWorlds.InputSystem;

namespace ZenneLin.NewCreateMyWarband.SkillPointChangeMethods.AddSomeRestrictionsOnSkills
{
    public class ComprehensiveSkillPointCap : SkillsChangeRestrictionsBase
    {
        public override int Changelevel { get; set; }
        public override MBCharacterSkills Skills { get; set; }
        public override SkillObject SkillObject { get; set; }
        public override MyWarbandUnitBase MyWarbandUnitBase { get; set; }
        public override int RestrictedNode { get; set; }
        /// <summary>
        /// Skills summed against the cap, fixed at construction.
        /// </summary>
        private List<SkillObject> defaultSkills = new List<SkillObject>();
        public int ComprehensiveLevel { get; set; }
        public ComprehensiveSkillPointCap(int restrictedNode)
        {
            RestrictedNode = restrictedNode;
            defaultSkills.Add(DefaultSkills.Crossbow);
            defaultSkills.Add(DefaultSkills.Bow);
            defaultSkills.Add(DefaultSkills.Throwing);
            defaultSkills.Add(DefaultSkills.OneHanded);
            defaultSkills.Add(DefaultSkills.TwoHanded);
            defaultSkills.Add(DefaultSkills.Polearm);
            defaultSkills.Add(DefaultSkills.Riding);
            defaultSkills.Add(DefaultSkills.Athletics);
        }
        public override bool DoFilter(MBCharacterSkills skills, SkillObject skillObject, int changelevel, bool CounterEffect = false, MyWarbandUnitBase myWarbandUnitBase = null)
        {
            
            Skills = skills;
            SkillObject = skillObject;
            Changelevel = changelevel;
            MyWarbandUnitBase = myWarbandUnitBase;
            foreach (SkillObject sk in defaultSkills)
            {
                // ComprehensiveLevel accumulates with +=, so it must be zero on entry; each return
                // path resets it afterwards.
                ComprehensiveLevel += Skills.Skills.GetPropertyValue(sk);
            }
            if (!CounterEffect)
            {
                // Increase: with RestrictedNode 300, a sum of 280 and a change of 10, the check
                // passes and SkillPoints becomes 10. A sum of 295 with the same change gives 305
                // and is rejected.
                if (ComprehensiveLevel < RestrictedNode && ComprehensiveLevel + Changelevel <= RestrictedNode && MyWarbandUnitBase != null)
                {
                    MyWarbandUnitBase.SkillPoints = RestrictedNode - ComprehensiveLevel - Changelevel;
                }
                if (!(ComprehensiveLevel < RestrictedNode && ComprehensiveLevel + Changelevel <= RestrictedNode))
                {
                    ComprehensiveLevel = 0;
                    return false;
                }
            }
            else
            {
                // A decrease is never rejected here. If the skill is above zero, SkillPoints
                // becomes RestrictedNode minus the sum plus the change, e.g. 300 - 280 + 10 = 30.
                if (Skills.Skills.GetPropertyValue(skillObject) > 0 &&MyWarbandUnitBase != null)
                {
                    MyWarbandUnitBase.SkillPoints = RestrictedNode - ComprehensiveLevel + Changelevel;
                }
            }
            ComprehensiveLevel = 0;
            return true;
        }
    }
}
