/*
 * Tracks the settlement-building story quest by adding journal entries as the story moves on.
 * QuestState is never changed in this class: callers set it and then call
 * OnPlayerSettlementQuestUpdated, which appends the entry for that state. Only states 0, 1, 2, 3,
 * 8, 9, 11 and 13 add anything, and state 3 also spawns items through SelfSettlementMission. The
 * later entries name the town nearest the player's own settlement, which is held in
 * PlayerSettlment and read through the shared static instance. The quest ends through
 * ZaltavoCompleteQuest, which logs a closing entry, or through ZaltavoCancelQuest.
 */
using QuestSystem.QuestMissionLogic;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.Localization;
using TaleWorlds.SaveSystem;

namespace QuestSystem.QuestManager
{
	public class ZaltavoQuestPlayerSettlement : QuestBase
	{
		/// <summary>
		/// Shared instance used both by the update method, which reads QuestState from it, and by
		/// the later text properties, which read PlayerSettlment from it; it must refer to the
		/// active quest.
		/// </summary>
		public static ZaltavoQuestPlayerSettlement zaltavoQuestPlayerSettlement;

		public override TextObject Title => new TextObject("{=strQuestName001}The Dawn of a Settlement");

		/// <summary>
		/// Set only by callers; each value picks which journal entry the update method appends.
		/// </summary>
		[SaveableProperty(1)]
		public int QuestState
		{
			get;
			set;
		}

		/// <summary>
		/// Needed from state 9 onward, because texts 6 to 8 read its Position2D; it must be set
		/// before those states are handled.
		/// </summary>
		[SaveableProperty(2)]
		public Settlement PlayerSettlment
		{
			get;
			set;
		}

		public override bool IsRemainingTimeHidden => true;

		public override bool IsSpecialQuest => true;

		private TextObject PlayerSettlementQuestText1
		{
			get
			{
				Settlement settlement = Helpers.SettlementHelper.FindNearestSettlementToPoint(Behaviour.QuestMainBehaviour.playerBeginPosition, (Settlement x) => x != null && x.IsActive && x.IsVisible && x.IsCastle);
				TextObject textObject = new TextObject("{=strQuestDescription007}Despite the battle being very dangerous, you still saved the Sikans from the slavers. The elder, Monnai, told you that if you want to resist the slavers, you must find a suitable place to establish your own settlement as soon as possible, or you won't even have a chance against them. (Press 'H' to issue the command to build your own settlement.)");
				return textObject;
			}
		}

		protected override void InitializeQuestOnGameLoad()
		{
		}

		protected override void SetDialogs()
		{
		}

		public ZaltavoQuestPlayerSettlement(string questId, global::TaleWorlds.CampaignSystem.Hero questGiver, CampaignTime duration, int rewardGold, Settlement targetSettlement)
			: base(questId, questGiver, duration, rewardGold)
		{
			// The opening entry is logged in the constructor, so every new instance starts with
			// it.
			base.AddLog(PlayerSettlementQuestText1, false);
		}

		/// <summary>
		/// Appends one entry per call for a recognised state; states 4 to 7, 10, 12 and values
		/// above 13 add nothing, and a second call in the same state appends the same entry again.
		/// </summary>
		public void OnPlayerSettlementQuestUpdated()
		{
			if (zaltavoQuestPlayerSettlement.QuestState == 0)
			{
				base.AddLog(PrePlayerSettlementQuestText, false);
			}
			if (zaltavoQuestPlayerSettlement.QuestState == 1)
			{
				base.AddLog(PlayerSettlementQuestText2, false);
			}
			if (zaltavoQuestPlayerSettlement.QuestState == 2)
			{
				base.AddLog(PlayerSettlementQuestText3, false);
			}
			if (zaltavoQuestPlayerSettlement.QuestState == 3)
			{
				// Only state 3 does more than log: it spawns the grain through
				// SelfSettlementMission first, then adds the entry that sends the player to pick
				// it up.
				SelfSettlementMission.AddSpawnItem1();
				base.AddLog(PlayerSettlementQuestText4, false);
			}
			if (zaltavoQuestPlayerSettlement.QuestState == 8)
			{
				base.AddLog(PlayerSettlementQuestText5, false);
			}
			if (zaltavoQuestPlayerSettlement.QuestState == 9)
			{
				base.AddLog(PlayerSettlementQuestText6, false);
			}
			if (zaltavoQuestPlayerSettlement.QuestState == 11)
			{
				base.AddLog(PlayerSettlementQuestText7, false);
			}
			if (zaltavoQuestPlayerSettlement.QuestState == 13)
			{
				base.AddLog(PlayerSettlementQuestText8, false);
			}
		}

		private TextObject PrePlayerSettlementQuestText
		{
			get
			{
				TextObject result = new TextObject("{=strQuestDescription008}The Sikans have started the construction of the settlement. It may take some time to finish the work. Sally said her people are collecting resources in the wilds near the village, and that you could help them.");
				return result;
			}
		}

		private TextObject PlayerSettlementQuestText2
		{
			get
			{
				TextObject result = new TextObject("{=strQuestDescription009}You have successfully established your own settlement. Elder Monnai is waiting for you in your village. Pay him a visit and discuss your plan against the slavers.");
				return result;
			}
		}

		private TextObject PlayerSettlementQuestText3
		{
			get
			{
				TextObject result = new TextObject("{=strQuestDescription010}You have established your own settlement. You shall fortify and make it a stronghold against the slavers. Ask Sally about what you should do.");
				return result;
			}
		}

		private TextObject PlayerSettlementQuestText4
		{
			get
			{
				TextObject result = new TextObject("{=strQuestDescription011}Sally said that her people prepared some grain in front of the grain pile between her and elder. Take this grain to aid in the construction of the settlement.");
				return result;
			}
		}

		private TextObject PlayerSettlementQuestText5
		{
			get
			{
				TextObject result = new TextObject("{=strQuestDescription012}You have collected all of the grain given to you by the Sikans. You must acquire 10 hardwood for Sally to help with building the settlement.");
				return result;
			}
		}

		private TextObject PlayerSettlementQuestText6
		{
			get
			{
				// Searches for the town nearest the player's settlement, not the nearest one to
				// the starting position used elsewhere.
				Settlement settlement = Helpers.SettlementHelper.FindNearestSettlementToPoint(zaltavoQuestPlayerSettlement.PlayerSettlment.Position2D, (Settlement x) => x != null && x.IsActive && x.IsVisible && x.IsTown);
				TextObject firstPart = new TextObject("{=strQuestDescription013}You gave Sally 10 hardwood. You were informed that a home was built for you in the village. You can go have a look when you have time. Sally wants you to go to the market of ");
				TextObject secondPart = new TextObject("{=strQuestDescription014} to buy some supplies they need.");
				// Each fragment is resolved to a string and the town name goes between them; if no
				// town is found, ?. yields null, which concatenates as empty, so the two fragments
				// join directly.
				TextObject result = new TextObject(firstPart.ToString() + settlement?.ToString() + secondPart.ToString());
				return result;
			}
		}

		private TextObject PlayerSettlementQuestText7
		{
			get
			{
				// The same nearest-town lookup and splicing as PlayerSettlementQuestText6, so both
				// entries name the same town while PlayerSettlment is unchanged.
				Settlement settlement = Helpers.SettlementHelper.FindNearestSettlementToPoint(zaltavoQuestPlayerSettlement.PlayerSettlment.Position2D, (Settlement x) => x != null && x.IsActive && x.IsVisible && x.IsTown);
				TextObject firstPart = new TextObject("{=strQuestDescription015}Sally wants you to go to the market of ");
				TextObject secondPart = new TextObject("{=strQuestDescription016} to buy some materials they need. You encountered a merchant hunted by the slavers on the road, he tells you that he will solve your supply problem if you help him get rid of the slavers that are chasing him.");
				TextObject result = new TextObject(firstPart.ToString() + settlement?.ToString() + secondPart.ToString());
				return result;
			}
		}

		private TextObject PlayerSettlementQuestText8
		{
			get
			{
				Settlement settlement = Helpers.SettlementHelper.FindNearestSettlementToPoint(zaltavoQuestPlayerSettlement.PlayerSettlment.Position2D, (Settlement x) => x != null && x.IsActive && x.IsVisible && x.IsTown);
				TextObject firstPart = new TextObject("{=strQuestDescription017}You saved a merchant who was chased by the slavers nearby ");
				TextObject secondPart = new TextObject("{=strQuestDescription018}. He decides to join your settlement and trade within it. Go back to the settlement to see his progress.");
				// The combined TextObject carries already resolved text, so the town name is fixed
				// at the time this entry is built.
				TextObject result = new TextObject(firstPart.ToString() + settlement?.ToString() + secondPart.ToString());
				return result;
			}
		}

		private TextObject PlayerSettlementQuestText9
		{
			get
			{
				// Closing entry, added only by ZaltavoCompleteQuest.
				TextObject result = new TextObject("{=strQuestDescription019}Mission complete! With the help of the Sikans, you have built your own settlement and owned your own home. Your settlement is now able to trade and be self-sufficient. Keep up the good work to fortify your settement. You will need to if you want to survive an attack from the slavers.");
				return result;
			}
		}

		/// <summary>
		/// Ends the quest as cancelled, with the common localized cancel message as the detail.
		/// </summary>
		public void ZaltavoCancelQuest()
		{
			TextObject detail = new TextObject("{=strCancelQuestCommon}You cancelled the Quest");
			CompleteQuestWithCancel(detail);
		}

		public void ZaltavoCompleteQuest()
		{
			TextObject detail = new TextObject("{=strCompleteQuestCommon}You Completed the Quest");
			// The closing entry is logged before CompleteQuestWithSuccess, so it is in the journal
			// when the quest completes.
			AddLog(PlayerSettlementQuestText9, false);
			CompleteQuestWithSuccess();
		}
	}
}
