/*
 * Keeps a lore journal in which each advance of the saved QuestState unlocks one or more history
 * entries. The constructor logs an introduction. Outside code raises the state and calls
 * OnZaltavoQuestUpdated, which appends the entries for the new state. States 3 and 4 each append
 * three entries at once. Completion and cancellation add no entries of their own. The update reads
 * the state through the static questZaltavoHistoryKajer handle, so that handle must be assigned to
 * the live instance before any update call.
 */
using TaleWorlds.Core;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.SaveSystem;
using Helpers;
using static QuestSystem.QuestManager.QuestRaisingLord;
using TaleWorlds.MountAndBlade;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.Engine;


namespace QuestSystem.QuestManager
{
    public class QuestZaltavoHistoryKajer : QuestBase
    {
        #region Base class members
        public override TextObject Title=>new TextObject("{=strQuestName010}History of Zaltavo - The Story of Cagie");
        /// <summary>
        /// Saved under key 1; only outside code changes it.
        /// </summary>
        [SaveableProperty(1)]
        public int QuestState { get; set; }
        public QuestZaltavoHistoryKajer(string questId, Hero questGiver, CampaignTime duration, int rewardGold) : base(questId, questGiver, duration, rewardGold)
        {
            // The constructor logs the introduction once, at creation; the empty load hook does
            // not repeat it.
            this.AddLog(this.FirstTaskText1);
            
        }
        
        /// <summary>
        /// OnZaltavoQuestUpdated reads the state from this handle instead of from this; a null
        /// handle makes that call throw NullReferenceException.
        /// </summary>
        public static QuestZaltavoHistoryKajer questZaltavoHistoryKajer;

        
        public override bool IsRemainingTimeHidden
        {
            get
            {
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

        protected override void InitializeQuestOnGameLoad()
        {

        }
        protected override void SetDialogs()
        {

        }
        
        #endregion
        #region Quest tasks

        private TextObject FirstTaskText1
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription1101}This quest is a historical record of Zaltavo. This quest will document the history of Cagie in the land of Zaltavo.");
                return firstTaskText;
            }
        }
        
        
        /// <summary>
        /// Mapping: 1 appends text 2, 2 appends text 3, 3 appends texts 4, 5 and 6, and 4 appends
        /// texts 7, 8 and 9; other values append nothing. Within a branch, the order of the AddLog
        /// calls is the order the entries appear, so the numbered chapters stay in sequence. Only
        /// the current state's branch runs, so each state needs its own call. Jumping straight from
        /// 2 to 4 would skip chapters three to five.
        /// </summary>
        public void OnZaltavoQuestUpdated()
        {
            if (questZaltavoHistoryKajer.QuestState == 1)
            {
                this.AddLog(this.FirstTaskText2);
            }
            if (questZaltavoHistoryKajer.QuestState == 2)
            {
                this.AddLog(this.FirstTaskText3);
            }
            if (questZaltavoHistoryKajer.QuestState == 3)
            {
                this.AddLog(this.FirstTaskText4);
                this.AddLog(this.FirstTaskText5);
                this.AddLog(this.FirstTaskText6);
            }
            if (questZaltavoHistoryKajer.QuestState == 4)
            {
                this.AddLog(this.FirstTaskText7);
                this.AddLog(this.FirstTaskText8);
                this.AddLog(this.FirstTaskText9);
            }
            
        }
        /// <summary>
        /// Each entry property builds a new TextObject per read; its {=id} prefix selects the
        /// localized text, with the English as fallback.
        /// </summary>
        private TextObject FirstTaskText2
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription1102}The History of Cagie one: Lorin tells you that Xiang Chuba is also a member of the Cagie nationality, which has endless gratitude and resentment with the slaver group.");
                return firstTaskText;
            }
        }
        private TextObject FirstTaskText3
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription1103}The History of Cagie two: Derian explains to you that the Zaltavo Knight church has a bad relationship with the Cagie people, and Sikans seem to have a very long relationship with the Cagie people.");
                return firstTaskText;
            }
        }
        
        private TextObject FirstTaskText4
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription1104}The History of Cagie three: Monnai said that according to the historical records of Zaltavo, the Cagies and Sikans had a good relationship a long time ago because the leaders of both sides became friends. There were also a few forces on the mainland that maintained friendship with Sikans.");
                return firstTaskText;
            }
        }
        private TextObject FirstTaskText5
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription1105}The History of Cagie four: Monnai told you that according to information circulating on the mainland more than 100 years ago, the king of the Cagie nationality married a slave woman, which caused the invasion of the slaver group and eventually destroyed the kingdom. The current Cagie nationality should have escaped and survived in those years.");
                return firstTaskText;
            }
        }
        private TextObject FirstTaskText6
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription1106}The History of Cagie five: Monnai told you that it is said that a few years ago, the remaining stronghold of the Cagie people was attacked by the slaver group again. If it weren't for your help, the Cagie clan would no longer exist.");
                return firstTaskText;
            }
        }
        /// <summary>
        /// The years in these texts are story prose; no code here computes or checks them.
        /// </summary>
        private TextObject FirstTaskText7
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription1107}The History of Cagie six: Lorin tells you about the history of the Cagie nationality. 126 years ago, that is, the 1177 calendar of Zaltavo, the slave group invaded the kingdom of the Cagie nationality and the current Cagie nationality is the only surviving offspring of that year.");
                return firstTaskText;
            }
        }
        private TextObject FirstTaskText8
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription1108}The History of Cagie seven: Lorin said that 126 years ago, the queen of the Cagie nationality was not a slave, but an outstanding queen who led the Cagie nationality to prosperity. This was just an excuse for the slaver group to plunder them.");
                return firstTaskText;
            }
        }
        private TextObject FirstTaskText9
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription1109}The History of Cagie eight: Lorin tells you that a few years ago, the slaver group attacked their stronghold again, and he is the current leader of the Cagie clan: Cagie Holland Isabel Lorin.");
                return firstTaskText;
            }
        }


        /// <summary>
        /// Cancels the quest with the shared localized cancel line as the log text.
        /// </summary>
        public void ZaltavoCancelQuest()
        {
            var _completionTextLog = new TextObject("{=strCancelQuestCommon}You cancelled the Quest");
            CompleteQuestWithCancel(_completionTextLog);
        }
        
        /// <summary>
        /// Marks success without appending any history entry, so the log ends with whatever the
        /// last update call added.
        /// </summary>
        public void ZaltavoCompleteQuest()
        {
            var _completionTextLog = new TextObject("{=strCompleteQuestCommon}You Completed the Quest");
            CompleteQuestWithSuccess();
        }
        
        #endregion
    }
}
