/*
 * Pays gold to the campaign's main hero, scaling the count by 5% per victory and truncating, then
 * shows the sum in green. It needs a running campaign with a main hero.
 */
#region

using TaleWorlds.CampaignSystem;
using TaleWorlds.Library;
using TaleWorlds.Localization;

#endregion

namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.DropSystemPackage;

internal class GoldDropSystemComponet : DropSystemComponent
{
    private int Gold { get; }

    public GoldDropSystemComponet(int count) : base(count)
    {
        Gold = count;
    }

    public override DropSystemComponent Run(float victoryTimes)
    {
        var message1 = new TextObject("{=strMistyForest003}You get "); //你得到了
        var messagRateDry = new TextObject("{=strCustomTroopSystemVM063}dinar."); //金币
        // Count 100 with 10 victories gives 100 * 1.5 = 150 dinars, and the message computes the
        // same 150.
        Hero.MainHero.Gold += (int)(Gold * (1 + victoryTimes * 0.05f));
        InformationManager.DisplayMessage(new InformationMessage(message1.ToString() +
                                                                 ((int)(Gold * (1 + victoryTimes * 0.05f))).ToString() +
                                                                 messagRateDry.ToString(), Colors.Green));
        return this;
    }
}
