/*
 * Registers every conversation for the character whose StringId is "story_zaltavo_leader", using
 * the campaign starter's dialog API. Each branch begins on the "start" token with an NPC line
 * whose condition checks two things: that this character is the one-to-one partner, and that a
 * static quest instance is non-null with a particular QuestState. The highest-priority opening
 * whose condition passes is the one spoken. The branch then follows matching input and output
 * tokens to "close_window", where a consequence lambda writes a new QuestState so that the same
 * opening stops matching. For some quests it also calls the quest's update method. The static
 * quest fields are the state these dialogs share with the quest classes.
 */
using System;
using System.Linq;
using Helpers;
using QuestSystem.QuestManager;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.CampaignSystem.GameState;
using TaleWorlds.CampaignSystem.Map;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.CampaignSystem.Party.PartyComponents;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.CampaignSystem.ViewModelCollection;
using TaleWorlds.CampaignSystem.ViewModelCollection.Encyclopedia.Items;
using TaleWorlds.Core.ViewModelCollection.Generic;
using TaleWorlds.Core.ViewModelCollection;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.SaveSystem;
using TaleWorlds.ScreenSystem;
using Path = System.IO.Path;
using Directory = System.IO.Directory;


namespace QuestSystem.Behaviour
{
    public partial class QuestInitBehaviour : CampaignBehaviorBase
    {
        /// <summary>
        /// Only registers lines; nothing here changes game state until the player reaches a line
        /// with a consequence. Lines are linked solely by token strings. An output token must equal
        /// some other line's input token character for character, so editing one side of a pair
        /// cuts the branch off at that point. The ids are labels only. In several branches a line's
        /// id number differs from the token it consumes, and routing follows the tokens.
        /// </summary>
        private void AddZaltavoLeaderDialog(CampaignGameStarter campaignGameStarter)
        {
            // Fallback greeting, offered inside any settlement whose StringId contains
            // "MySettlement". Because Contains is a substring test, an id such as "MySettlement_2"
            // qualifies as well. At priority 101 it loses to the 121 line below whenever that
            // line's quest condition also holds. It leads to a single player reply that closes the
            // window with no consequence.
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_MainVillage_1", "start", "AddZaltavoLeaderDialog_MainVillage_2", "{=strTalkZaltavoLeader044}Master, anything I can help?",  () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_zaltavo_leader" && MobileParty.MainParty.CurrentSettlement != null && MobileParty.MainParty.CurrentSettlement.StringId.Contains("MySettlement"), null, 101);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_MainVillage_2", "AddZaltavoLeaderDialog_MainVillage_2", "close_window", "{=strTalkZaltavoLeader045}Nothing.", null, null, 101);
            // Opening of the player-settlement story. It uses the same character and settlement
            // tests as the greeting and adds
            // ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement being non-null with
            // QuestState 1. The null test comes before the QuestState read, so the &&
            // short-circuit stops a null field from being dereferenced. Priority 121 beats 101, so
            // at state 1 this line replaces the greeting. Once the final consequence writes state
            // 2, the greeting is shown again.
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_PlayerSettlement_1", "start", "AddZaltavoLeaderDialog_PlayerSettlement_2", "{=strTalkZaltavoLeader025}My dear master, I, Monnai, want to say 'thanks' to you in the name of the sikans, and we swear we will be your servant, forever.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_zaltavo_leader" && MobileParty.MainParty.CurrentSettlement != null && MobileParty.MainParty.CurrentSettlement.StringId.Contains("MySettlement") && ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement != null && ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState == 1, null, 121);
            // Two player replies share input token _2 and are offered together. This one leads to
            // token _3 and the next one to token _4, so the choice only selects which of the next
            // two NPC lines is spoken.
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_PlayerSettlement_2", "AddZaltavoLeaderDialog_PlayerSettlement_2", "AddZaltavoLeaderDialog_PlayerSettlement_3", "{=strTalkZaltavoLeader026}I still don't want you be my slave, I hope I can free you.", null, null, 101);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_PlayerSettlement_3", "AddZaltavoLeaderDialog_PlayerSettlement_2", "AddZaltavoLeaderDialog_PlayerSettlement_4", "{=strTalkZaltavoLeader027}Then so be it, I will be your new master, and you must stay loyal to me, forever.", null, null, 101);
            // Answer to the first reply: its id ends in _4, but it consumes token _3. It and the
            // next line both output token _5, so the two paths merge there and nothing later
            // depends on which reply was picked.
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_PlayerSettlement_4", "AddZaltavoLeaderDialog_PlayerSettlement_3", "AddZaltavoLeaderDialog_PlayerSettlement_5", "{=strTalkZaltavoLeader028}It's our honor to be your slave, some of us may choose to leave, but the rest will serve you till their very end. With the mark of slave on our flesh, we don't have any choice, we must be someone's slave unless someone can destory the slavers once and for all. And you are a good master.", null, null, 121);
            // Answer to the second reply (token _4). It also outputs _5, so the merge is complete.
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_PlayerSettlement_5", "AddZaltavoLeaderDialog_PlayerSettlement_4", "AddZaltavoLeaderDialog_PlayerSettlement_5", "{=strTalkZaltavoLeader029}Yes, master, some of us may choose to leave, but the rest will serve you till their very end.", null, null, 121);
            // From here the chain is linear. Each line consumes the token the previous line
            // produced and outputs the token with the same number, alternating player and NPC
            // lines up to _11.
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_PlayerSettlement_6", "AddZaltavoLeaderDialog_PlayerSettlement_5", "AddZaltavoLeaderDialog_PlayerSettlement_6", "{=strTalkZaltavoLeader030}Understood, now we have a base of operation, so what's next? how can we fight the slavers?", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_PlayerSettlement_7", "AddZaltavoLeaderDialog_PlayerSettlement_6", "AddZaltavoLeaderDialog_PlayerSettlement_7", "{=strTalkZaltavoLeader031}Master, we don't have any chance to defeat the slavers if we don't expand our influence and power.", null, null, 121);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_PlayerSettlement_8", "AddZaltavoLeaderDialog_PlayerSettlement_7", "AddZaltavoLeaderDialog_PlayerSettlement_8", "{=strTalkZaltavoLeader032}So, what should I do?", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_PlayerSettlement_9", "AddZaltavoLeaderDialog_PlayerSettlement_8", "AddZaltavoLeaderDialog_PlayerSettlement_9", "{=strTalkZaltavoLeader033}We, the sikan, are protected by numerous factions in the continent since the ancient times. If no one come to protect us this time, then… maybe fall is our unavoidable fate. For now, I suggest we should contact the knights of zaltavo, they can protect us… for now.", null, null, 121);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_PlayerSettlement_10", "AddZaltavoLeaderDialog_PlayerSettlement_9", "AddZaltavoLeaderDialog_PlayerSettlement_10", "{=strTalkZaltavoLeader034}Where shall I go to find them? ah, yes, I have a letter from them. (you show Monnai the letter from the knights of zaltavo.)", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_PlayerSettlement_11", "AddZaltavoLeaderDialog_PlayerSettlement_10", "AddZaltavoLeaderDialog_PlayerSettlement_11", "{=strTalkZaltavoLeader035}A letter from the knights of zaltavo? This will surely make things easier, you can find their messager in the nearby tavern. Just told them you are representing Sikans. We will continue the construction while you are searching The knights of zaltavo. You can ask Sally to see what you can do if you want to help the construction work, master.", null, null, 121);
            // Final player line of this branch. Its consequence runs when "Understood." is chosen,
            // before the window closes, and it starts the follow-up quest.
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_PlayerSettlement_12", "AddZaltavoLeaderDialog_PlayerSettlement_11", "close_window", "{=strTalkZaltavoLeader036}Understood.", null, () =>
            {
                // Looks up the leader by the same StringId the conditions use, so that its
                // HeroObject can be passed as the quest giver.
                CharacterObject questgiver = CharacterObject.Find("story_zaltavo_leader");
                // Stores the new quest in the static QuestMeetZaltavoKnight.questMeetZaltavoKnight
                // field, where other code can reach it. The due time is
                // CampaignTime.YearsFromNow(100f), and 2000 is passed as the last constructor
                // argument. Running this lambda again would replace the stored instance. The
                // opening needs state 1, however, and this lambda ends by writing 2.
                QuestMeetZaltavoKnight.questMeetZaltavoKnight = new QuestMeetZaltavoKnight("QuestMeetZaltavoKnight1", questgiver.HeroObject, CampaignTime.YearsFromNow(100f), 2000);
                // StartQuest runs before the state write on the next line, so QuestState holds 0
                // once starting is done.
                QuestMeetZaltavoKnight.questMeetZaltavoKnight.StartQuest();
                QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState = 0;

                // Finds the settlement nearest to the player settlement's Position2D. The
                // predicate admits only non-null settlements that are active, visible and towns,
                // so villages and castles are passed over even when they are closer. The player
                // settlement's own field is read without a null check; the opening condition had
                // already required it to be non-null.
                Settlement nearestTown = SettlementHelper.FindNearestSettlementToPoint(ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.PlayerSettlment.Position2D, settlement => settlement != null && settlement.IsActive && settlement.IsVisible && settlement.IsTown);
                // QuestSettlement is assigned after StartQuest, so whatever StartQuest did ran
                // before this town was stored on the quest.
                QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestSettlement = nearestTown;
                // Moving the player-settlement quest from 1 to 2 switches off the 121 opening, and
                // the 101 greeting takes its place on later talks.
                ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState = 2;
                // The notify call comes after the state write, so the quest is told about the
                // change only once the new state 2 is already in place.
                ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.OnPlayerSettlementQuestUpdated();
            }, 101);
            // Opening of the save-slaves story at QuestState 2. Unlike the two settlement lines,
            // it has no settlement test, so it can be spoken wherever the conversation takes
            // place. Priority 120 ranks it above the 101 greeting, below the 121 player-settlement
            // opening and below the 200 openings.
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_start_1", "start", "AddZaltavoLeaderDialog_start_2", "{=strTalkZaltavoLeader001}Dear master, Sally has told us your deeds, I, in the name of all the sikans, would like to express our thanks to you.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_zaltavo_leader" && ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves != null && ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState == 2, null, 120);
            // Three player replies share one id and one input token, and all lead to token _3.
            // None has a condition or a consequence, so the pick changes only the words shown.
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_start_2", "AddZaltavoLeaderDialog_start_2", "AddZaltavoLeaderDialog_start_3", "{=strTalkZaltavoLeader002}Of course, destory the slavers and save the slaves like you is my goal.", null, null, 101);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_start_2", "AddZaltavoLeaderDialog_start_2", "AddZaltavoLeaderDialog_start_3", "{=strTalkZaltavoLeader003}You are welcome, I just do what I must.", null, null, 101);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_start_2", "AddZaltavoLeaderDialog_start_2", "AddZaltavoLeaderDialog_start_3", "{=strTalkZaltavoLeader004}Ha, I guess without me you will be slave for life!", null, null, 101);
            // Single NPC line on token _3. With nothing else competing for that token, its
            // priority decides nothing.
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_start_3", "AddZaltavoLeaderDialog_start_3", "AddZaltavoLeaderDialog_start_4", "{=strTalkZaltavoLeader005}Your purpose and attitude doesn't matter, the important thing is you have done a deed no one dare to do. And we, the sikan, will serve you.", null, null, 101);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_start_4", "AddZaltavoLeaderDialog_start_4", "AddZaltavoLeaderDialog_start_5",  "{=strTalkZaltavoLeader006}Sally, what's your plan against the slavers?", null, null, 101);
            // Closing NPC line. The consequence runs as this line ends the conversation and moves
            // SaveSlaves from 2 to 3, so start_1 no longer matches. No line in this method opens
            // at state 3 or 4.
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_start_5", "AddZaltavoLeaderDialog_start_5", "close_window", "{=strTalkZaltavoLeader007}The slavers are powerful, but, I'm sure we have a way to destory them.", null, () =>
             {
                 // The static field is read without a null check here because reaching this line
                 // required the opening condition, which tested it as non-null.
                 ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState = 3;
             }, 101)  ;
            // Second save-slaves scene, offered at QuestState 5 with priority 120. The three 120
            // openings test different values of the same QuestState (2, 5 and 7), so at most one
            // of them can match at a time.
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_second_1", "start", "AddZaltavoLeaderDialog_second_2", "{=strTalkZaltavoLeader008}So, at last we can't escape our fate, I'm sorry master, I shouldn't get you involved…", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_zaltavo_leader" && ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves != null && ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState == 5, null, 120);
            // Two replies from token second_2, both outputting second_3. The second one's id is
            // second_3 even though it consumes second_2, another case where ids and tokens differ.
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_second_2", "AddZaltavoLeaderDialog_second_2", "AddZaltavoLeaderDialog_second_3", "{=strTalkZaltavoLeader009}No, I will try to save you either if I have a second chance. The only difference is I will get well prepared.", null, null, 101);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_second_3", "AddZaltavoLeaderDialog_second_2", "AddZaltavoLeaderDialog_second_3", "{=strTalkZaltavoLeader010}I shouldn't come to save you if I can foresee the situation, threre's no hope.", null, null, 101);
            // Single NPC line on second_3. It hands the conversation to the five replies that
            // follow.
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_second_4", "AddZaltavoLeaderDialog_second_3",  "AddZaltavoLeaderDialog_second_5", "{=strTalkZaltavoLeader011}Master, I think you can try to escape with sally, she will be honored if she can protect master from some arrows, then master will have a better chance to survive, If you managed to escape with sally alive, then the sikans will live on.", null, null, 101);
            // Five player replies share input token second_5, and every one outputs second_6 with
            // no consequence. Whatever the player chooses, the same closing line follows and the
            // quest receives the same state.
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_second_5", "AddZaltavoLeaderDialog_second_5", "AddZaltavoLeaderDialog_second_6", "{=strTalkZaltavoLeader012}I hope so, but we are surrounded and outnumbered, I'm afraid I can't make it in such circumstances.", null, null, 101);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_second_6", "AddZaltavoLeaderDialog_second_5", "AddZaltavoLeaderDialog_second_6", "{=strTalkZaltavoLeader013}I won't escape, because I choose to fight, then I will fight to the very last moment.", null, null, 101);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_second_7", "AddZaltavoLeaderDialog_second_5", "AddZaltavoLeaderDialog_second_6", "{=strTalkZaltavoLeader014}I can't left you to dead, maybe there's still hope!", null, null, 101);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_second_8", "AddZaltavoLeaderDialog_second_5", "AddZaltavoLeaderDialog_second_6", "{=strTalkZaltavoLeader015}No, I will esacpe myself, goodluck!", null, null, 101);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_second_9", "AddZaltavoLeaderDialog_second_5", "AddZaltavoLeaderDialog_second_6", "{=strTalkZaltavoLeader016}Ok, I will escape with sally, and I will be back soon.", null, null, 101);
            // Closing line for the second scene, reached from any of the five replies.
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_second_10", "AddZaltavoLeaderDialog_second_6", "close_window", "{=strTalkZaltavoLeader017}(As soon as you decide, you saw Sally and some of the captives looking up at the hillside in the distance, the ground is shaking, Sally looked back at you and said: Something seems to be coming from over there!)", null, () =>
            {
                // Writes state 6 regardless of the reply chosen. This lambda changes nothing
                // except the state, and no opening in this method matches 6.
                ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState = 6;
            }, 101);
            // Third save-slaves scene at QuestState 7, priority 120, again with no settlement
            // test. Worked sequence: state 2 opens start_1 and closes at 3; state 5 opens second_1
            // and closes at 6; state 7 opens third_1 and closes at 8. Each closing value lies
            // outside the values the openings test.
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_third_1", "start", "AddZaltavoLeaderDialog_third_2", "{=strTalkZaltavoLeader018}My dear master, we, the sikan thank you for saving us. Without you we will surely face a gloom fate. We, the sikans, will be your servant forever.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_zaltavo_leader" && ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves != null && ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState == 7, null, 120);
            // From here the branch is linear, with one line per token through third_7. There are
            // no choices, so every player sees the same exchange.
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_third_2", "AddZaltavoLeaderDialog_third_2", "AddZaltavoLeaderDialog_third_3", "{=strTalkZaltavoLeader019}No, without those knights of zaltavo, I'm sure no one can survive this day.", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_third_3", "AddZaltavoLeaderDialog_third_3", "AddZaltavoLeaderDialog_third_4", "{=strTalkZaltavoLeader020}Sure, but without you, we will never have a chance to be saved by the knights. I must say we will never forgot your deed and goodness.", null, null, 101);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_third_4", "AddZaltavoLeaderDialog_third_4", "AddZaltavoLeaderDialog_third_5", "{=strTalkZaltavoLeader021}No, I don't want to enslave you forever, and you took an arrow because of me.", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_third_5", "AddZaltavoLeaderDialog_third_5", "AddZaltavoLeaderDialog_third_6", "{=strTalkZaltavoLeader022}No, I'm glade to get hurt if that means master can be safer. I'm an old man, I guess that can be my last bit of value. Now, master, you know who are the Slavers, and the sikans are counting on you.", null, null, 101);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_third_6", "AddZaltavoLeaderDialog_third_6", "AddZaltavoLeaderDialog_third_7", "{=strTalkZaltavoLeader023}But how can I fight these Slavers? We are too weak.", null, null, 101);
            // Closing NPC line of the third scene. It ends the save-slaves dialogs in this method.
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_third_7", "AddZaltavoLeaderDialog_third_7", "close_window", "{=strTalkZaltavoLeader024}Don't worry master, I got a plan and we won't fail you. we must leave and find a suitable place to build a base for you. The sikans are the first race of the continet, there are still many factions in the continet will protect us. If we eastablish a base, those factions will surely offer their help, and the Slavers will think twice before launching attack. Now, we must hurry, this is not the place to talk. We can discuss it later.", null, () =>
            {
                // Moves SaveSlaves to 8. None of the openings here test 8, so the save-slaves
                // story has nothing more to say through this character.
                ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState = 8;
            }, 101);
            // Blue-ice opening at QuestBlueIce QuestState 13, priority 200. It therefore wins over
            // any 120, 121 or 101 opening that matches at the same moment. For example, standing
            // in a "MySettlement" place with the player-settlement quest at state 1 and blue-ice
            // at 13 produces this line, not the 121 one.
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_blueice_1", "start", "AddZaltavoLeaderDialog_blueice_2", "{=strTalkZaltavoLeader037}My dear master, how can I help?", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_zaltavo_leader" && QuestBlueIce.questBlueIce != null && QuestBlueIce.questBlueIce.QuestState == 13, null, 200);
            // A linear exchange of alternating player and NPC lines, one line per token, until
            // blueice_7 closes the window.
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_blueice_2", "AddZaltavoLeaderDialog_blueice_2", "AddZaltavoLeaderDialog_blueice_3", "{=strTalkZaltavoLeader038}Yes, tell me about that ritual, I mean, can you explain Navi's power?", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_blueice_3", "AddZaltavoLeaderDialog_blueice_3", "AddZaltavoLeaderDialog_blueice_4", "{=strTalkZaltavoLeader039}Yes, this is the power of the sikan oracles, through the right ritual, they can call on the power of the mother god.", null, null, 101);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_blueice_4", "AddZaltavoLeaderDialog_blueice_4", "AddZaltavoLeaderDialog_blueice_5", "{=strTalkZaltavoLeader040}You mean that 'Ryenus'? the name Navi called on the ritual?", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_blueice_5", "AddZaltavoLeaderDialog_blueice_5", "AddZaltavoLeaderDialog_blueice_6", "{=strTalkZaltavoLeader041}Yes, master, but please don't call her name directly. This is our taoo. The mother god haven't respond to our ritual for a long time, this is truly a miracle, please, keep what just happened a secret. If others know it, I'm afraid other factions will do harm to us.", null, null, 101);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_blueice_6", "AddZaltavoLeaderDialog_blueice_6", "AddZaltavoLeaderDialog_blueice_7", "{=strTalkZaltavoLeader042}Understand.", null, null, 101);
            // Closing NPC line. Its consequence advances the blue-ice quest past the state this
            // opening tests.
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_blueice_7", "AddZaltavoLeaderDialog_blueice_7", "close_window", "{=strTalkZaltavoLeader043}The mother god have no malicious will to master, or she won't manifest her power. And thank you for helping Icey, looks like you truly improved her condition. She told me she want to thanky you, master, you can pay her a visit.", null, () =>
            {
                // Writing 14 ends this opening's match, since it requires exactly 13.
                QuestBlueIce.questBlueIce.QuestState = 14;
                // Notified after the write, so the update sees state 14. Unlike the save-slaves
                // branch, this quest is told of the change through a method call.
                QuestBlueIce.questBlueIce.OnBlueIceQuestUpdated();
            }, 101);
            // Opening at QuestWiseSage QuestState 6 with priority 200. This is the same priority
            // as the blue-ice and witch openings, so if two of those conditions hold together,
            // priority alone does not separate them.
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_luolin_1", "start", "AddZaltavoLeaderDialog_luolin_2", "{=strTalkZaltavoLeader1001}Dear master, you are back. Patriarch Lorin has told me the current situation. With Xiang Chuba to protect the village, you can find other power to resist the slaver group with us.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_zaltavo_leader" && QuestWiseSage.questWiseSage != null && QuestWiseSage.questWiseSage.QuestState == 6, null, 200);
            // Linear chain with one line per token, alternating player and NPC, from luolin_2 to
            // luolin_16. No line in it has a condition, so once opened, the whole exchange plays
            // out in order.
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_luolin_2", "AddZaltavoLeaderDialog_luolin_2", "AddZaltavoLeaderDialog_luolin_3", "{=strTalkZaltavoLeader1002}Well, I heard that Zaltavo and Cagie have a long history? Can they protect the village?", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_luolin_3", "AddZaltavoLeaderDialog_luolin_3", "AddZaltavoLeaderDialog_luolin_4", "{=strTalkZaltavoLeader1003}Master, please rest assured that the Cagie people, like us, may not have much shelter in the mainland except you my master. They will protect this village to the death. We have started training, and this time we will fight to protect our homeland.", null, null, 101);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_luolin_4", "AddZaltavoLeaderDialog_luolin_4", "AddZaltavoLeaderDialog_luolin_5", "{=strTalkZaltavoLeader1004}Well, I'm relieved that you said so. So did you know them very early?", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_luolin_5", "AddZaltavoLeaderDialog_luolin_5", "AddZaltavoLeaderDialog_luolin_6", "{=strTalkZaltavoLeader1005}We have never seen them, but the Cagie have been in contact with us for a long time. In our historical records, it is said that there was once a generation of leaders of the Cagie nationality and our Zaltavo nationality, who became very close friends. Since then, they have been one of the few forces on the mainland that have not been hostile to our Zaltavo nationality.", null, null, 101);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_luolin_6", "AddZaltavoLeaderDialog_luolin_6", "AddZaltavoLeaderDialog_luolin_7", "{=strTalkZaltavoLeader1006}So what happened then?", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_luolin_7", "AddZaltavoLeaderDialog_luolin_7", "AddZaltavoLeaderDialog_luolin_8", "{=strTalkZaltavoLeader1007}Later, our Zaltavo nationality gradually declined and lost contact with the Cagie nationality. But unlike us, they always guarded their land until the emergence of the slaver group.", null, null, 101);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_luolin_8", "AddZaltavoLeaderDialog_luolin_8", "AddZaltavoLeaderDialog_luolin_9", "{=strTalkZaltavoLeader1008}Did the slaver group destroy them? What happened?", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_luolin_9", "AddZaltavoLeaderDialog_luolin_9", "AddZaltavoLeaderDialog_luolin_10", "{=strTalkZaltavoLeader1009}It is said on the mainland that about 100 years ago, the king of the Cagie nationality married a slave, which caused the siege of the slaver group. Finally, the forces of the Cagie nationality were annihilated by the slaver group. Since then, few people on the mainland know about them.", null, null, 101);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_luolin_10", "AddZaltavoLeaderDialog_luolin_10", "AddZaltavoLeaderDialog_luolin_11", "{=strTalkZaltavoLeader1010}So Lorin, who are they?", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_luolin_11", "AddZaltavoLeaderDialog_luolin_11", "AddZaltavoLeaderDialog_luolin_12", "{=strTalkZaltavoLeader1011}They are descendants of the remaining Cagie people who fled after the attack, because there are few remaining people, few people know, and there is no news on the mainland. Until about a few years ago, we got the news that the territory of the Cagie nationality was attacked by the slave group again. This time, it is said that only a few people survived.", null, null, 101);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_luolin_12", "AddZaltavoLeaderDialog_luolin_12", "AddZaltavoLeaderDialog_luolin_13", "{=strTalkZaltavoLeader1012}The slaver group attacked them again. What's the reason this time? Isn't the slave who married to the king already dead for a long time?", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_luolin_13", "AddZaltavoLeaderDialog_luolin_13", "AddZaltavoLeaderDialog_luolin_14", "{=strTalkZaltavoLeader1013}The attack was too small, and no one explained the specific reason. I asked Lorin, and he said he didn't know why. The specific reason might have to ask the slaver group, but the Zaltavo knight was also interested in them, so I didn't know why.", null, null, 101);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_luolin_14", "AddZaltavoLeaderDialog_luolin_14", "AddZaltavoLeaderDialog_luolin_15", "{=strTalkZaltavoLeader1014}Thank you, I know.", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_luolin_15", "AddZaltavoLeaderDialog_luolin_15", "AddZaltavoLeaderDialog_luolin_16", "{=strTalkZaltavoLeader1015}Thank you master for saving them, otherwise I'm afraid there will be no Cagie people on this continent. Please believe them, their hatred for the slaver group is only heavier than ours.", null, null, 101);
            // Final player reply of the chain. Its consequence advances two quests at once.
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_luolin_16", "AddZaltavoLeaderDialog_luolin_16", "close_window", "{=strTalkZaltavoLeader1016}I see.", null, () =>
            {
                // Moving QuestWiseSage from 6 to 7 ends this opening's match. The notify call
                // right after it sees the new state.
                QuestWiseSage.questWiseSage.QuestState = 7;
                QuestWiseSage.questWiseSage.OnQuestZaltavoLordUpdated();

                // The second quest is updated in the same order, state write first and then
                // notification. Its state becomes 3 regardless of its previous value.
                QuestZaltavoHistoryKajer.questZaltavoHistoryKajer.QuestState = 3;
                QuestZaltavoHistoryKajer.questZaltavoHistoryKajer.OnZaltavoQuestUpdated();
            }, 101);

            // Witch opening at QuestMysteriousWitch QuestState 1, priority 200. Like the other 200
            // lines, it outranks the settlement and save-slaves openings.
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_beforewitch_1", "start", "AddZaltavoLeaderDialog_beforewitch_2", "{=strTalkZaltavoLeader1101}Dear master, are you ready to go?", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_zaltavo_leader" && QuestMysteriousWitch.questMysteriousWitch != null && QuestMysteriousWitch.questMysteriousWitch.QuestState == 1, null, 200);
            // Linear chain, one line per token, through beforewitch_6. The NPC lines carry no
            // conditions, so the player cannot leave the exchange early by choice.
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_beforewitch_2", "AddZaltavoLeaderDialog_beforewitch_2", "AddZaltavoLeaderDialog_beforewitch_3", "{=strTalkZaltavoLeader1102}Yes, I heard from Lorin that you have something else to tell me.", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_beforewitch_3", "AddZaltavoLeaderDialog_beforewitch_3", "AddZaltavoLeaderDialog_beforewitch_4", "{=strTalkZaltavoLeader1103}Yes, Lorin should have told master that when traveling on the mainland, you must not disclose your identity, the gratitude and resentment with the slaver group, and everything about the Zaltavo and Cagie nationalities.", null, null, 101);
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_beforewitch_4", "AddZaltavoLeaderDialog_beforewitch_4", "AddZaltavoLeaderDialog_beforewitch_5", "{=strTalkZaltavoLeader1104}I understand.", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoLeaderDialog_beforewitch_5", "AddZaltavoLeaderDialog_beforewitch_5", "AddZaltavoLeaderDialog_beforewitch_6", "{=strTalkZaltavoLeader1105}In addition, when master you go to visit those major forces, you can go to the forest northeast of Terdas to find a witch. It is said that she has the ability to predict the future, and she may be able to help us.", null, null, 101);
            // Final player reply. Its consequence hands the story on to the witch quest.
            campaignGameStarter.AddPlayerLine("AddZaltavoLeaderDialog_beforewitch_6", "AddZaltavoLeaderDialog_beforewitch_6", "close_window", "{=strTalkZaltavoLeader1106}I know.", null, () =>
            {
                // Writing 2 means the opening, which needs exactly 1, no longer matches on later
                // conversations.
                QuestMysteriousWitch.questMysteriousWitch.QuestState = 2;
                // Called after the state write, so the quest's update method sees state 2.
                QuestMysteriousWitch.questMysteriousWitch.OnZaltavoQuestUpdated();
            }, 101);


        }

    }

}
