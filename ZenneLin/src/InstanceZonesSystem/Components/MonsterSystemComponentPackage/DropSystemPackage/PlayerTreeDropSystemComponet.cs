/*
 * Pays a fixed amount of wood into the shared resource store, raised by 5% per victory and
 * truncated to a whole number, then shows that amount in green.
 */
#region

using BaseOverhaul.GameData;

using TaleWorlds.Library;
using TaleWorlds.Localization;

#endregion

namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.DropSystemPackage;

internal class PlayerTreeDropSystemComponet : DropSystemComponent
{
    private int BuildingMaterialCount { get; }

    public PlayerTreeDropSystemComponet(int count) : base(count)
    {
        // Kept here because the base constructor ignores its count.
        BuildingMaterialCount = count;
    }

    public override DropSystemComponent Run(float victoryTimes)
    {
        var message1 = new TextObject("{=strMistyForest003}You get "); //你得到了
        var message4 = new TextObject("{=strMistyForest006}wood."); //木材
        // Count 7 with 10 victories gives 7 * 1.5 = 10.5, stored as 10. The message repeats the
        // same expression, so it also shows 10.
        GameResourcesData.instance.PlayerTree += (int)(BuildingMaterialCount * (1 + victoryTimes * 0.05f));
        InformationManager.DisplayMessage(new InformationMessage(message1.ToString() +
                                                                 ((int)(BuildingMaterialCount *
                                                                        (1 + victoryTimes * 0.05f))).ToString() +
                                                                 message4.ToString(), Colors.Green));
        return this;
    }
}
