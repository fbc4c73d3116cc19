/*
 * Starts one skill edit for a unit. It fetches the character's skills store and hands it, together
 * with the restriction chain, to the key-binding chain.
 */
using ZenneLin.NewCreateMyWarband.MyWarbandUnit;
using ZenneLin.NewCreateMyWarband.SkillPointChangeMethods.AddSomeRestrictionsOnSkills;
using ZenneLin.NewCreateMyWarband.SkillPointChangeMethods.KeyJudgment;
using TaleWorlds.Core;
using TaleWorlds.CampaignSystem;
using TaleWorlds.InputSystem;
using ZenneLin.Utils;

namespace ZenneLin.NewCreateMyWarband.SkillPointChangeMethods
{
    public class MySkillPointChange : SkillPointChangeBase
    {
        public override SkillPointFilter MySkillPointFilter { get; set; }
        public override InputKeyJudgmentFilter MyInputKeyJudgmentFilter { get; set; }
        public MySkillPointChange(SkillPointFilter skillPointFilter, InputKeyJudgmentFilter inputKeyJudgmentFilter)
        {
            MySkillPointFilter = skillPointFilter;
            MyInputKeyJudgmentFilter = inputKeyJudgmentFilter;
        }

        public override void StartUp(MyWarbandUnitBase myWarbandUnitBase, SkillObject skillObject, bool CounterEffect = false)
        {
            // The store is read as a non-public member named CharacterSkills through the Invoke
            // helper; the cast fails if that member holds another type.
            MBCharacterSkills skills = (MBCharacterSkills)Invoke.GetFieldNotPublicPro(myWarbandUnitBase.CharacterObject, "CharacterSkills");
            // The chain's result is discarded, so whether a change happened shows only in the
            // skills store and in SkillPoints.
            MyInputKeyJudgmentFilter.DoFilter(skills, myWarbandUnitBase, skillObject, MySkillPointFilter, CounterEffect);
        }
    }
}
