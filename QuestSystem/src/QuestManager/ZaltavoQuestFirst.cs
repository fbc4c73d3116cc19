/*
 * Runs the opening story quest as a numbered state machine: callers set QuestState and call
 * OnFirstZaltavoQuestUpdated, which does the work for the current step. First the player gathers
 * 10 troops, tracked by a discrete journal log, and then a map conversation with the story caravan
 * master opens. Next, three held bandit parties spawn at the village nearest the player's starting
 * position, and each win counts toward 3. After the third, a bandit leader party appears there,
 * and a final conversation follows. The private text properties build the journal entries on
 * demand, and the quest ends through ZaltavoCompleteQuest or ZaltavoCancelQuest.
 */
using BaseOverhaul.Utils;
using Helpers;
using QuestSystem.Behaviour;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem.GameState;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;
using TaleWorlds.SaveSystem;

namespace QuestSystem.QuestManager
{
	public class ZaltavoQuestFirst : QuestBase
	{
		/// <summary>
		/// Shared instance that OnFirstZaltavoQuestUpdated reads and writes QuestState on instead
		/// of this, so it must point at the active quest before that method is called.
		/// </summary>
		public static ZaltavoQuestFirst zaltavoQuestFirst;

		/// <summary>
		/// Discrete journal entry counting troops toward 10; it is created on the move from state 0
		/// to 1 and updated on every call made in state 1.
		/// </summary>
		[SaveableField(531)]
		public static JournalLog ZaltavoStoryBeginLog;

		/// <summary>
		/// Discrete journal entry counting defeated bandit parties from 0 to 3; it is created on
		/// entering state 4 and advanced once per call in state 5.
		/// </summary>
		[SaveableField(532)]
		public static JournalLog ZaltavoStoryBanditLog;

		public override TextObject Title => new TextObject("{=strQuestName000}The Beginning of The Chaos");

		/// <summary>
		/// Step counter for OnFirstZaltavoQuestUpdated: 0, 1, 3, 5 and 7 trigger work, while 2, 4,
		/// 6 and 8 are waits in which a call does nothing.
		/// </summary>
		[SaveableProperty(1)]
		public int QuestState
		{
			get;
			set;
		}

		public override bool IsRemainingTimeHidden => true;

		public override bool IsSpecialQuest => true;

		private TextObject FirstTaskText1
		{
			get
			{
				Settlement settlement = Enumerable.Where(Settlement.All, (Settlement x) => x != null && x.StringId == "town_EW6").ToList().GetRandomElement();
				TextObject textObject = new TextObject("{=strQuestFirst000}You survived from the attack at last night, the whole camp burned down and you can only see the caravan master Vilken is looking for something there. Talk to him to find out what happened.");
				return textObject;
			}
		}

		protected override void InitializeQuestOnGameLoad()
		{
		}

		protected override void SetDialogs()
		{
		}

		public ZaltavoQuestFirst(string questId, global::TaleWorlds.CampaignSystem.Hero questGiver, CampaignTime duration, int rewardGold, Settlement targetSettlement)
			: base(questId, questGiver, duration, rewardGold)
		{
			// The opening entry is logged in the constructor, so each new instance starts with it
			// in the journal.
			base.AddLog(FirstTaskText1, false);
		}

		/// <summary>
		/// The state checks are separate ifs run in order, so a block that sets the next state lets
		/// a later block run in the same call; only the move from 0 to 1 chains this way.
		/// </summary>
		public void OnFirstZaltavoQuestUpdated()
		{
			if (zaltavoQuestFirst.QuestState == 0)
			{
				zaltavoQuestFirst.QuestState = 1;
				// Progress starts from the current head count, with a target of 10.
				ZaltavoStoryBeginLog = AddDiscreteLog(FirstTaskText2, new TextObject("{=strQuestFirst001}Gather your soldiers"), MobileParty.MainParty.MemberRoster.TotalManCount, 10);
			}
			if (zaltavoQuestFirst.QuestState == 1)
			{
				ZaltavoStoryBeginLog.UpdateCurrentProgress(MobileParty.MainParty.MemberRoster.TotalManCount);
				// Example: with 12 men on the campaign map, one call goes 0 to 1, sets progress to
				// 12 and, since 12 > 9, closes the log, moves to 2 and opens the conversation at
				// once; outside MapState it stays at 1 and retries on the next call.
				if (MobileParty.MainParty.MemberRoster.TotalManCount > 9 && GameStateManager.Current?.ActiveState is MapState)
				{
					ZaltavoStoryBeginLog.HasBeenCompleted();
					zaltavoQuestFirst.QuestState = 2;
					CharacterObject characterObject = 	TaleWorlds.CampaignSystem.Hero.MainHero.CharacterObject;
					CharacterObject caravanMaster = CharacterObject.Find("story_caravan_master");
					ConversationCharacterData conversationCharacterData = new ConversationCharacterData(characterObject);
					ConversationCharacterData conversationCharacterData2 = new ConversationCharacterData(caravanMaster);
					CampaignMapConversation.OpenConversation(conversationCharacterData, conversationCharacterData2);
				}
			}
			// State 3 is never set in this class, so callers must set it; moving to 4 first stops
			// a repeated call from spawning the parties again.
			if (zaltavoQuestFirst.QuestState == 3)
			{
				zaltavoQuestFirst.QuestState = 4;
				ZaltavoStoryBanditLog = AddDiscreteLog(FirstTaskText3, new TextObject("{=strQuestFirst002}Attack the bandits"), 0, 3);
				// All three parties gather around the nearest active, visible village to the
				// player's starting position, the same village FirstTaskText3 names.
				Settlement settlement = SettlementHelper.FindNearestSettlementToPoint(QuestMainBehaviour.playerBeginPosition, (Settlement x) => x != null && x.IsActive && x.IsVisible && x.IsVillage);
				CharacterObject banditTroop = CharacterObject.Find("story_looter");
				Clan slaverClan = Enumerable.Where(Clan.All, (Clan x) => x.StringId == "slave_clan_mnr_01").GetRandomElementInefficiently();
				// A random kingdom's culture supplies only the template needed to initialize the
				// parties; the Clear calls below discard its troops, leaving five story looters in
				// each party.
				PartyTemplateObject defaultPartyTemplate = (from x in Kingdom.All
															select x).ToList().GetRandomElement().Culture.DefaultPartyTemplate;
				MobileParty mobileParty = ZaltavoPartyComponent.CreateZaltavoParty("ZaltavoBanditParty_", slaverClan);
				MobileParty mobileParty2 = ZaltavoPartyComponent.CreateZaltavoParty("ZaltavoBanditParty_", slaverClan);
				MobileParty mobileParty3 = ZaltavoPartyComponent.CreateZaltavoParty("ZaltavoBanditParty_", slaverClan);
				TextObject name = new TextObject("{=strQuestFirst003}Slavers Bandit");
				mobileParty.InitializeMobilePartyAroundPosition(defaultPartyTemplate, settlement.GetPosition2D, 5f, 5f);
				mobileParty.Party.MemberRoster.Clear();
				mobileParty.Party.AddMember(banditTroop, 5);
				mobileParty.SetCustomName(name);
				// Freezing AI decisions and holding position keeps each party waiting near the
				// village for the player.
				mobileParty.Ai.SetDoNotMakeNewDecisions(true);
				mobileParty.SetMoveModeHold();
				mobileParty.SetPartyUsedByQuest(true);
				mobileParty2.InitializeMobilePartyAroundPosition(defaultPartyTemplate, settlement.GetPosition2D, 5f, 5f);
				mobileParty2.Party.MemberRoster.Clear();
				mobileParty2.Party.AddMember(banditTroop, 5);
				mobileParty2.SetCustomName(name);
				mobileParty2.Ai.SetDoNotMakeNewDecisions(true);
				mobileParty2.SetMoveModeHold();
				mobileParty2.SetPartyUsedByQuest(true);
				mobileParty3.InitializeMobilePartyAroundPosition(defaultPartyTemplate, settlement.GetPosition2D, 5f, 5f);
				mobileParty3.Party.MemberRoster.Clear();
				mobileParty3.Party.AddMember(banditTroop, 5);
				mobileParty3.SetCustomName(name);
				mobileParty3.Ai.SetDoNotMakeNewDecisions(true);
				mobileParty3.SetMoveModeHold();
				mobileParty3.SetPartyUsedByQuest(true);
			}
			// Each call in state 5 adds one defeated party, so callers call once per win. The
			// state stays 5 until the third call brings progress to 3, which closes the log, moves
			// to 6 and spawns the leader.
			if (zaltavoQuestFirst.QuestState == 5)
			{
				ZaltavoStoryBanditLog.UpdateCurrentProgress(ZaltavoStoryBanditLog.CurrentProgress + 1);
				if (ZaltavoStoryBanditLog.CurrentProgress == 3)
				{
					ZaltavoStoryBanditLog.HasBeenCompleted();
					zaltavoQuestFirst.QuestState = 6;
					AddLog(FirstTaskText4);
					Settlement settlement2 = SettlementHelper.FindNearestSettlementToPoint(QuestMainBehaviour.playerBeginPosition, (Settlement x) => x != null && x.IsActive && x.IsVisible && x.IsVillage);
					CharacterObject leaderTroop = CharacterObject.Find("story_desert_bandits_bandit");
					Clan slaverClan2 = Enumerable.Where(Clan.All, (Clan x) => x.StringId == "slave_clan_mnr_01").GetRandomElementInefficiently();
					PartyTemplateObject defaultPartyTemplate2 = (from x in Kingdom.All
																 select x).ToList().GetRandomElement().Culture.DefaultPartyTemplate;
					MobileParty mobileParty4 = ZaltavoPartyComponent.CreateZaltavoParty("ZaltavoBanditLeaderParty_", slaverClan2);
					// The leader spawns exactly at the village position instead of being scattered
					// within a radius like the first three parties.
					mobileParty4.InitializeMobilePartyAtPosition(defaultPartyTemplate2, settlement2.GetPosition2D);
					mobileParty4.Party.MemberRoster.Clear();
					mobileParty4.Party.AddMember(leaderTroop, 5);
					mobileParty4.SetCustomName(new TextObject("{=strQuestFirst004}Slavers Bandit Leader"));
					mobileParty4.Ai.SetDoNotMakeNewDecisions(true);
					mobileParty4.SetMoveModeHold();
				}
			}
			// Like 3 and 5, state 7 comes from callers; moving to 8 first keeps a repeated call
			// from reopening the conversation.
			if (zaltavoQuestFirst.QuestState == 7)
			{
				zaltavoQuestFirst.QuestState = 8;
				CharacterObject characterObject2 = 	TaleWorlds.CampaignSystem.Hero.MainHero.CharacterObject;
				CharacterObject caravanMaster2 = CharacterObject.Find("story_caravan_master");
				ConversationCharacterData conversationCharacterData3 = new ConversationCharacterData(characterObject2);
				ConversationCharacterData conversationCharacterData4 = new ConversationCharacterData(caravanMaster2);
				CampaignMapConversation.OpenConversation(conversationCharacterData3, conversationCharacterData4);
			}
		}

		private TextObject FirstTaskText2
		{
			get
			{
				TextObject textObject = new TextObject("{=strQuestFirst005}Caravan master Vilken wants you to attack the bandit party from last night and get back all his goods including an important letter. You should gather 10 troops first.");
				return textObject;
			}
		}

		/// <summary>
		/// Inserts the nearest active, visible village to the start position as an encyclopedia
		/// link, matching where the bandit parties are spawned.
		/// </summary>
		private TextObject FirstTaskText3
		{
			get
			{
				Settlement settlement = SettlementHelper.FindNearestSettlementToPoint(QuestMainBehaviour.playerBeginPosition, (Settlement x) => x != null && x.IsActive && x.IsVisible && x.IsVillage);
				TextObject textObject = new TextObject("{=strQuestFirst006}Vilken find out the bandit party from the night is hidding around {SETTLEMENT}, you should go there carefully and ambush them one by one.");
				textObject.SetTextVariable("SETTLEMENT", settlement.EncyclopediaLinkWithName);
				return textObject;
			}
		}

		private TextObject FirstTaskText4
		{
			get
			{
				Settlement settlement = SettlementHelper.FindNearestSettlementToPoint(QuestMainBehaviour.playerBeginPosition, (Settlement x) => x != null && x.IsActive && x.IsVisible && x.IsVillage);
				TextObject textObject = new TextObject("{=strQuestFirst007}You defeat all the surrounding bandits, it is time to attack their leader and get back Vilken's goods and letter.");
				return textObject;
			}
		}

		/// <summary>
		/// Final entry, logged by ZaltavoCompleteQuest; it names the same village as
		/// FirstTaskText3.
		/// </summary>
		private TextObject FirstTaskText5
		{
			get
			{
				Settlement settlement = SettlementHelper.FindNearestSettlementToPoint(QuestMainBehaviour.playerBeginPosition, (Settlement x) => x != null && x.IsActive && x.IsVisible && x.IsVillage);
				TextObject textObject = new TextObject("{=strQuestFirst008}Quest Completed! You have successfully defeat all the bandits around {SETTLEMENT}, you helped Vilken to get back his goods and the letter.");
				textObject.SetTextVariable("SETTLEMENT", settlement.EncyclopediaLinkWithName);
				return textObject;
			}
		}

		/// <summary>
		/// Ends the quest as cancelled, with a common localized message as the detail.
		/// </summary>
		public void ZaltavoCancelQuest()
		{
			TextObject detail = new TextObject("{=strCancelQuestCommon}You cancelled the Quest");
			CompleteQuestWithCancel(detail);
		}

		public void ZaltavoCompleteQuest()
		{
			TextObject detail = new TextObject("{=strCompleteQuestCommon}You Completed the Quest");
			// The closing entry is added before CompleteQuestWithSuccess, so the journal already
			// holds it when the quest completes.
			AddLog(FirstTaskText5, false);
			CompleteQuestWithSuccess();
		}
	}
}
