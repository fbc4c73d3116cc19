/*
 * Holds several key bindings and runs them in insertion order, stopping at the first one that
 * applies a change. With several keys held, only the earliest added binding takes effect per call.
 */
using System.Collections.Generic;
using ZenneLin.NewCreateMyWarband.MyWarbandUnit;
using ZenneLin.NewCreateMyWarband.SkillPointChangeMethods.AddSomeRestrictionsOnSkills;
using TaleWorlds.Core;
using TaleWorlds.InputSystem;

namespace ZenneLin.NewCreateMyWarband.SkillPointChangeMethods.KeyJudgment
{
    /// <summary>
    /// 存储每个键的判断并对集合进行链式判断
    /// </summary>
    public class InputKeyJudgmentFilter : KeyJudgmentBase
    {
        private List<KeyJudgmentBase> KeyJudgmentFilters = new List<KeyJudgmentBase>();
        public override int Changelevel { get; set; }
        public override MBCharacterSkills Skills { get; set; }
        public override SkillObject SkillObject { get; set; }
        public override InputKey MyInputKey { get; set; }
        public override SkillsChangeRestrictionsBase SkillsChangeRestrictions { get; set; }
        public override MyWarbandUnitBase MyWarbandUnitBase { get; set; }

        /// <summary>
        /// Returns this so bindings can be added in a chain. The order of adding decides which key
        /// wins when several are pressed.
        /// </summary>
        public InputKeyJudgmentFilter add(KeyJudgmentBase keyJudgmentBase)
        {
            KeyJudgmentFilters.Add(keyJudgmentBase);
            return this;
        }


        public override bool DoFilter(MBCharacterSkills skills, MyWarbandUnitBase myWarbandUnitBase,SkillObject skillObject, SkillsChangeRestrictionsBase skillsChangeRestrictions, bool CounterEffect = false)
        {
            Skills = skills;
            SkillObject = skillObject;
            MyWarbandUnitBase = myWarbandUnitBase;
            SkillsChangeRestrictions = skillsChangeRestrictions;
            // Returns true when no binding fired, including when the list is empty, and false once
            // one binding has changed a skill.
            foreach (KeyJudgmentBase keyJudgment in KeyJudgmentFilters)
            {
                if (!keyJudgment.DoFilter(Skills,MyWarbandUnitBase, SkillObject, SkillsChangeRestrictions,CounterEffect))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
