/*
 * Credits aggregated rock to the shared resource store, scaled by 1 + 0.05 per victory, truncated
 * toward zero, and announced in green.
 */
#region

using BaseOverhaul.GameData;

using TaleWorlds.Library;
using TaleWorlds.Localization;

#endregion

namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.DropSystemPackage;

internal class PlayerRockDropSystemComponet : DropSystemComponent
{
    private int BuildingMaterialCount { get; }

    public PlayerRockDropSystemComponet(int count) : base(count)
    {
        // The base class drops the count, so each subclass keeps its own copy.
        BuildingMaterialCount = count;
    }

    public override DropSystemComponent Run(float victoryTimes)
    {
        var message1 = new TextObject("{=strMistyForest003}You get "); //你得到了
        var message4 = new TextObject("{=strMistyForest004}aggregated rock."); //聚合岩石
        // Count 3 with 10 victories gives 3 * 1.5 = 4.5, added as 4. The amount is recomputed for
        // the message with the same result.
        GameResourcesData.instance.PlayerRock += (int)(BuildingMaterialCount * (1 + victoryTimes * 0.05f));
        InformationManager.DisplayMessage(new InformationMessage(message1.ToString() +
                                                                 ((int)(BuildingMaterialCount *
                                                                        (1 + victoryTimes * 0.05f))).ToString() +
                                                                 message4.ToString(), Colors.Green));
        return this;
    }
}
