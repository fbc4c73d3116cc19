/*
 * Adds food to the shared resource store. The given count grows by 5% per victory, is cut to a
 * whole number, and is reported in a green message.
 */
#region

using BaseOverhaul.GameData;

using TaleWorlds.Library;
using TaleWorlds.Localization;

#endregion

namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.DropSystemPackage;

internal class PlayerFoodDropSystemComponet : DropSystemComponent
{
    private int BuildingMaterialCount { get; }

    public PlayerFoodDropSystemComponet(int count) : base(count)
    {
        BuildingMaterialCount = count;
    }

    public override DropSystemComponent Run(float victoryTimes)
    {
        var message1 = new TextObject("{=strMistyForest003}You get "); //你得到了
        var message4 = new TextObject("{=strMistyForest005}ingredient."); //食材
        // Count 20 with 20 victories gives 20 * 2.0 = 40. Negative victory counts shrink the
        // payout instead.
        GameResourcesData.instance.PlayerFood += (int)(BuildingMaterialCount * (1 + victoryTimes * 0.05f));
        InformationManager.DisplayMessage(new InformationMessage(message1.ToString() +
                                                                 ((int)(BuildingMaterialCount *
                                                                        (1 + victoryTimes * 0.05f))).ToString() +
                                                                 message4.ToString(), Colors.Green));
        // Returning the component lets calls be chained.
        return this;
    }
}
