/*
 * Replaces the game's choice of which clan inherits a clan's fiefs, trying sources in turn until
 * one yields a clan. First, the kingdom's ruling clan inherits. If the old clan is the ruler, or
 * its kingdom is eliminated, a random eligible clan of the same kingdom inherits instead. Failing
 * that, the eligible clan nearest on the map is found among all clans, and the player's clan is
 * the last resort.
 */
using HarmonyLib;
using System;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.Core;
using ZenneLin.SpecialEffectTemplates;
using SandBox.Objects;
using SandBox;
using TaleWorlds.MountAndBlade;
using TaleWorlds.CampaignSystem;
using Helpers;

namespace ZenneLin.Utils
{
    [HarmonyPatch(typeof(Helpers.FactionHelper), "ChooseHeirClanForFiefs")]
    public class ChooseHeirClanForFiefsHarmonyPatch 
    {
        public static bool Prefix(ref TaleWorlds.CampaignSystem.Clan __result, ref TaleWorlds.CampaignSystem.Clan oldClan)
        {
            TaleWorlds.CampaignSystem.Clan clan = null;
            // Copy of the ref parameter, because a lambda cannot capture a ref parameter directly.
            TaleWorlds.CampaignSystem.Clan clan2 = oldClan;
            if (oldClan.Kingdom != null)
            {
                if (!oldClan.Kingdom.IsEliminated && oldClan.Kingdom.RulingClan != oldClan)
                {
                    clan = oldClan.Kingdom.RulingClan;
                }
                else
                {
                    // Eligible means not the old clan, not eliminated, not minor or bandit, and
                    // having lords, at least one of whom is an adult of non-bandit culture. This
                    // branch is also reached when the kingdom is eliminated.
                    clan = Extensions.GetRandomElementWithPredicate<TaleWorlds.CampaignSystem.Clan>(oldClan.Kingdom.Clans, (TaleWorlds.CampaignSystem.Clan t) => t != clan2 && !t.IsEliminated && !t.IsMinorFaction && !Extensions.IsEmpty<TaleWorlds.CampaignSystem.Hero>(t.Lords) && !t.IsBanditFaction && t.Lords.Any((TaleWorlds.CampaignSystem.Hero k) => !k.IsChild && !k.Culture.IsBandit));
                }
            }
            if (clan == null)
            {
                // Starts at float.MaxValue so the first candidate's finite distance is smaller and
                // becomes the running minimum.
                float num = 3.40282347E+38f;
                IEnumerable<TaleWorlds.CampaignSystem.Clan> all = TaleWorlds.CampaignSystem.Clan.All;
                Func<TaleWorlds.CampaignSystem.Clan, bool> predicate = (TaleWorlds.CampaignSystem.Clan t) => t != clan2 && !t.IsEliminated && !t.IsMinorFaction && !Extensions.IsEmpty<TaleWorlds.CampaignSystem.Hero>(t.Lords) && !t.IsBanditFaction && t.Lords.Any((TaleWorlds.CampaignSystem.Hero k) => !k.IsChild && !k.Culture.IsBandit);
                foreach (TaleWorlds.CampaignSystem.Clan clan3 in all.Where(predicate))
                {
                    float distance = Campaign.Current.Models.MapDistanceModel.GetDistance(clan3.FactionMidSettlement, oldClan.FactionMidSettlement);
                    if (distance < num)
                    {
                        clan = clan3;
                        num = distance;
                    }
                }
                // A nearest clan that belongs to a live kingdom is swapped for that kingdom's
                // ruling clan.
                if (((clan != null) ? clan.Kingdom : null) != null && !clan.Kingdom.IsEliminated)
                {
                    clan = clan.Kingdom.RulingClan;
                }
            }
            if (clan == null)
            {
                clan = TaleWorlds.CampaignSystem.Clan.PlayerClan;
            }
            __result = clan;
            // Returning false skips the game's own method, so __result is the final answer.
            return false;
        }
    }
}
