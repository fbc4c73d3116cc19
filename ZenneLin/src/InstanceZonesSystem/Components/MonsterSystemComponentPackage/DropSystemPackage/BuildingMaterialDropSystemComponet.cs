/*
 * Pays one randomly chosen building material per run: rock, food or wood, each equally likely. The
 * amount follows the single-material components: the count raised by 5% per victory, then
 * truncated. One generator, seeded once from cryptographic bytes, is shared by every instance, so
 * all instances draw from one sequence.
 */
#region

using System;
using System.Security.Cryptography;

using BaseOverhaul.GameData;

using TaleWorlds.Library;
using TaleWorlds.Localization;

#endregion

namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.DropSystemPackage;

internal class BuildingMaterialDropSystemComponet : DropSystemComponent
{
    /// <summary>
    /// Static and built once per type on first use, so the seed call runs only a single time.
    /// </summary>
    private static Random ran2 = new Random(GetRandomSeed());
    private int BuildingMaterialCount { get; }

    public BuildingMaterialDropSystemComponet(int count) : base(count)
    {
        BuildingMaterialCount = count;
    }

    /// <summary>
    /// Turns four cryptographically random bytes into an int, which may be negative.
    /// </summary>
    private static int GetRandomSeed()
    {
        byte[] bytes = new byte[4];
        RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
        rng.GetBytes(bytes);
        return BitConverter.ToInt32(bytes, 0);
    }

    public override DropSystemComponent Run(float victoryTimes)
    {
        var message1 = new TextObject("{=strMistyForest003}You get "); //你得到了
        var message4 = new TextObject("{=strMistyForest004}aggregated rock."); //聚合岩石
        // All three labels are built on every run, though only the drawn one is shown.
        var message5 = new TextObject("{=strMistyForest005}Ingredient."); //食材
        var message6 = new TextObject("{=strMistyForest006}wood."); //木材
        // The upper bound is exclusive, so only 0, 1 and 2 come back and every value has a case;
        // no default is needed.
        switch (ran2.Next(0, 3))
        {
            case 0:
                // Count 10 with 20 victories gives 10 * 2.0 = 20 rock, and the message shows 20.
                GameResourcesData.instance.PlayerRock += (int)(BuildingMaterialCount * (1 + victoryTimes * 0.05f));
                InformationManager.DisplayMessage(new InformationMessage(message1.ToString() +
                                                                         ((int)(BuildingMaterialCount *
                                                                                (1 + victoryTimes * 0.05f))).ToString() +
                                                                             message4.ToString(),
                    Colors.Green));
                break;
            case 1:
                // Food and wood follow the same formula; only the store field and the label
                // change.
                GameResourcesData.instance.PlayerFood += (int)(BuildingMaterialCount * (1 + victoryTimes * 0.05f));
                InformationManager.DisplayMessage(new InformationMessage(message1.ToString() +
                                                                         ((int)(BuildingMaterialCount *
                                                                                (1 + victoryTimes * 0.05f))).ToString() +
                                                                             message5.ToString(),
                    Colors.Green));
                break;
            case 2:
                GameResourcesData.instance.PlayerTree += (int)(BuildingMaterialCount * (1 + victoryTimes * 0.05f));
                InformationManager.DisplayMessage(new InformationMessage(message1.ToString() +
                                                                         ((int)(BuildingMaterialCount *
                                                                                (1 + victoryTimes * 0.05f))).ToString() +
                                                                             message6.ToString(),
                    Colors.Green));
                break;
        }

        return this;
    }
}
