/*
 * Defines a story quest with a hidden timer that writes one fixed goal line to its log when it is
 * created. It also keeps a saved integer state that no code in this class reads or changes.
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



namespace QuestSystem.QuestManager
{
    public class QuestRaisingLord : QuestBase
    {
        /// <summary>
        /// The title and the goal line are plain literals with no {=id} prefix, so the localization
        /// system has no key to look them up by.
        /// </summary>
        public override TextObject Title => new TextObject("崛起的领主");
        [SaveableProperty(1)]
        public int QuestState { get; set; }
        public QuestRaisingLord(string questId, Hero questGiver, CampaignTime duration, int rewardGold) : base(questId, questGiver, duration, rewardGold)
        {
            // Logged from the constructor; the empty load hook below adds nothing, so loading a
            // save does not write this entry again.
            this.AddLog(this.FirstTaskText1);
            
        }
        public static QuestRaisingLord questRaisingLord;

        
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
        
        #region Quest tasks

        private TextObject FirstTaskText1
        {
            get
            {
                TextObject firstTaskText = new TextObject("发展壮大自己的势力吧！");
                return firstTaskText;
            }
        }
        
        #endregion
    }
}
