/*
 * Builds the conversation tree for any character whose StringId contains
 * "story_village_protecter", with one branch per stage of the Xiang bandit quest and one for the
 * wise sage quest. Each branch opens from the "start" token behind a condition on QuestState. Its
 * lines then chain through matching input and output tokens until "close_window". The closing
 * player lines carry the side effects: advancing QuestState, notifying the quest objects, paying
 * gold, adjusting rosters and ending the map encounter. Each branch's condition tests the state
 * that the previous branch's consequence wrote, so the branches can only run in that order.
 */
using Helpers;
using System;
using Path = System.IO.Path;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.Localization;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.SaveSystem;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.InputSystem;
using TaleWorlds.MountAndBlade;

namespace QuestSystem.Behaviour
{
    public partial class QuestInitBehaviour : CampaignBehaviorBase
    {  
        /// <summary>
        /// Only registers dialog lines on the starter and changes no game state itself. Every
        /// lambda here runs later, when the conversation engine evaluates a condition or the player
        /// picks the line. Token strings must match exactly between one line's output and the next
        /// line's input, or the chain stops at that point.
        /// </summary>
        private void AddZaltavoSettlementXiangDialog(CampaignGameStarter campaignGameStarter)
        {
            // Bandit Xiang outside quest start

            campaignGameStarter.AddDialogLine("AddZaltavoSettlementXiangDialog_1", "start", "AddZaltavoSettlementXiangDialog_2", "{=strTalkZaltavoSettlementXiang024}I will protect the village. You can count on me!", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_village_protecter"), null, 111, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementXiangDialog_2", "AddZaltavoSettlementXiangDialog_2", "close_window", "{=strTalkZaltavoSettlementXiang025}Okey.", null, null, 101, null, null);

            // State 0 branch: the first meeting, which ends in a fight. No consequence in this
            // chain changes QuestState. The chain closes after the player's "Attack!" with nothing
            // else run here. The null check on questBanditXiang comes before QuestState so the
            // condition is false rather than throwing when the quest object does not exist.
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementXiangDialog_bandit_1", "start", "AddZaltavoSettlementXiangDialog_bandit_2", "{=strTalkZaltavoSettlementXiang001}Who? I'm resting. You want to die, do you?", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_village_protecter") && QuestManager.QuestBanditXiang.questBanditXiang != null && QuestManager.QuestBanditXiang.questBanditXiang.QuestState == 0, null, 121, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementXiangDialog_bandit_2", "AddZaltavoSettlementXiangDialog_bandit_2", "AddZaltavoSettlementXiangDialog_bandit_3", "{=strTalkZaltavoSettlementXiang002}You are Xiang Chu Ba, right? I am the Lord of the nearby village. I hope I can get your help.", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementXiangDialog_bandit_3", "AddZaltavoSettlementXiangDialog_bandit_3", "AddZaltavoSettlementXiangDialog_bandit_4", "{=strTalkZaltavoSettlementXiang003}Ha ha ha, you really make me laugh. Since you came to me, don't you know my reputation? I like you lords and rich people best. I've been robbing for years. It's the first time that I saw prey coming to my door. Forget it. I'm in a good mood today. Just deliver me all the valuable you have and you can go.", null, null, 121, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementXiangDialog_bandit_4", "AddZaltavoSettlementXiangDialog_bandit_4", "AddZaltavoSettlementXiangDialog_bandit_5", "{=strTalkZaltavoSettlementXiang004}In that case, you should be ready for surrender!", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementXiangDialog_bandit_5", "AddZaltavoSettlementXiangDialog_bandit_5", "AddZaltavoSettlementXiangDialog_bandit_6", "{=strTalkZaltavoSettlementXiang005}Wow, this's the first time I've met someone more crazy than me. Guys, charge!", null, null, 121, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementXiangDialog_bandit_6", "AddZaltavoSettlementXiangDialog_bandit_6", "close_window", "{=strTalkZaltavoSettlementXiang006}Attack!", null, null, 101, null, null);

            // State 1 branch: talking to Xiang after he has been beaten. The chain is strictly
            // linear, with one player reply per step. It runs through eight lines to the release
            // consequence on the last player line.
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementXiangDialog_afterbattle_1", "start", "AddZaltavoSettlementXiangDialog_afterbattle_2", "{=strTalkZaltavoSettlementXiang007}If I had bring my whole warband, today will be your last day. I didn't expect to die at the hands of a scum like you.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_village_protecter") && QuestManager.QuestBanditXiang.questBanditXiang != null && QuestManager.QuestBanditXiang.questBanditXiang.QuestState == 1, null, 121, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementXiangDialog_afterbattle_2", "AddZaltavoSettlementXiangDialog_afterbattle_2", "AddZaltavoSettlementXiangDialog_afterbattle_3", "{=strTalkZaltavoSettlementXiang008}I'm not here to kill you. I just want you to help me protect my settlement.", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementXiangDialog_afterbattle_3", "AddZaltavoSettlementXiangDialog_afterbattle_3", "AddZaltavoSettlementXiangDialog_afterbattle_4", "{=strTalkZaltavoSettlementXiang009}Hahaha, today must be the funniest day for me. A nobleman asked a bandit for protect his land. Don't humiliate me any more. A man can be killed but not humiliated. Today, I admit defeat. Take my life.", null, null, 121, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementXiangDialog_afterbattle_4", "AddZaltavoSettlementXiangDialog_afterbattle_4", "AddZaltavoSettlementXiangDialog_afterbattle_5", "{=strTalkZaltavoSettlementXiang010}... I really didn't come to take your life. If you don't believe me, I can let you go.", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementXiangDialog_afterbattle_5", "AddZaltavoSettlementXiangDialog_afterbattle_5", "AddZaltavoSettlementXiangDialog_afterbattle_6", "{=strTalkZaltavoSettlementXiang011}Let me go? If think you are strong enough, you can let me go. I will be back with my brothers, Then I will beat you to kneel on the ground and beg for your life.", null, null, 121, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementXiangDialog_afterbattle_6", "AddZaltavoSettlementXiangDialog_afterbattle_6", "AddZaltavoSettlementXiangDialog_afterbattle_7", "{=strTalkZaltavoSettlementXiang012}I'll let you go now, but if you lose next time, you to join me.", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementXiangDialog_afterbattle_7", "AddZaltavoSettlementXiangDialog_afterbattle_7", "AddZaltavoSettlementXiangDialog_afterbattle_8", "{=strTalkZaltavoSettlementXiang013}(you ordered someone to let him go) hahaha, you can't defeated me twice. You are really a strange man. I will spare your life next time. Just prepare the valuable things for me.", null, null, 121, null);
            // Releasing Xiang: he is taken out of the player's prisoners, and the quest moves from
            // state 1 to 2.
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementXiangDialog_afterbattle_8", "AddZaltavoSettlementXiangDialog_afterbattle_8", "close_window", "{=strTalkZaltavoSettlementXiang014}I'll be waiting for you.", null, () =>
            {
                // CharacterObject.Find looks the template up by the exact id
                // "story_village_protecter", while the conditions above only use Contains.
                CharacterObject protecter = CharacterObject.Find("story_village_protecter");
                // The Contains guard means RemoveTroop is called only when Xiang is actually held.
                // The quest still advances when he is not a prisoner.
                if (MobileParty.MainParty.PrisonRoster.Contains(protecter))
                {
                    // Removes one copy of the troop. The default UniqueTroopDescriptor and the 0
                    // are the remaining arguments of RemoveTroop.
                    MobileParty.MainParty.PrisonRoster.RemoveTroop(protecter, 1, default(UniqueTroopDescriptor), 0);
                }
                // The state is written before the update hook is called, so OnBlueIceQuestUpdated
                // already sees state 2.
                QuestManager.QuestBanditXiang.questBanditXiang.QuestState = 2;
                QuestManager.QuestBanditXiang.questBanditXiang.OnBlueIceQuestUpdated();
                TextObject message = new TextObject("{=strZaltavoInformationMessage048}This time you finally defeat Xiang and his army, now you should ask Lorin about your next step.");
                InformationManager.DisplayMessage(new InformationMessage(message.ToString(), Colors.Green));
            }, 101, null, null);

            // State 3 branch: Xiang returns with his army. The state 3 opener is a separate
            // "start" line, so this chain only begins once QuestState is 3.
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementXiangDialog_beforesettlement_1", "start", "AddZaltavoSettlementXiangDialog_beforesettlement_2", "{=strTalkZaltavoSettlementXiang015}I didn't expect you to dare to come out. It's not easy. See my powerful army, haven't you scared ? Hahaha, I'm not as kind as you. This time I want you to kneel before me.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_village_protecter") && QuestManager.QuestBanditXiang.questBanditXiang != null && QuestManager.QuestBanditXiang.questBanditXiang.QuestState == 3, null, 121, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementXiangDialog_beforesettlement_2", "AddZaltavoSettlementXiangDialog_beforesettlement_2", "AddZaltavoSettlementXiangDialog_beforesettlement_4", "{=strTalkZaltavoSettlementXiang016}I didn't expect you to talk so much. If you are here for a fight, do it!", null, null, 101, null, null);
            // Both player options share the input token "beforesettlement_2" and lead to the same
            // reply "beforesettlement_4". The choice changes only the text, not the outcome.
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementXiangDialog_beforesettlement_3", "AddZaltavoSettlementXiangDialog_beforesettlement_2", "AddZaltavoSettlementXiangDialog_beforesettlement_4", "{=strTalkZaltavoSettlementXiang017}I just want you to join us. Since a battle is inevitable, so be it!", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementXiangDialog_beforesettlement_4", "AddZaltavoSettlementXiangDialog_beforesettlement_4", "AddZaltavoSettlementXiangDialog_beforesettlement_5", "{=strTalkZaltavoSettlementXiang018}Charge!", null, null, 121, null);
            // The battle is started by opening the "ZaltavoVillageProtecterMenu" game menu, not by
            // anything in the dialog itself. QuestState is left at 3.
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementXiangDialog_beforesettlement_5", "AddZaltavoSettlementXiangDialog_beforesettlement_5", "close_window", "{=strTalkZaltavoSettlementXiang019}Attack!", null, () =>
            {
                // If a menu is already active, the code switches to the new one. Otherwise it
                // activates a fresh one. Which call is made depends only on whether the current
                // game state is a menu state.
                if (GameStateManager.Current.ActiveState.IsMenuState)
                {
                    GameMenu.SwitchToMenu("ZaltavoVillageProtecterMenu");
                }
                else
                {
                    GameMenu.ActivateGameMenu("ZaltavoVillageProtecterMenu");
                }
            }, 101, null, null);

            // State 4 branch: Xiang, now an ally, reports for duty. Its consequence closes out the
            // Xiang quest and starts the next stage of the wise sage quest.
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementXiangDialog_aftersettlement_1", "start", "AddZaltavoSettlementXiangDialog_aftersettlement_2", "{=strTalkZaltavoSettlementXiang020}Hello my lord, Lorin has told me everything, you can count on me. As I still hold a breath, the Slavers won't proceed for one step.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_village_protecter") && QuestManager.QuestBanditXiang.questBanditXiang != null && QuestManager.QuestBanditXiang.questBanditXiang.QuestState == 4, null, 121, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementXiangDialog_aftersettlement_2", "AddZaltavoSettlementXiangDialog_aftersettlement_2", "AddZaltavoSettlementXiangDialog_aftersettlement_3", "{=strTalkZaltavoSettlementXiang021}I trust you, you are welcome.", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementXiangDialog_aftersettlement_3", "AddZaltavoSettlementXiangDialog_aftersettlement_3", "AddZaltavoSettlementXiangDialog_aftersettlement_4", "{=strTalkZaltavoSettlementXiang022}Brother Lorin said that rank cannot be confused.My lord,if you doesn't mind, let's have a competition alone when we are free. I won't lose this time. lost to Lorin's strategy is not defeat. I'll finish what Lorin told me to do first.", null, null, 121, null);
            // Completion: the quest goes from 4 to 5 and is completed, the player receives 2000
            // gold, and the wise sage quest moves to state 3. The encounter is then torn down and
            // Xiang is taken out of the party.
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementXiangDialog_aftersettlement_4", "AddZaltavoSettlementXiangDialog_aftersettlement_4", "close_window", "{=strTalkZaltavoSettlementXiang023}No problem. Practice makes perfect. I'll wait you.", null, () =>
            {
                QuestManager.QuestBanditXiang.questBanditXiang.QuestState = 5;
                QuestManager.QuestBanditXiang.questBanditXiang.ZaltavoCompleteQuest();
                // The amount must be kept in step with the 2000 stated in the reward message
                // below.
                Hero.MainHero.ChangeHeroGold(2000);
                TextObject reward = new TextObject("{=strZaltavoInformationMessage1105}Quest completed! You get 2000 dinars.");
                InformationManager.DisplayMessage(new InformationMessage(reward.ToString(), Colors.Green));
                // Setting the sage quest to 3 enables the settlement protector branch further
                // down. That branch checks for exactly this state.
                QuestManager.QuestWiseSage.questWiseSage.QuestState = 3;
                QuestManager.QuestWiseSage.questWiseSage.OnQuestZaltavoLordUpdated();
                // Leaves the current menu first, then tears the encounter down.
                GameMenu.ExitToLast();
                // EncounteredParty is read before Finish is called, so the party met in this
                // encounter is removed while PlayerEncounter still refers to it.
                PlayerEncounter.EncounteredParty.MobileParty.RemoveParty();
                PlayerEncounter.LeaveEncounter = true;
                PlayerEncounter.Finish(true);
                TextObject message = new TextObject("{=strZaltavoInformationMessage049}Now you can make custom troop and troop tree in your settlement menu.");
                InformationManager.DisplayMessage(new InformationMessage(message.ToString(), Colors.Green));
                // If Xiang is in the player's own party, one copy is removed there. Otherwise the
                // member roster is left unchanged.
                CharacterObject protecter = CharacterObject.Find("story_village_protecter");
                if (MobileParty.MainParty.MemberRoster.Contains(protecter))
                {
                    MobileParty.MainParty.MemberRoster.RemoveTroop(protecter, 1, default(UniqueTroopDescriptor), 0);
                }
            }, 101, null, null);

            // Sage state 3 branch: it fires only while the main party is inside a settlement whose
            // StringId contains "MySettlement". CurrentSettlement is null-checked first, so
            // talking to Xiang elsewhere falls back to the 111-priority opener.
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementXiangDialog_settlementprotector_1", "start", "AddZaltavoSettlementXiangDialog_settlementprotector_2", "{=strTalkZaltavoSettlementXiang1001}My lord, you are back. I have arranged the task assigned to me by brother Lorin. Slaver regiment, I will make them pay the price! Lord, don't worry, I will protect brother Lorin and the village with my life. Everything will not happen again!", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_village_protecter") && MobileParty.MainParty.CurrentSettlement != null && MobileParty.MainParty.CurrentSettlement.StringId.Contains("MySettlement") && QuestManager.QuestWiseSage.questWiseSage != null && QuestManager.QuestWiseSage.questWiseSage.QuestState == 3, null, 121, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementXiangDialog_settlementprotector_2", "AddZaltavoSettlementXiangDialog_settlementprotector_2", "AddZaltavoSettlementXiangDialog_settlementprotector_3", "{=strTalkZaltavoSettlementXiang1002}The second time?", null, null, 101, null, null);
            // The output token "settlementprotectort_4" differs from the earlier tokens in this
            // branch. It only has to match the next line's input, which it does exactly.
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementXiangDialog_settlementprotector_3", "AddZaltavoSettlementXiangDialog_settlementprotector_3", "AddZaltavoSettlementXiangDialog_settlementprotectort_4", "{=strTalkZaltavoSettlementXiang1003}My lord, brother Lorin is waiting for you in the Lord hall. I hope you can lead us to defeat the slaver regiment.", null, null, 121, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementXiangDialog_settlementprotectort_4", "AddZaltavoSettlementXiangDialog_settlementprotectort_4", "close_window", "{=strTalkZaltavoSettlementXiang1004}I see.", null, () =>
            {
                // Moves the sage quest from 3 to 4, which makes this branch's condition false from
                // then on. The state is written before OnQuestZaltavoLordUpdated is called, so the
                // hook sees 4.
                QuestManager.QuestWiseSage.questWiseSage.QuestState = 4;
                QuestManager.QuestWiseSage.questWiseSage.OnQuestZaltavoLordUpdated();
            }, 101, null, null);
        }
    }
}
