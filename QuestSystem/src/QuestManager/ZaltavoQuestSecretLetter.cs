/*
 * Tracks a short story quest around a letter from the merchant Vilken, recording each step as a
 * journal entry. The constructor logs the first entry, naming the town nearest
 * QuestMainBehaviour.playerBeginPosition. OnQuestSecretLetterUpdated then adds one of two later
 * entries depending on QuestState, and ZaltavoCompleteQuest or ZaltavoCancelQuest closes the
 * quest. The running quest is reached through the static zaltavoQuestSecretLetter field, and the
 * update method also reads the state from it.
 */
using System.Linq;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.ComponentInterfaces;
using TaleWorlds.CampaignSystem.GameState;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.CampaignSystem.Extensions;
using TaleWorlds.MountAndBlade;
using SettlementSelfBuild.Utils;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.Engine;
using TaleWorlds.ObjectSystem;
using TaleWorlds.SaveSystem;
using Helpers;
using QuestSystem.Behaviour;
using static QuestSystem.QuestManager.ZaltavoQuestSaveSlaves;

namespace QuestSystem.QuestManager
{
    /// <summary>
    /// Receive Vilken's letter
    /// </summary>
    public class ZaltavoQuestSecretLetter : QuestBase
    {
        /// <summary>
        /// Shared handle to the running quest. Nothing here assigns it, so it must be set before
        /// OnQuestSecretLetterUpdated is called.
        /// </summary>
        public static ZaltavoQuestSecretLetter zaltavoQuestSecretLetter;
        public override TextObject Title
        {
            get
            {
                return new TextObject("{=strQuestName003}Vilken's Letter");
            }
        }

        /// <summary>
        /// Ids 1 and 2 key these properties in save data, so both survive save and load. The ids
        /// must stay unique within the class.
        /// </summary>
        [SaveableProperty(1)]
        public int QuestState
        {
            get;
            set;
        }
        [SaveableProperty(2)]
        public Settlement QuestSettlement
        {
            get;
            set;
        }
        public override bool IsRemainingTimeHidden
        {
            get
            {
                // No remaining time is shown for this quest.
                return true;
            }
        }

        public override bool IsSpecialQuest
        {
            get
            {
                return true;
            }
        }
        //for loading existing saves of this quest. This quest is new added, I don't need to do anthing here. Leave it empty. But still necessary.
        protected override void InitializeQuestOnGameLoad()
        {
        }
        protected override void SetDialogs()
        {
        }
        // When you are creating a quest, all necessary steps are in this constructor.
        public ZaltavoQuestSecretLetter(string questId, Hero questGiver, CampaignTime duration, int rewardGold, Settlement targetSettlement) : base(questId, questGiver, duration, rewardGold)
        {
            // Add log entry
            this.AddLog(SaveSlavesSecretLetter1);
        }


        //This is where we can set the var quest text/description
        private TextObject SaveSlavesSecretLetter1
        {
            get
            {
                // Keeps only active, visible towns and takes the nearest one to the player's start
                // position.
                Settlement findTown = Helpers.SettlementHelper.FindNearestSettlementToPoint(QuestMainBehaviour.playerBeginPosition,
                            x => x != null && x.IsActive && x.IsVisible && x.IsTown);
                TextObject textObject = new TextObject("{=strQuestDescription059}You recovered Vilken's cargo! He sells them in {SETTLEMENT}. He told you he will stay a while in the tavern. Perhaps you should go there.");
                // The town's link fills the {SETTLEMENT} placeholder instead of being
                // concatenated, so a translated sentence can put the link wherever its grammar
                // needs.
                textObject.SetTextVariable("SETTLEMENT", findTown.EncyclopediaLinkWithName);
                return textObject;
            }
        }
        public void OnQuestSecretLetterUpdated()
        {
            // State 0 adds nothing here, since the constructor already logged its entry. States 1
            // and 2 each add one entry, and repeating a call with the same state logs that entry
            // again.
            if (zaltavoQuestSecretLetter.QuestState == 1)
            {
                this.AddLog(SaveSlavesSecretLetter2);
            }
            if (zaltavoQuestSecretLetter.QuestState == 2)
            {
                this.AddLog(SaveSlavesSecretLetter3);
            }
        }
        private TextObject SaveSlavesSecretLetter2
        {
            get
            {
                Settlement findTown = Helpers.SettlementHelper.FindNearestSettlementToPoint(QuestMainBehaviour.playerBeginPosition,
                            x => x != null && x.IsActive && x.IsVisible && x.IsTown);
                TextObject textObject = new TextObject("{=strQuestDescription006}You accidently strike a warband belonging to a powerful faction called 'The Slavers', who will hunt down anyone who dares to fight them. Vilken, the Merchant Master give you a letter with the writing, 'Knights of Zaltavo' before leave. In the letter, the Knights of Zaltavo say they want to contact whomever recieves this letter. But you don't know where and how to find these 'Knights of Zaltavo'. Continue your journey and you may find a lead.");
                return textObject;
            }
        }
        private TextObject SaveSlavesSecretLetter3
        {
            get
            {
                // This entry is plain text with no settlement lookup.
                TextObject textObject = new TextObject("{=strQuestDescription049}You find the messenger of the Knights of Zaltavo. He says that the person who has the letter will be treated as a friend of Zaltavo Knights. He will help you resist the slavers. He advises you to take good care of the letter as it allows you to receive assistance anywhere on the continent from the Knights of Zaltavo.");
                return textObject;
            }
        }

        public void ZaltavoCancelQuest()
        {
            TextObject CancelMessage = new TextObject("{=strCancelQuestCommon}You cancelled the Quest");
            // Ends the quest as cancelled, with the shared cancel message.
            base.CompleteQuestWithCancel(CancelMessage);
        }
        public void ZaltavoCompleteQuest()
        {
            TextObject CompleMessage = new TextObject("{=strCompleteQuestCommon}You Completed the Quest");
            // The generic completion message is added to the journal before success is recorded,
            // so it shows in the finished quest's log.
            this.AddLog(CompleMessage);
            this.CompleteQuestWithSuccess();
        }
    }
}
