/*
 * After the campaign map screen finishes its OnInitialize, loads the bandit equipment settings and
 * then rebuilds the shared hideout list from every settlement flagged as a hideout, replacing any
 * earlier list.
 */
using HarmonyLib;
using SandBox.View.Map;
using ZenneLin.NewBanditSystem.NewBanditGlobals.GetDataInAdvance.Equipments;
using System.Linq;
using TaleWorlds.CampaignSystem.Settlements;

namespace ZenneLin.NewBanditSystem.NewBanditGlobals.GetDataInAdvance.Harmonys
{
    [HarmonyPatch(typeof(MapScreen), "OnInitialize")]
    internal class HarmonyOnInitialize
    {
        private static void Postfix()
        {
            EquipmentSettings.PrependGetEquipmentSettings();
            BanditSystemDatas._hideouts = Settlement.FindAll(x => x.IsHideout).ToList();
        }
    }
}
