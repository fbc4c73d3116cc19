/*
 * Defines a story quest with a hidden timer. Its progress lives in a saved integer state and a
 * saved map of integer keys to flags, and outside code sets both. It writes nothing to the quest
 * log, either on creation or later. It offers two ways to end: cancel with a fixed localized log
 * line, or succeed. The static field is a global handle through which other code reaches the
 * running instance.
 */
using System.Collections.Generic;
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


namespace QuestSystem.QuestManager
{
    public class QuestPlayerHouse : QuestBase
    {
        #region Base class members
        public override TextObject Title=>new TextObject("{=strQuestName000}The Beginning of The Chaos");
        /// <summary>
        /// The argument to SaveableProperty identifies each property in saved games, so the keys 1
        /// and 2 must stay fixed and distinct within this class.
        /// </summary>
        [SaveableProperty(1)]
        public int QuestState { get; set; }
        /// <summary>
        /// This class never assigns the dictionary, so whoever uses it must create it first or it
        /// stays null.
        /// </summary>
        [SaveableProperty(2)]
        public Dictionary<int, bool> QuestItems { get; set; }
        public QuestPlayerHouse(string questId, Hero questGiver, CampaignTime duration, int rewardGold) : base(questId, questGiver, duration, rewardGold)
        {
            
        }
        
        public static QuestPlayerHouse questPlayerHouse;

        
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
        /// Empty, so nothing is rebuilt after loading; the state and the map come back only through
        /// the saved properties.
        /// </summary>
        protected override void InitializeQuestOnGameLoad()
        {

        }
        protected override void SetDialogs()
        {

        }

        public void ZaltavoCancelQuest()
        {
            var _completionTextLog = new TextObject("{=strCancelQuestCommon}You cancelled the Quest");
            CompleteQuestWithCancel(_completionTextLog);
        }
        
        public void ZaltavoCompleteQuest()
        {
            var _completionTextLog = new TextObject("{=strCompleteQuestCommon}You Completed the Quest");
            CompleteQuestWithSuccess();
            
        }
        
        #endregion
    }
}
