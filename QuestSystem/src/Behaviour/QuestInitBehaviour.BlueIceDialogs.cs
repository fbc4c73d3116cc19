/*
 * Registers conversation lines for a villager girl and a night-quest girl while the main party is
 * in a settlement whose id contains "MySettlement". Each opening line hangs off the "start" token
 * and is gated by the speaker's id. Most are also gated by the numeric QuestState of
 * QuestManager.QuestBlueIce.questBlueIce. Player and NPC lines are chained through matching input
 * and output tokens until one reaches "close_window". Two consequences write the quest state: the
 * state 0 branch moves it to 1, and the state 14 branch pays out resources and moves it to 15.
 */
using System;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;

namespace QuestSystem.Behaviour
{
    public partial class QuestInitBehaviour : CampaignBehaviorBase
    {
		/// <summary>
		/// Adds lines to the game starter and keeps no state of its own. The villager girl's
		/// branches are keyed on QuestState 0, 14 and 15, with a lower-priority catch-all for every
		/// other state.
		/// </summary>
		private void AddZaltavoSettlementBlueIceDialog(CampaignGameStarter campaignGameStarter)
        {
			// Catch-all greeting with priority 111 and no quest check. When the state is 0, 14 or
			// 15, the matching priority-121 greeting below outranks it. So this one shows for any
			// other state, such as 1 right after the first talk, or when questBlueIce is null.
			campaignGameStarter.AddDialogLine("AddZaltavoSettlementBlueIceDialog_1", "start", "AddZaltavoSettlementBlueIceDialog_2", "{=strTalkZaltavoSettlementBlueIce016}I don't want to talk to you."
				, () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_zaltavo_villager_girl")
				&& MobileParty.MainParty.CurrentSettlement != null && MobileParty.MainParty.CurrentSettlement.StringId.Contains("MySettlement"), null, 111);
			campaignGameStarter.AddPlayerLine("AddZaltavoSettlementBlueIceDialog_2", "AddZaltavoSettlementBlueIceDialog_2", "close_window", "{=strTalkZaltavoSettlementBlueIce017}Sorry.", null, null, 101, null, null);

			// Reached once the reward branch has set the state to 15, so later visits land here.
			campaignGameStarter.AddDialogLine("AddZaltavoSettlementBlueIceDialog_final_1", "start", "AddZaltavoSettlementBlueIceDialog_final_2", "{=strTalkZaltavoSettlementBlueIce018}I'm busy learning!"
				, () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_zaltavo_villager_girl")
				&& MobileParty.MainParty.CurrentSettlement != null && MobileParty.MainParty.CurrentSettlement.StringId.Contains("MySettlement")
				&& QuestManager.QuestBlueIce.questBlueIce != null && QuestManager.QuestBlueIce.questBlueIce.QuestState == 15, null, 121);
			campaignGameStarter.AddPlayerLine("AddZaltavoSettlementBlueIceDialog_final_2", "AddZaltavoSettlementBlueIceDialog_final_2", "close_window", "{=strTalkZaltavoSettlementBlueIce019}Okey.", null, null, 101, null, null);

			// Opening of the quest branch, only while the state is 0. The questBlueIce null check
			// must precede the state read.
			campaignGameStarter.AddDialogLine("AddZaltavoSettlementBlueIceDialog_quest_1", "start", "AddZaltavoSettlementBlueIceDialog_quest_2", "{=strTalkZaltavoSettlementBlueIce001}I don't want to talk to you."
				, () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_zaltavo_villager_girl")
				&& MobileParty.MainParty.CurrentSettlement != null && MobileParty.MainParty.CurrentSettlement.StringId.Contains("MySettlement")
				&& QuestManager.QuestBlueIce.questBlueIce != null && QuestManager.QuestBlueIce.questBlueIce.QuestState == 0, null, 121);
			campaignGameStarter.AddPlayerLine("AddZaltavoSettlementBlueIceDialog_quest_2", "AddZaltavoSettlementBlueIceDialog_quest_2", "AddZaltavoSettlementBlueIceDialog_quest_3", "{=strTalkZaltavoSettlementBlueIce002}Why? Ardron what me to talk to you.", null, null, 101, null, null);
			campaignGameStarter.AddDialogLine("AddZaltavoSettlementBlueIceDialog_quest_3", "AddZaltavoSettlementBlueIceDialog_quest_3", "AddZaltavoSettlementBlueIceDialog_quest_4", "{=strTalkZaltavoSettlementBlueIce003}No, I just want to talk to anyone.", null, null, 121, null, null);
			// Both player answers here go to the same NPC line, so the choice changes the wording
			// only, not the outcome.
			campaignGameStarter.AddPlayerLine("AddZaltavoSettlementBlueIceDialog_quest_4", "AddZaltavoSettlementBlueIceDialog_quest_4", "AddZaltavoSettlementBlueIceDialog_quest_6", "{=strTalkZaltavoSettlementBlueIce004}If youare in trouble, just talk.", null, null, 101, null, null);
			campaignGameStarter.AddPlayerLine("AddZaltavoSettlementBlueIceDialog_quest_5", "AddZaltavoSettlementBlueIceDialog_quest_4", "AddZaltavoSettlementBlueIceDialog_quest_6", "{=strTalkZaltavoSettlementBlueIce005}Don't waste my time, I say 'talk'!", null, null, 101, null, null);
			campaignGameStarter.AddDialogLine("AddZaltavoSettlementBlueIceDialog_quest_6", "AddZaltavoSettlementBlueIceDialog_quest_6", "AddZaltavoSettlementBlueIceDialog_quest_7", "{=strTalkZaltavoSettlementBlueIce006}No, I don't want to talk.", null, null, 121, null, null);
			campaignGameStarter.AddPlayerLine("AddZaltavoSettlementBlueIceDialog_quest_7", "AddZaltavoSettlementBlueIceDialog_quest_7", "AddZaltavoSettlementBlueIceDialog_quest_8", "{=strTalkZaltavoSettlementBlueIce007}You, are you alright?", null, null, 101, null, null);
			campaignGameStarter.AddDialogLine("AddZaltavoSettlementBlueIceDialog_quest_8", "AddZaltavoSettlementBlueIceDialog_quest_8", "AddZaltavoSettlementBlueIceDialog_quest_9", "{=strTalkZaltavoSettlementBlueIce008}I don't want to talk.", null, null, 121, null, null);
			campaignGameStarter.AddPlayerLine("AddZaltavoSettlementBlueIceDialog_quest_9", "AddZaltavoSettlementBlueIceDialog_quest_9", "close_window", "{=strTalkZaltavoSettlementBlueIce009}Icey? Icey! damn! she just repeating 'don't want to talk' again and again, seems like I must ask sally what happened to her.", null, delegate
			{
				// The state is set before the update call, so that call runs with the new value 1.
				// From then on the state-0 greeting no longer matches and the catch-all at
				// priority 111 takes over.
				QuestManager.QuestBlueIce.questBlueIce.QuestState = 1;
				QuestManager.QuestBlueIce.questBlueIce.OnBlueIceQuestUpdated();
			}, 101, null, null);

			// Reward branch, matched only at state 14, a value that nothing in this method sets.
			campaignGameStarter.AddDialogLine("AddZaltavoSettlementBlueIceDialog_questend_1", "start", "AddZaltavoSettlementBlueIceDialog_questend_2", "{=strTalkZaltavoSettlementBlueIce010}Mastier? thank you, thank you for helping me, mom says they will always be with me."
				, () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_zaltavo_villager_girl")
				&& MobileParty.MainParty.CurrentSettlement != null && MobileParty.MainParty.CurrentSettlement.StringId.Contains("MySettlement")
				&& QuestManager.QuestBlueIce.questBlueIce != null && QuestManager.QuestBlueIce.questBlueIce.QuestState == 14, null, 121);
			// The two answers lead to different NPC replies, questend_4 and questend_5. These
			// differ only in wording and both rejoin at questend_6.
			campaignGameStarter.AddPlayerLine("AddZaltavoSettlementBlueIceDialog_questend_2", "AddZaltavoSettlementBlueIceDialog_questend_2", "AddZaltavoSettlementBlueIceDialog_questend_4", "{=strTalkZaltavoSettlementBlueIce011}No thanks, I just done what I must done.", null, null, 101, null, null);
			campaignGameStarter.AddPlayerLine("AddZaltavoSettlementBlueIceDialog_questend_3", "AddZaltavoSettlementBlueIceDialog_questend_2", "AddZaltavoSettlementBlueIceDialog_questend_5", "{=strTalkZaltavoSettlementBlueIce012}Is 'master'! no thanks I just done what I must done.", null, null, 101, null, null);
			campaignGameStarter.AddDialogLine("AddZaltavoSettlementBlueIceDialog_questend_4", "AddZaltavoSettlementBlueIceDialog_questend_4", "AddZaltavoSettlementBlueIceDialog_questend_6", "{=strTalkZaltavoSettlementBlueIce013}Okey, Mom said that we should try our best to help you, and Brother Ardron told me that he has collected some resources, and the master can use them at will!", null, null, 121, null, null);
			campaignGameStarter.AddDialogLine("AddZaltavoSettlementBlueIceDialog_questend_5", "AddZaltavoSettlementBlueIceDialog_questend_5", "AddZaltavoSettlementBlueIceDialog_questend_6", "{=strTalkZaltavoSettlementBlueIce014}Yes, master, Mom said that we should try our best to help master, and Brother Ardron told me that he has collected some resources, and the master can use them at will!", null, null, 121, null, null);
			// The payout runs each time this line is chosen. Because it also sets the state to 15,
			// the state-14 greeting stops matching and the reward is not offered again unless the
			// state returns to 14.
			campaignGameStarter.AddPlayerLine("AddZaltavoSettlementBlueIceDialog_questend_6", "AddZaltavoSettlementBlueIceDialog_questend_6", "close_window", "{=strTalkZaltavoSettlementBlueIce015}Okey.", null, new ConversationSentence.OnConsequenceDelegate(() =>
			{
				TextObject textObject = new TextObject("{=strZaltavoInformationMessage028}It seems Icey's has greatly improved. hope she can recover.", null);
				TextObject textObject2 = new TextObject("{=strZaltavoInformationMessage029}Ardron sent some resources to you. You gained 200 stone, wood and food for each.", null);
				// Each TextObject is resolved to its string and formatted with no arguments before
				// being shown as a green message.
				InformationManager.DisplayMessage(new InformationMessage(string.Format(textObject.ToString(), Array.Empty<object>()), Colors.Green));
				InformationManager.DisplayMessage(new InformationMessage(string.Format(textObject2.ToString(), Array.Empty<object>()), Colors.Green));

				// Each of the three counters on the shared GameResourcesData instance rises by
				// 200, the amount named in the second message; for example, 50 stone becomes 250.
				BaseOverhaul.GameData.GameResourcesData.instance.PlayerRock += 200;
				BaseOverhaul.GameData.GameResourcesData.instance.PlayerTree += 200;
				BaseOverhaul.GameData.GameResourcesData.instance.PlayerFood += 200;

				// State 15 is written before ZaltavoCompleteQuest is called, so that call sees the
				// finished state.
				QuestManager.QuestBlueIce.questBlueIce.QuestState = 15;
				QuestManager.QuestBlueIce.questBlueIce.ZaltavoCompleteQuest();
			}), 101, null, null);

			// Uses a separate character id and has no quest check. At priority 121 it applies to
			// that character in the settlement regardless of QuestState.
			campaignGameStarter.AddDialogLine("AddZaltavoSettlementNightBlueIceDialog_1", "start", "AddZaltavoSettlementNightBlueIceDialog_2", "{=strTalkZaltavoSettlementBlueIce020}I don't think this is the right moment to talk."
				, () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_questnight_girl")
				&& MobileParty.MainParty.CurrentSettlement != null && MobileParty.MainParty.CurrentSettlement.StringId.Contains("MySettlement"), null, 121);
			// Closes the conversation without touching the quest state.
			campaignGameStarter.AddPlayerLine("AddZaltavoSettlementNightBlueIceDialog_2", "AddZaltavoSettlementNightBlueIceDialog_2", "close_window", "{=strTalkZaltavoSettlementBlueIce021}Sorry.", null, null, 101, null, null);
		}
	}
}
