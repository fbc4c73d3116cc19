/*
 * Registers conversation lines for two kinds of characters: the Elin leader, whose lines move one
 * static quest singleton to its end and start the next, and slaver captains, who get a short
 * two-line exchange. Each line's output token is the input token of the next line. Chains begin at
 * "start" and finish at "close_window". Condition delegates choose which "start" line opens a
 * conversation by reading the speaker's StringId and the QuestState of the static QuestElinVillage
 * and QuestBanishLand instances. Consequence delegates run once the player picks the closing
 * reply, and they change those same states, so each story conversation can open only at its
 * matching stage.
 */
using System;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Party.PartyComponents;
using QuestSystem.QuestManager;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.CampaignSystem.GameState;
using TaleWorlds.CampaignSystem.Roster;
using Helpers;

namespace QuestSystem.Behaviour
{
    public partial class QuestInitBehaviour : CampaignBehaviorBase
    {
		/// <summary>
		/// Adds three entry lines for "story_elin_leader": a plain greeting at priority 101, and
		/// the meeting and after chains at priority 200. When a quest condition holds, the
		/// higher-priority line is tried ahead of the greeting. When no quest condition holds, only
		/// the greeting matches.
		/// </summary>
		private void AddZaltavo_elin_leaderDialog(CampaignGameStarter campaignGameStarter)
		{
			// Checks only who is speaking. It is the fallback whenever QuestElinVillage is not at
			// state 7 and QuestBanishLand is null or not at state 2. The player's single reply
			// closes the window without changing any state.
			campaignGameStarter.AddDialogLine("AddZaltavo_elin_leaderDialog_common_1", "start", "AddZaltavo_elin_leaderDialog_common_2", "{=strTalkElinLeader1001}The Elin people welcome you, foreigner.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_elin_leader", null, 101, null);
			campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leaderDialog_common_2", "AddZaltavo_elin_leaderDialog_common_2", "close_window", "{=strTalkElinLeader1002}Thank you.", null, null, 101, null, null);
			// Null-checks the speaker and the quest singleton before reading QuestState, so
			// talking to the leader before the village quest exists falls back to the greeting.
			// Only state 7 opens this chain.
			campaignGameStarter.AddDialogLine("AddZaltavo_elin_leaderDialog_meeting_1", "start", "AddZaltavo_elin_leaderDialog_meeting_2", "{=strTalkElinLeader1101}Here you come, foreigner, The Child of Fate. I know your story. Thank you so much for saving my daughter.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_elin_leader" && QuestElinVillage.questElinVillage != null && QuestElinVillage.questElinVillage.QuestState == 7, null, 200, null);
			// From here to meeting_22, each token is the input of exactly one line, so the
			// conversation runs straight through with no choices. A mistyped token here breaks the
			// chain partway.
			campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leaderDialog_meeting_2", "AddZaltavo_elin_leaderDialog_meeting_2", "AddZaltavo_elin_leaderDialog_meeting_3", "{=strTalkElinLeader1102}Yes, I saved Princess Melethvon from the slavers. I want to...", null, null, 101, null, null);
			campaignGameStarter.AddDialogLine("AddZaltavo_elin_leaderDialog_meeting_3", "AddZaltavo_elin_leaderDialog_meeting_3", "AddZaltavo_elin_leaderDialog_meeting_4", "{=strTalkElinLeader1103}(she interrupts you) I know the reason why you came here. (she points to Lotas) her teacher has told me. Can you show me that Bracelet first?", null, null, 101, null);
			campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leaderDialog_meeting_4", "AddZaltavo_elin_leaderDialog_meeting_4", "AddZaltavo_elin_leaderDialog_meeting_5", "{=strTalkElinLeader1104}(You show her the Bracelet.)", null, null, 101, null, null);
			campaignGameStarter.AddDialogLine("AddZaltavo_elin_leaderDialog_meeting_5", "AddZaltavo_elin_leaderDialog_meeting_5", "AddZaltavo_elin_leaderDialog_meeting_6", "{=strTalkElinLeader1105}Yes, but you can put it away for now. The Elins are not interestd in anything except our home.", null, null, 101, null);
			campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leaderDialog_meeting_6", "AddZaltavo_elin_leaderDialog_meeting_6", "AddZaltavo_elin_leaderDialog_meeting_7", "{=strTalkElinLeader1106}The Slavers kidnapped your daughter, If it's not us she will be sell as a slave.", null, null, 101, null, null);
			campaignGameStarter.AddDialogLine("AddZaltavo_elin_leaderDialog_meeting_7", "AddZaltavo_elin_leaderDialog_meeting_7", "AddZaltavo_elin_leaderDialog_meeting_8", "{=strTalkElinLeader1107}It's her choice and she must face the consquence.", null, null, 101, null);
			campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leaderDialog_meeting_8", "AddZaltavo_elin_leaderDialog_meeting_8", "AddZaltavo_elin_leaderDialog_meeting_9", "{=strTalkElinLeader1108}(Millieswen : Mom…)", null, null, 101, null, null);
			campaignGameStarter.AddDialogLine("AddZaltavo_elin_leaderDialog_meeting_9", "AddZaltavo_elin_leaderDialog_meeting_9", "AddZaltavo_elin_leaderDialog_meeting_10", "{=strTalkElinLeader1109}(she ignores Melethvon) Foreigner, the slavers is not the only threat to this continent. We are very willing to help you, but we also have our problems.", null, null, 101, null);
			campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leaderDialog_meeting_10", "AddZaltavo_elin_leaderDialog_meeting_10", "AddZaltavo_elin_leaderDialog_meeting_11", "{=strTalkElinLeader1110}Your problem? I heard you have been living here for a long time.", null, null, 101, null, null);
			campaignGameStarter.AddDialogLine("AddZaltavo_elin_leaderDialog_meeting_11", "AddZaltavo_elin_leaderDialog_meeting_11", "AddZaltavo_elin_leaderDialog_meeting_12", "{=strTalkElinLeader1111}Yes, but do you know why?", null, null, 101, null);
			campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leaderDialog_meeting_12", "AddZaltavo_elin_leaderDialog_meeting_12", "AddZaltavo_elin_leaderDialog_meeting_13", "{=strTalkElinLeader1112}No.", null, null, 101, null, null);
			campaignGameStarter.AddDialogLine("AddZaltavo_elin_leaderDialog_meeting_13", "AddZaltavo_elin_leaderDialog_meeting_13", "AddZaltavo_elin_leaderDialog_meeting_14", "{=strTalkElinLeader1113}A long time ago, the Elin race was also a powerful force in the world. Until the arrival of the devour demons, we had a long war with them, but they kept landing from a void. In order to prevent them from invading the mainland, we have been guarding here for generations.", null, null, 101, null);
			campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leaderDialog_meeting_14", "AddZaltavo_elin_leaderDialog_meeting_14", "AddZaltavo_elin_leaderDialog_meeting_15", "{=strTalkElinLeader1114}It was so.", null, null, 101, null, null);
			campaignGameStarter.AddDialogLine("AddZaltavo_elin_leaderDialog_meeting_15", "AddZaltavo_elin_leaderDialog_meeting_15", "AddZaltavo_elin_leaderDialog_meeting_16", "{=strTalkElinLeader1115}If you are willing to help us, we can help you, not only to resist the slavers, but to become a true ally.", null, null, 101, null);
			campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leaderDialog_meeting_16", "AddZaltavo_elin_leaderDialog_meeting_16", "AddZaltavo_elin_leaderDialog_meeting_17", "{=strTalkElinLeader1116}Of course, if I can, I'm willing to help you. But how can I help you? (Lotas lets you look at the Bracelet on your hand)", null, null, 101, null, null);
			campaignGameStarter.AddDialogLine("AddZaltavo_elin_leaderDialog_meeting_17", "AddZaltavo_elin_leaderDialog_meeting_17", "AddZaltavo_elin_leaderDialog_meeting_18", "{=strTalkElinLeader1117}Yes, that Bracelet is an Elin artifact, it can offer you protection against the hostile energy and let you enter the land of banished.", null, null, 101, null);
			campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leaderDialog_meeting_18", "AddZaltavo_elin_leaderDialog_meeting_18", "AddZaltavo_elin_leaderDialog_meeting_19", "{=strTalkElinLeader1118}Land of banished?", null, null, 101, null, null);
			campaignGameStarter.AddDialogLine("AddZaltavo_elin_leaderDialog_meeting_19", "AddZaltavo_elin_leaderDialog_meeting_19", "AddZaltavo_elin_leaderDialog_meeting_20", "{=strTalkElinLeader1119}Yes, the land of banished, the land of the Night-lurked devil. The land of banished is a place full of death energy, which weaken the Night-lurk devil, that offer you a chance to defeat them. If you can enter the land of banished and weaken them, we will have more strengrth to help you.", null, null, 101, null);
			campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leaderDialog_meeting_20", "AddZaltavo_elin_leaderDialog_meeting_20", "AddZaltavo_elin_leaderDialog_meeting_21", "{=strTalkElinLeader1120}I know, so what shall I do?", null, null, 101, null, null);
			campaignGameStarter.AddDialogLine("AddZaltavo_elin_leaderDialog_meeting_21", "AddZaltavo_elin_leaderDialog_meeting_21", "AddZaltavo_elin_leaderDialog_meeting_22", "{=strTalkElinLeader1121}When you are ready, I will perform a ritual. Through the ritual and my spell, the Bracelet will teleport you into the land of banished.", null, null, 101, null);
			// The consequence runs only when this last reply is chosen. Leaving the conversation
			// earlier changes nothing, so the meeting chain can be replayed while the state stays
			// 7.
			campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leaderDialog_meeting_22", "AddZaltavo_elin_leaderDialog_meeting_22", "close_window", "{=strTalkElinLeader1122}I'm ready.", null, delegate
			{
				// Setting state 8 first means the meeting condition, which needs state 7, no
				// longer matches. The calls that follow therefore see the advanced state.
				QuestSystem.QuestManager.QuestElinVillage.questElinVillage.QuestState = 8;
				QuestSystem.QuestManager.QuestElinVillage.questElinVillage.OnZaltavoQuestUpdated();
				QuestSystem.QuestManager.QuestElinVillage.questElinVillage.ZaltavoCompleteQuest();
				// The 3000 gold given here is the same amount named in the message below. The two
				// must be changed together.
				Hero.MainHero.ChangeHeroGold(3000);
				TextObject textObject = new TextObject("{=strZaltavoInformationMessage1107}Quest completed! You get 3000 dinars.", null);
				InformationManager.DisplayMessage(new InformationMessage(textObject.ToString(), Colors.Green));
				// Replaces the static QuestBanishLand instance with a new quest. The leader's
				// HeroObject is taken from OneToOneConversationCharacter, which is still set while
				// the consequence runs. The deadline of CampaignTime.YearsFromNow(100f) puts the
				// due date a hundred in-game years ahead.
				QuestSystem.QuestManager.QuestBanishLand.questBanishLand = new QuestSystem.QuestManager.QuestBanishLand("QuestBanishLand1", CharacterObject.OneToOneConversationCharacter.HeroObject, CampaignTime.YearsFromNow(100f), 2000);
				QuestSystem.QuestManager.QuestBanishLand.questBanishLand.StartQuest();
				// The state is set to 1 after StartQuest. The after chain needs state 2, which
				// nothing in this method sets, so the leader only offers the greeting until the
				// quest reaches 2.
				QuestSystem.QuestManager.QuestBanishLand.questBanishLand.QuestState = 1;
			}, 101, null, null);
			// Null-checks QuestBanishLand before reading its state. This makes the line safe to
			// evaluate before the meeting consequence has created the quest.
			campaignGameStarter.AddDialogLine("AddZaltavo_elin_leaderDialog_after_1", "start", "AddZaltavo_elin_leaderDialog_after_2", "{=strTalkElinLeader1201}You come back, how do you feel now? anything unusual? Is it going well?", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_elin_leader" && QuestSystem.QuestManager.QuestBanishLand.questBanishLand != null && QuestSystem.QuestManager.QuestBanishLand.questBanishLand.QuestState == 2, null, 200, null);
			campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leaderDialog_after_2", "AddZaltavo_elin_leaderDialog_after_2", "AddZaltavo_elin_leaderDialog_after_3", "{=strTalkElinLeader1202}Nothing unusual about my self, but those devil are more powerful than I except.", null, null, 101, null, null);
			campaignGameStarter.AddDialogLine("AddZaltavo_elin_leaderDialog_after_3", "AddZaltavo_elin_leaderDialog_after_3", "AddZaltavo_elin_leaderDialog_after_4", "{=strTalkElinLeader1203}Yes, maybe they start to adapt the environment of the land of the banished as the time gose by. But, anyway, you done a great favor to us. child of the fate.", null, null, 101, null);
			campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leaderDialog_after_4", "AddZaltavo_elin_leaderDialog_after_4", "AddZaltavo_elin_leaderDialog_after_5", "{=strTalkElinLeader1204}So, can I except your help now?", null, null, 101, null, null);
			campaignGameStarter.AddDialogLine("AddZaltavo_elin_leaderDialog_after_5", "AddZaltavo_elin_leaderDialog_after_5", "AddZaltavo_elin_leaderDialog_after_6", "{=strTalkElinLeader1205}The number of those devil is over Overwhelmingly big, the Bracelet can recharege itself every week, which means you can enter the land of the banished regularly. You can Use the ring and the spell I taught you near any town to enter the land of the banished.", null, null, 101, null);
			campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leaderDialog_after_6", "AddZaltavo_elin_leaderDialog_after_6", "AddZaltavo_elin_leaderDialog_after_7", "{=strTalkElinLeader1206}Understood.", null, null, 101, null, null);
			campaignGameStarter.AddDialogLine("AddZaltavo_elin_leaderDialog_after_7", "AddZaltavo_elin_leaderDialog_after_7", "AddZaltavo_elin_leaderDialog_after_8", "{=strTalkElinLeader1207}As your reward, I queen of the Elin, offically decleard, princess Millieswen is now banished from our society and will no longer treated as a member of our race, because she Left the Sacred land without my permisssion. But, I allow her enter the Elin lands. Outlander I must apologize because we still need to stay here and protect this place from the devils. But I will send scouts to protect your settlement, If there's an invasion, you can except our reinforcements.", null, null, 101, null);
			// The closing consequence finishes the banished-land stage. It recruits the daughter
			// character and moves the quest to state 3.
			campaignGameStarter.AddPlayerLine("AddZaltavo_elin_leaderDialog_after_8", "AddZaltavo_elin_leaderDialog_after_8", "close_window", "{=strTalkElinLeader1208}Thanks for your help.", null, delegate
			{
				// Mission.Current is read without a null check. This consequence therefore expects
				// the conversation to take place inside a running mission.
				Mission.Current.EndMission();
				// The result of Find is used through HeroObject with no checks. A character with
				// the id "story_elin_leader_daughter" must exist and be a hero for the following
				// steps to run.
				CharacterObject slaver_leader_daughter = CharacterObject.Find("story_elin_leader_daughter");
				// The occupation changes only when it is not already Lord, so running this again
				// leaves an existing Lord untouched.
				if (slaver_leader_daughter.HeroObject.Occupation != Occupation.Lord)
				{
					slaver_leader_daughter.HeroObject.SetNewOccupation(Occupation.Lord);
				}
				// Makes the hero active before the party action below adds her to the main party.
				slaver_leader_daughter.HeroObject.ChangeState(Hero.CharacterStates.Active);
				// Puts the hero into the player's main party. The clan assignment comes
				// afterwards, so she joins the party first and the player clan second.
				AddHeroToPartyAction.Apply(slaver_leader_daughter.HeroObject, MobileParty.MainParty, true);
				slaver_leader_daughter.HeroObject.Clan = Clan.PlayerClan;
				TextObject textObject = new TextObject("{=strZaltavoInformationMessage058}Elin's princess Melethvon was expelled from Elin and officially joined your party. Now, in the menu of any city, the option to enter the State of Banishment is enabled. After Bracelet recovers energy every week, you can enter the State of Banishment.", null);
				// Calling string.Format with an empty argument array returns text that has no
				// numbered placeholders unchanged.
				InformationManager.DisplayMessage(new InformationMessage(string.Format(textObject.ToString(), new object[0]), Colors.Green));
				// Moving the quest from 2 to 3 stops the after condition from matching again.
				// Later talks with the leader fall back to the greeting, and the reward steps
				// above do not repeat.
				QuestSystem.QuestManager.QuestBanishLand.questBanishLand.QuestState = 3;
				QuestSystem.QuestManager.QuestBanishLand.questBanishLand.OnZaltavoQuestUpdated();
			}, 101, null, null);
		}

		/// <summary>
		/// Adds a two-line exchange for slaver captains. It has no condition on quest state and no
		/// consequence.
		/// </summary>
		private void AddZaltavoNormalZaltavoLeaveDialog(CampaignGameStarter campaignGameStarter)
		{
			// Uses Contains rather than equality, so any StringId that includes
			// "story_slave_send_cap", with any prefix or suffix, opens this line. Priority 111
			// places it ahead of lines at the default 101 that also match.
			campaignGameStarter.AddDialogLine("AddZaltavoNormalZaltavoLeaveDialog_1", "start", "AddZaltavoNormalZaltavoLeaveDialog_2", "{=strTalkSlaveLeader005}Who are you? We are from Slaver.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_slave_send_cap"), null, 111, null);
			// The only reply closes the window, and no consequence delegate is attached. Whatever
			// follows this line is not driven from here.
			campaignGameStarter.AddPlayerLine("AddZaltavoNormalZaltavoLeaveDialog_2", "AddZaltavoNormalZaltavoLeaveDialog_2", "close_window", "{=strTalkSlaveLeader006}So what, Charge!", null, null, 101, null, null);
		}

	}
}
