/*
 * Declares an empty internal class in the warband data namespace.
 */
using HarmonyLib;
using ZenneLin.Utils;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.ObjectSystem;

namespace ZenneLin.CreateMyWarband.Datas
{
    internal class ItemDatas
    {
    }
}
