/*
 * Chains skill restrictions into one. DoFilter asks each added restriction in insertion order and
 * passes only if all of them pass.
 */
using System.Collections.Generic;
using ZenneLin.NewCreateMyWarband.MyWarbandUnit;
using TaleWorlds.Core;
using TaleWorlds.InputSystem;

namespace ZenneLin.NewCreateMyWarband.SkillPointChangeMethods.AddSomeRestrictionsOnSkills
{
    /// <summary>
    /// 存储SkillPointChangeMethod
    /// </summary>
    public class SkillPointFilter : SkillsChangeRestrictionsBase
    {
        private List<SkillsChangeRestrictionsBase> skillPointFilters = new List<SkillsChangeRestrictionsBase>();
        public override int Changelevel { get; set; }
        public override MBCharacterSkills Skills { get; set; }
        public override SkillObject SkillObject { get; set; }
        public override MyWarbandUnitBase MyWarbandUnitBase { get; set; }
        public override int RestrictedNode { get; set; }
        /// <summary>
        /// Returns this so restrictions can be added in a chain. Order matters because some
        /// restrictions write the unit's SkillPoints, which a later one may read.
        /// </summary>
        public SkillPointFilter add(SkillsChangeRestrictionsBase skillsChangeRestrictionsBase)
        {
            skillPointFilters.Add(skillsChangeRestrictionsBase);
            return this;
        }


        public override bool DoFilter(MBCharacterSkills skills, SkillObject skillObject, int changelevel, bool CounterEffect = false, MyWarbandUnitBase myWarbandUnitBase = null)
        {
            Skills = skills;
            SkillObject = skillObject;
            Changelevel = changelevel;
            MyWarbandUnitBase = myWarbandUnitBase;
            // Stops at the first rejection, so later restrictions neither run nor update any
            // state. An empty filter passes everything.
            foreach (SkillsChangeRestrictionsBase keyJudgment in skillPointFilters)
            {
                if (!keyJudgment.DoFilter(Skills, SkillObject, Changelevel, CounterEffect, MyWarbandUnitBase))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
