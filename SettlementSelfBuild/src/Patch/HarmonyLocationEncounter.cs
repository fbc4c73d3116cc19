/*
 * After PlayerEncounter.Init runs with a settlement, this patch replaces the location encounter
 * with a ZaltavoSettlementEncounter whenever that settlement's component is a
 * ZaltavoSettlementComponent. Every other settlement keeps the game's own encounter.
 */
using HarmonyLib;
using SettlementSelfBuild.Utils;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;

namespace SettlementSelfBuild.Patch
{
    [HarmonyPatch(typeof(PlayerEncounter), "Init", new[] { typeof(PartyBase), typeof(PartyBase), typeof(Settlement) })]
    public class HarmonyLocationEncounter
    {
        public static void Postfix(Settlement settlement)
        {
            if (settlement?.SettlementComponent is ZaltavoSettlementComponent)
            {
                PlayerEncounter.LocationEncounter = new ZaltavoSettlementEncounter(settlement);
            }
        }
    }
}
