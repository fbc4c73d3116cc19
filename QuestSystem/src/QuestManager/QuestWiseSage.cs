/*
 * Tracks a story chain as journal entries. The constructor logs the opening text. Outside code
 * sets the saved QuestState to a value from 1 to 7 and calls OnQuestZaltavoLordUpdated, which
 * appends the entry for that step. ZaltavoCompleteQuest logs a ninth, closing text before marking
 * success. Progress lives only in the integer state and in the log; no dialogs, handlers or timers
 * are set up here. The update method reads the state through the static questWiseSage handle, so
 * that handle has to be assigned to the running instance first.
 */
using System.Linq;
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
using TaleWorlds.CampaignSystem.CharacterDevelopment;


namespace QuestSystem.QuestManager
{
    public class QuestWiseSage : QuestBase
    {
        #region Base class members
        public override TextObject Title=>new TextObject("{=strQuestName008}Lorin of the Cagie");
        /// <summary>
        /// Saved under key 1 in this class; only outside code writes it, and the update method
        /// reads it.
        /// </summary>
        [SaveableProperty(1)]
        public int QuestState { get; set; }

        public QuestWiseSage(string questId, Hero questGiver, CampaignTime duration, int rewardGold) : base(questId, questGiver, duration, rewardGold)
        {
            // Logged from the constructor, so the opening entry appears once, when the quest is
            // created; the empty load hook below does not add it again.
            this.AddLog(this.FirstTaskText1);
            
        }
        
        /// <summary>
        /// The only route by which OnQuestZaltavoLordUpdated sees the state; if it is null, that
        /// call throws NullReferenceException.
        /// </summary>
        public static QuestWiseSage questWiseSage;

        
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

        /// <summary>
        /// Empty, so nothing is rebuilt on load; the step and the log come back from the save.
        /// </summary>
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
                TextObject firstTaskText = new TextObject("{=strQuestDescription050}You saved Lorin and his people from the slavers. He wants to go to your settlement with his people. If you want to talk to him, Take him and his people to your settlement first.");
                return firstTaskText;
            }
        }
        
        /// <summary>
        /// Mapping: state n from 1 to 7 appends FirstTaskText(n+1), so state 4, for example,
        /// appends FirstTaskText5. State 0 or any value above 7 appends nothing. FirstTaskText9 is
        /// never reached from here. Each check is a separate if, but a state matches only one
        /// branch, so at most one entry is added per call.
        /// </summary>
        public void OnQuestZaltavoLordUpdated()
        {
            if (questWiseSage.QuestState == 1)
            {
                this.AddLog(this.FirstTaskText2);
            }
            if (questWiseSage.QuestState == 2)
            {
                this.AddLog(this.FirstTaskText3);
            }
            if (questWiseSage.QuestState == 3)
            {
                this.AddLog(this.FirstTaskText4);
            }
            if (questWiseSage.QuestState == 4)
            {
                this.AddLog(this.FirstTaskText5);
            }
            if (questWiseSage.QuestState == 5)
            {
                this.AddLog(this.FirstTaskText6);
            }
            if (questWiseSage.QuestState == 6)
            {
                this.AddLog(this.FirstTaskText7);
            }
            if (questWiseSage.QuestState == 7)
            {
                this.AddLog(this.FirstTaskText8);
            }
            
        }
        
        /// <summary>
        /// Each step text is rebuilt as a new TextObject on every read; the {=id} prefix picks the
        /// localized string, with the English as fallback.
        /// </summary>
        private TextObject FirstTaskText2
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription051}Lorin of the Cagie tells you that he doesn't trust the knights of zaltavo because they didn't fulfill their oath to protect the continent and its people. The Elder of the sikan is waiting for you to discuss future plans in the village hall.");
                return firstTaskText;
            }
        }
        private TextObject FirstTaskText3
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription052}Lorin of the Cagie and elder Monnai have sworn allegiance to you, but this is just the beginning. Lorin of the Cagie said that you shoould to find someone to assist you in protecting the village, and then you can seek help from more factions. First, listen to his plan to subdue Xiang the rogue.");
                return firstTaskText;
            }
        }
        private TextObject FirstTaskText4
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription060}By Lorin's plan, Rogue Xiang Chuba joins you to fight against the Slavers. Go back to your village, and ask Xiang Chuba how to protect the village.");
                return firstTaskText;
            }
        }
        private TextObject FirstTaskText5
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription058}Xiang Chuba joined your village, and taken the task of defending the village. He said something about the second time and so on, and said Lorin waits for you in the lords hall. Talk to Lorin about the plan to fight against the Slavers.");
                return firstTaskText;
            }
        }
        private TextObject FirstTaskText6
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription061}Lorin and you discuss the plan about Slavers, Derian by your side wants to say something. Talk to Derian ask if Zaltavo Knight may help you to defeat the Slavers.");
                return firstTaskText;
            }
        }
        private TextObject FirstTaskText7
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription062}Derian explains, but you refuse hand the protection for Lorin and Cagie to Zaltavo Knight. They don't want to offer any help to you. Derian says that if you want to know what happened between Cagie and Slavers, you should talk to Monnai. Sikans have a long history with Cagie.");
                return firstTaskText;
            }
        }
        private TextObject FirstTaskText8
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription063}Chief Monnai told you the history of Cagie. It seems Cagie has some secrets. Now you should talk to Lorin first to discuss how to defeat the Slavers.");
                return firstTaskText;
            }
        }
        /// <summary>
        /// Used only by ZaltavoCompleteQuest, not by the state mapping.
        /// </summary>
        private TextObject FirstTaskText9
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription064}Quest completed! You know the history of Cagie. Lorin gives you a map which have the locations of kingdoms you should to visit. You need to seek other factions that are willing to fight against the Slavers.");
                return firstTaskText;
            }
        }


        /// <summary>
        /// Ends the quest as cancelled, passing the fixed localized cancel line to the base class
        /// as the log text.
        /// </summary>
        public void ZaltavoCancelQuest()
        {
            var _completionTextLog = new TextObject("{=strCancelQuestCommon}You cancelled the Quest");
            CompleteQuestWithCancel(_completionTextLog);
        }
        
        /// <summary>
        /// Appends the closing entry before calling CompleteQuestWithSuccess, so it lands in the
        /// log ahead of the completion.
        /// </summary>
        public void ZaltavoCompleteQuest()
        {
            var _completionTextLog = new TextObject("{=strCompleteQuestCommon}You Completed the Quest");
            this.AddLog(this.FirstTaskText9);
            CompleteQuestWithSuccess();
        }
        #endregion
    }
}
