/*
 * Intercepts the player's meeting with another party: when the met party is one of the values in
 * the mod's bandit party table, the meeting is skipped and the game switches to the encounter
 * menu; otherwise the game's own meeting runs unchanged.
 */
using HarmonyLib;
using ZenneLin.NewBanditSystem.CreateNewBanditModule.Behaviors;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.CampaignSystem.Party;


namespace ZenneLin.NewBanditSystem.NewBanditGlobals.GetDataInAdvance.Harmonys
{
    [HarmonyPatch(typeof(PlayerEncounter), "DoMeetingInternal")]
    public static class PlayerEncounterDoMeetingInternalPatch
    {
        /// <summary>
        /// The triple-underscore parameter makes Harmony pass in the patched instance's private
        /// _encounteredParty field.
        /// </summary>
        private static bool Prefix(PartyBase ____encounteredParty)
        {
           
            if (CreateNewBanditBehaviors.BanditParty.ContainsValue(____encounteredParty.MobileParty))
            {
                GameMenu.SwitchToMenu("encounter");
                // Returning false stops the original DoMeetingInternal from running.
                return false;
            }
            return true;
        }
    }
}
