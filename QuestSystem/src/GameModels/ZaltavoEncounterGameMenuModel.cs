/*
 * Picks which encounter menu opens when two parties meet, replacing the default choice for certain
 * settlements and for certain quest or clan parties. GetEncounterMenu tests a fixed chain of
 * conditions in order and returns the menu id of the first match, along with whether a battle
 * should start. When nothing matches, it defers to the base model. Settlement branches never start
 * a battle and party branches always do; isSpecialMinor supplies the clan test used by one party
 * branch.
 */
using QuestSystem.QuestManager;
using SandBox;
using SettlementSelfBuild.Utils;
using System;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.GameComponents;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;

namespace QuestSystem.GameModels
{
    public class ZaltavoEncounterGameMenuModel : DefaultEncounterGameMenuModel
    {
        public override string GetEncounterMenu(PartyBase attackerParty, PartyBase defenderParty, out bool startBattle, out bool joinBattle)
        {
            // When this settlement is null, the four settlement branches are skipped and only the
            // party checks remain.
            Settlement settlement = this.GetEncounteredPartyBase(attackerParty, defenderParty).Settlement;
            string text;
            // Every party branch below dereferences both MobileParty objects, so this flag guards
            // them against a party base with no mobile party.
            bool hasMobileParties = defenderParty.MobileParty != null
                                && attackerParty.MobileParty != null;
            // Both sides need at least one healthy member. Because && short-circuits, this is
            // false whenever hasMobileParties is false, so it never touches a null mobile party.
            bool hasHealthyMembers = hasMobileParties
                          && defenderParty.MobileParty.Party.NumberOfHealthyMembers > 0
                          && attackerParty.MobileParty.Party.NumberOfHealthyMembers > 0;
            // Ids are matched as substrings anywhere, and the first branch wins. For example, an
            // id containing both "elf" and "witch" gets the elf menu.
            if (settlement != null && settlement.SettlementComponent != null && settlement.StringId.Contains("elf"))
            {
                text = "Zaltavo_elfsettlement_menu";
                startBattle = false;
                joinBattle = false;
            }
            else if (settlement != null && settlement.SettlementComponent != null && settlement.StringId.Contains("witch"))
            {
                text = "Zaltavo_witchsettlement_menu";
                startBattle = false;
                joinBattle = false;
            }
            else if (settlement != null && settlement.SettlementComponent != null
                    && ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement != null && ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState == 0
                    && settlement.IsSelfSettlement())
            {
                text = "Zaltavo_presettlement_menu";
                startBattle = false;
                joinBattle = false;
            }
            else if (settlement != null && settlement.IsSelfSettlement())
            {
                text = "Zaltavo_settlement_menu";
                startBattle = false;
                joinBattle = false;
            }
            else if (hasMobileParties && hasHealthyMembers && (defenderParty.MobileParty.StringId.Contains("ZaltavoBanditParty_") || attackerParty.MobileParty.StringId.Contains("ZaltavoBanditParty_")))
            {
                text = "ZaltavoBanditParty";
                startBattle = true;
                joinBattle = false;
            }
            else if (hasMobileParties && hasHealthyMembers && (defenderParty.MobileParty.StringId.Contains("ZaltavoBanditLeaderParty_") || attackerParty.MobileParty.StringId.Contains("ZaltavoBanditLeaderParty_")))
            {
                text = "ZaltavoBanditLeaderParty";
                startBattle = true;
                joinBattle = false;
            }
            else if (hasMobileParties && hasHealthyMembers && (defenderParty.MobileParty.StringId.Contains("story_slave_bandit_fighter_") || attackerParty.MobileParty.StringId.Contains("story_slave_bandit_fighter_")))
            {
                text = "SlaveBanditFighter";
                startBattle = true;
                joinBattle = false;
            }
            else if (hasMobileParties && hasHealthyMembers && (defenderParty.MobileParty.StringId.Contains("story_SlaveLeader") || attackerParty.MobileParty.StringId.Contains("story_SlaveLeader")))
            {
                text = "SlaveLeaderAmbush";
                startBattle = true;
                joinBattle = false;
            }
            else if (hasMobileParties && hasHealthyMembers && (defenderParty.MobileParty.StringId.Contains("story_villager_trader_chaser") || attackerParty.MobileParty.StringId.Contains("story_villager_trader_chaser")))
            {
                text = "TraderSlaveChaser";
                startBattle = true;
                joinBattle = false;
            }
            else if (hasMobileParties && hasHealthyMembers && defenderParty.MapEvent == null && (isSpecialMinor(defenderParty.MobileParty.ActualClan) || isSpecialMinor(attackerParty.MobileParty.ActualClan)))
            {
                text = "SpecialClanEncounterMenu";
                startBattle = true;
                joinBattle = false;
            }
            else if (hasMobileParties && hasHealthyMembers && (defenderParty.MobileParty.StringId.Contains("mobileparty_save_elin") || attackerParty.MobileParty.StringId.Contains("mobileparty_save_elin")))
            {
                text = "SaveElinDaughterMenu";
                startBattle = true;
                joinBattle = false;
            }
            else
            {
                // Anything unmatched, including meetings where either side has no healthy members,
                // uses the default selection, which also sets both out flags.
                text = base.GetEncounterMenu(attackerParty, defenderParty, out startBattle, out joinBattle);
            }
            return text;
        }

        /// <summary>
        /// Returns true when the clan's StringId contains any of six fragments, and false for a
        /// null clan or null id. For example, "evil_flame_invader_2" matches the fifth test, while
        /// "empire" matches none.
        /// </summary>
        public static bool isSpecialMinor(Clan clan)
        {
            if (clan != null && clan.StringId != null)
            {
                bool isVaseknight = clan.StringId.Contains("dark_wave_knight");
                bool isDemonLegion = clan.StringId.Contains("devour_demons_army");
                bool isRevengeLegion = clan.StringId.Contains("blood_lotus_revenge_legion");
                bool isFrostArmy = clan.StringId.Contains("white_frost_temple_army");
                bool isFlameInvader = clan.StringId.Contains("evil_flame_invader");
                bool isInquisition = clan.StringId.Contains("obscure_soul_inquisition");
                bool result = isVaseknight || isDemonLegion || isRevengeLegion || isFrostArmy || isFlameInvader || isInquisition;
                if (result) { return true; }
            }
            return false;
        }

    }
}
