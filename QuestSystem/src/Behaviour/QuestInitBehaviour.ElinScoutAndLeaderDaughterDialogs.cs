/*
 * Registers the conversation branches for two story characters in the Elin village questline and
 * moves that quest forward as the player finishes them. Each opening line checks the talking
 * character's string id, and most also check the quest object's QuestState. The lines of a branch
 * are chained by output and input tokens. The last player line of each quest branch sets
 * QuestState to its next value (2→3, 4→5 or 6→7) and then calls OnZaltavoQuestUpdated. The 2→3
 * step also spawns a hostile slaver party that holds still on the map. When several opening lines
 * match, their priority numbers decide which one the game shows.
 */
using BaseOverhaul.Utils;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;

namespace QuestSystem.Behaviour
{
    public partial class QuestInitBehaviour : CampaignBehaviorBase
    {
        /// <summary>
        /// Adds three branches for story_elin_scout that all start from "start": a fallback at
        /// priority 101, the rescue request at QuestState 2, and the thanks at QuestState 6. The
        /// two quest branches use priority 200, so they are chosen over the fallback whenever their
        /// state matches.
        /// </summary>
        private void AddSikastory_elin_scoutDialog(CampaignGameStarter campaignGameStarter)
        {
            // Matches any conversation with the scout, so it only shows when no higher-priority
            // line applies. For example, at QuestState 3 the meeting condition (== 2) fails and
            // this line is used.
            campaignGameStarter.AddDialogLine("AddSikastory_elin_scoutDialog_common_1", "start", "AddSikastory_elin_scoutDialog_common_2", "{=strTalkElinScout1101}If you have any questions about us, you can ask me.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_elin_scout", null, 101, null);
            campaignGameStarter.AddPlayerLine("AddSikastory_elin_scoutDialog_common_2", "AddSikastory_elin_scoutDialog_common_2", "close_window", "{=strTalkElinScout1102}good.", null, null, 101, null, null);


            // The null check must come before QuestState is read, because the quest object may not
            // exist yet. Without it, opening the conversation would throw a null reference
            // exception.
            campaignGameStarter.AddDialogLine("AddSikastory_elin_scoutDialo_meeting_1", "start", "AddSikastory_elin_scoutDialo_meeting_2", "{=strTalkElinScout1201}Hurry! Go and save Princess Mele!", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_elin_scout" && QuestManager.QuestElinVillage.questElinVillage != null && QuestManager.QuestElinVillage.questElinVillage.QuestState == 2, null, 200, null);
            // Each line's output token equals the next line's input token, so the exchange runs in
            // a fixed order. Renaming a token on only one side breaks the chain at that point.
            campaignGameStarter.AddPlayerLine("AddSikastory_elin_scoutDialo_meeting_2", "AddSikastory_elin_scoutDialo_meeting_2", "AddSikastory_elin_scoutDialo_meeting_3", "{=strTalkElinScout1202}Princess Mele? (Lotas on the side explains to you that Melethvon is the princess of the Elin family)", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddSikastory_elin_scoutDialo_meeting_3", "AddSikastory_elin_scoutDialo_meeting_3", "AddSikastory_elin_scoutDialo_meeting_4", "{=strTalkElinScout1203}Yes, we came out to play and were found by the slaver group. They captured Princess Mele. If we don't go now, it will be too late.", null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddSikastory_elin_scoutDialo_meeting_4", "AddSikastory_elin_scoutDialo_meeting_4", "AddSikastory_elin_scoutDialo_meeting_5", "{=strTalkElinScout1204}(Derian: the princess of the Elin clan come out to play without protection?) Where is she now?", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddSikastory_elin_scoutDialo_meeting_5", "AddSikastory_elin_scoutDialo_meeting_5", "AddSikastory_elin_scoutDialo_meeting_6", "{=strTalkElinScout1205}They should be near Mokebo city. We have to start quickly.", null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddSikastory_elin_scoutDialo_meeting_6", "AddSikastory_elin_scoutDialo_meeting_6", "AddSikastory_elin_scoutDialo_meeting_7", "{=strTalkElinScout1206}Your body?", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddSikastory_elin_scoutDialo_meeting_7", "AddSikastory_elin_scoutDialo_meeting_7", "AddSikastory_elin_scoutDialo_meeting_8", "{=strTalkElinScout1207}It doesn't matter. Let's go quickly. As long as we save Princess Melethvon, the Elin family will try their best to repay you.", null, null, 101, null);
            // This consequence runs only when the player picks this final reply, so the quest
            // advances once per completed conversation and not when the dialog is merely opened.
            campaignGameStarter.AddPlayerLine("AddSikastory_elin_scoutDialo_meeting_8", "AddSikastory_elin_scoutDialo_meeting_8", "close_window", "{=strTalkElinScout1208}OK, I see. Let's go.", null, () =>
            {
                // The state is set before the update call so that OnZaltavoQuestUpdated sees 3.
                // The meeting opener, which needs state 2, stops matching from then on.
                QuestManager.QuestElinVillage.questElinVillage.QuestState = 3;
                QuestManager.QuestElinVillage.questElinVillage.OnZaltavoQuestUpdated();
                GameMenu.ExitToLast();

                // Both troop types are looked up by string id and added to the party below.
                CharacterObject member = CharacterObject.Find("story_slave_bandit_fighter");
                CharacterObject member2 = CharacterObject.Find("story_slave_bandit_rider");
                // Keeps only clans whose StringId is "slave_clan_mnr_01" and takes one of them.
                // With a single clan of that id, the result is always that clan.
                Clan clan = Clan.All.Where((Clan x) => x.StringId == "slave_clan_mnr_01").GetRandomElementInefficiently();
                // A party template is needed to set up the party, but the roster it fills is
                // cleared on the next steps. Because of that, any random kingdom's culture works
                // here.
                PartyTemplateObject defaultPartyTemplate = Kingdom.All.GetRandomElement().Culture.DefaultPartyTemplate;
                // Fixed map coordinates where the slaver party appears.
                Vec2 initPos = new Vec2(212, 747);
                MobileParty _slavepossess = ZaltavoPartyComponent.CreateZaltavoParty("mobileparty_save_elin", clan);

                _slavepossess.InitializeMobilePartyAtPosition(defaultPartyTemplate, initPos, -1);
                // Removes whatever troops the template added, so the roster holds only the story
                // troops added next.
                _slavepossess.Party.MemberRoster.Clear();
                // Twenty fighters plus twenty riders, 40 troops in total.
                _slavepossess.Party.AddMember(member, 20, 0);
                _slavepossess.Party.AddMember(member2, 20, 0);
                _slavepossess.SetCustomName(new TextObject("{=strQuestPartyName014}Slaver Invaders", null));

                // Stopping AI decisions and setting hold mode together keep the party at initPos.
                // Without them, the party would wander off from where the player is sent to find
                // it.
                _slavepossess.Ai.SetDoNotMakeNewDecisions(true);
                _slavepossess.SetMoveModeHold();
            }, 101, null, null);


            // This is the second scout branch, for QuestState 6. It outranks the fallback line
            // through its priority of 200.
            campaignGameStarter.AddDialogLine("AddSikastory_elin_scoutDialo_village_1", "start", "AddSikastory_elin_scoutDialo_village_2", "{=strTalkElinScout1301}Here you are. Thank you very much for saving Princess Melethvon.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_elin_scout" && QuestManager.QuestElinVillage.questElinVillage != null && QuestManager.QuestElinVillage.questElinVillage.QuestState == 6, null, 200, null);
            campaignGameStarter.AddPlayerLine("AddSikastory_elin_scoutDialo_village_2", "AddSikastory_elin_scoutDialo_village_2", "AddSikastory_elin_scoutDialo_village_3", "{=strTalkElinScout1302}Do you know about this Bracelet?", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddSikastory_elin_scoutDialo_village_3", "AddSikastory_elin_scoutDialo_village_3", "AddSikastory_elin_scoutDialo_village_4", "{=strTalkElinScout1303}I have reported your matter to Queen Radruweel. The queen is waiting for you inside and she will answer it for you. In addition, thank you again for saving Princess Melethvon.", null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddSikastory_elin_scoutDialo_village_4", "AddSikastory_elin_scoutDialo_village_4", "close_window", "{=strTalkElinScout1304}Sure.", null, delegate
            {
                // Setting QuestState to 7 closes this branch, because its opener needs state 6,
                // and then notifies the quest.
                QuestManager.QuestElinVillage.questElinVillage.QuestState = 7;
                QuestManager.QuestElinVillage.questElinVillage.OnZaltavoQuestUpdated();
            }, 101, null, null);
        }

        /// <summary>
        /// Adds three fallback openers with the same text and a rescue branch at QuestState 4 for
        /// story_elin_leader_daughter. The fallbacks differ only in condition and priority: 110
        /// when QuestBanishLand is below state 3, 101 when the main party is inside a settlement,
        /// and 99 otherwise.
        /// </summary>
        private void AddZaltavo_elin_leader_daughter_Dialog(CampaignGameStarter campaignGameStarter)
        {
            // It has no quest check and the lowest priority (99). It is shown only when none of
            // the other openers for this character apply.
            campaignGameStarter.AddDialogLine("AddZaltavo_elin_leader_daughter_Dialog_common_1", "start", "AddZaltavo_elin_leader_daughter_Dialog_common_2", "{=strTalkElinLeaderDaughter1001}Let's go on setting out.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_elin_leader_daughter", null, 99, null);
            campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leader_daughter_Dialog_common_2", "AddZaltavo_elin_leader_daughter_Dialog_common_2", "close_window", "{=strTalkElinLeaderDaughter1002}Okey.", null, null, 101, null, null);

            // Applies when questBanishLand exists and its state is 0, 1 or 2. Its priority of 110
            // beats the settlement fallback (101) when both match.
            campaignGameStarter.AddDialogLine("AddZaltavo_elin_leader_daughter_Dialog_common_3", "start", "AddZaltavo_elin_leader_daughter_Dialog_common_4", "{=strTalkElinLeaderDaughter1001}Let's go on setting out.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_elin_leader_daughter" && QuestManager.QuestBanishLand.questBanishLand != null && QuestManager.QuestBanishLand.questBanishLand.QuestState < 3, null, 110, null);
            campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leader_daughter_Dialog_common_4", "AddZaltavo_elin_leader_daughter_Dialog_common_4", "close_window", "{=strTalkElinLeaderDaughter1002}Okey.", null, null, 101, null, null);

            // Matches whenever the main party's CurrentSettlement is set. At 101 it ranks between
            // the other two fallbacks.
            campaignGameStarter.AddDialogLine("AddZaltavo_elin_leader_daughter_Dialog_common_5", "start", "AddZaltavo_elin_leader_daughter_Dialog_common_6", "{=strTalkElinLeaderDaughter1001}Let's go on setting out.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_elin_leader_daughter" && MobileParty.MainParty.CurrentSettlement != null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leader_daughter_Dialog_common_6", "AddZaltavo_elin_leader_daughter_Dialog_common_6", "close_window", "{=strTalkElinLeaderDaughter1002}Okey.", null, null, 101, null, null);



            // The rescue branch needs QuestState 4. Its priority of 200 puts it above all three
            // fallbacks, so it is shown first whenever that state holds.
            campaignGameStarter.AddDialogLine("AddZaltavo_elin_leader_daughterDialog_meeting_1", "start", "AddZaltavo_elin_leader_daughterDialog_meeting_2", "{=strTalkElinLeaderDaughter1101}Geliran! You finally came to save me. I'm boring to death.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_elin_leader_daughter" && QuestManager.QuestElinVillage.questElinVillage != null && QuestManager.QuestElinVillage.questElinVillage.QuestState == 4, null, 200, null);
            campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leader_daughterDialog_meeting_2", "AddZaltavo_elin_leader_daughterDialog_meeting_2", "AddZaltavo_elin_leader_daughterDialog_meeting_3", "{=strTalkElinLeaderDaughter1102}Are you all right?", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavo_elin_leader_daughterDialog_meeting_3", "AddZaltavo_elin_leader_daughterDialog_meeting_3", "AddZaltavo_elin_leader_daughterDialog_meeting_4", "{=strTalkElinLeaderDaughter1103}Geliran, Who are they?", null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leader_daughterDialog_meeting_4", "AddZaltavo_elin_leader_daughterDialog_meeting_4", "AddZaltavo_elin_leader_daughterDialog_meeting_5", "{=strTalkElinLeaderDaughter1104}(Geliran: Princess, I met them on my way here. They helped me. They saved you.)", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavo_elin_leader_daughterDialog_meeting_5", "AddZaltavo_elin_leader_daughterDialog_meeting_5", "AddZaltavo_elin_leader_daughterDialog_meeting_6", "{=strTalkElinLeaderDaughter1105}I see. You can go back to my mother and she will pay you handsomely... Huh? Are you not Wulltenese?", null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leader_daughterDialog_meeting_6", "AddZaltavo_elin_leader_daughterDialog_meeting_6", "AddZaltavo_elin_leader_daughterDialog_meeting_7", "{=strTalkElinLeaderDaughter1106}Yes, I from another continet.", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavo_elin_leader_daughterDialog_meeting_7", "AddZaltavo_elin_leader_daughterDialog_meeting_7", "AddZaltavo_elin_leader_daughterDialog_meeting_8", "{=strTalkElinLeaderDaughter1107}Outlander? really? so you come for adventure? wow, you must experienced many exciting stories.", null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leader_daughterDialog_meeting_8", "AddZaltavo_elin_leader_daughterDialog_meeting_8", "AddZaltavo_elin_leader_daughterDialog_meeting_9", "{=strTalkElinLeaderDaughter1108}... (Geliran: Princess, we should go back.)", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavo_elin_leader_daughterDialog_meeting_9", "AddZaltavo_elin_leader_daughterDialog_meeting_9", "AddZaltavo_elin_leader_daughterDialog_meeting_10", "{=strTalkElinLeaderDaughter1109}Foreigner, are you still going to explore? How about I accompany you? I'm the most powerful shooter of the Elin race. Where are you going next? Let's travel all over the mainland together, hahaha~~", null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leader_daughterDialog_meeting_10", "AddZaltavo_elin_leader_daughterDialog_meeting_10", "AddZaltavo_elin_leader_daughterDialog_meeting_11", "{=strTalkElinLeaderDaughter1110}We want to go to the territory of the Elin. Do you have any way? (you remember the Bracelet Lotas gave you. You take out the Bracelet and show it to Melethvon.)", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavo_elin_leader_daughterDialog_meeting_11", "AddZaltavo_elin_leader_daughterDialog_meeting_11", "AddZaltavo_elin_leader_daughterDialog_meeting_12", "{=strTalkElinLeaderDaughter1111}(when Melethvon's eyes touched the Bracelet in your hand, her eyes suddenly became calm and clear) Geliran, we're back. Foreigner, thank you for saving me. Go to the territory of the Elin race, and I will take you in.", null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leader_daughterDialog_meeting_12", "AddZaltavo_elin_leader_daughterDialog_meeting_12", "close_window", "{=strTalkElinLeaderDaughter1112}(Derian is thinking about something thoughtfully.) OK, let's go.", null, delegate
            {
                // Tells the player where to go next. The text comes from a localized string key.
                TextObject sikatextObject2 = new TextObject("{=strZaltavoInformationMessage057}Elin's princess Melethvon decided to take you into the Elin territory, it's time to go to the Elin territory in the northwest forest.");
                // The message is shown in green in the on-screen log.
                InformationManager.DisplayMessage(new InformationMessage(sikatextObject2.ToString(), Colors.Green));
                // Setting QuestState to 5 ends the rescue branch and moves the quest toward the
                // territory visit. The update call that follows lets the quest react to the new
                // state.
                QuestManager.QuestElinVillage.questElinVillage.QuestState = 5;
                QuestManager.QuestElinVillage.questElinVillage.OnZaltavoQuestUpdated();
            }, 101, null, null);
        }
    }
}
