/*
 * Binds one key to one step size. When that key is down or just released and the restrictions
 * allow it, it raises or lowers the skill by Changelevel in the skills store.
 */
using ZenneLin.NewCreateMyWarband.MyWarbandUnit;
using ZenneLin.NewCreateMyWarband.SkillPointChangeMethods.AddSomeRestrictionsOnSkills;
using TaleWorlds.Core;
using TaleWorlds.InputSystem;

namespace ZenneLin.NewCreateMyWarband.SkillPointChangeMethods.KeyJudgment
{
    public class InputKeyJudgment : KeyJudgmentBase
    {
        public override int Changelevel { get; set; }
        public override MBCharacterSkills Skills { get; set; }
        public override SkillObject SkillObject { get; set; }
        public override InputKey MyInputKey { get; set; }
        public override SkillsChangeRestrictionsBase SkillsChangeRestrictions { get; set; }
        public override MyWarbandUnitBase MyWarbandUnitBase { get; set; }

        public InputKeyJudgment(int changelevel, InputKey inputKey)
        {
            Changelevel = changelevel;
            MyInputKey = inputKey;
        }

        public override bool DoFilter(MBCharacterSkills skills,MyWarbandUnitBase myWarbandUnitBase, SkillObject skillObject, SkillsChangeRestrictionsBase skillsChangeRestrictions, bool CounterEffect = false)
        {
            Skills = skills;
            SkillObject= skillObject;
            MyWarbandUnitBase = myWarbandUnitBase;
            SkillsChangeRestrictions = skillsChangeRestrictions;
            // Because of short-circuiting, the restrictions are evaluated only while the key is
            // active, so their side effects on SkillPoints happen only for a real key press.
            if ((Input.IsKeyReleased(MyInputKey) || Input.IsKeyDown(MyInputKey)) && SkillsChangeRestrictions.DoFilter(Skills, SkillObject, Changelevel, CounterEffect ,myWarbandUnitBase))
            {
                if (CounterEffect)
                {
                    // The new value is the character's current skill value minus or plus
                    // Changelevel, e.g. 40 with a step of 5 becomes 35 or 45.
                    Skills.Skills.SetPropertyValue(skillObject, myWarbandUnitBase.CharacterObject.GetSkillValue(skillObject) - Changelevel);
                }
                else
                {
                    Skills.Skills.SetPropertyValue(skillObject, myWarbandUnitBase.CharacterObject.GetSkillValue(skillObject) + Changelevel);
                }
                // Returning false after a change makes InputKeyJudgmentFilter stop, so each call
                // applies at most one key's change.
                return false;
            }
            return true;
        }
    }
}
