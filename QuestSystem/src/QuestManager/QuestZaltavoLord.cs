/*
 * Runs a short story quest whose journal text names a village. The constructor logs a line linking
 * the nearest village. Outside code sets QuestState and QuestVillage and calls
 * OnQuestZaltavoLordUpdated; reaching state 3 logs a rescue line and completes the quest in the
 * same call. Each text line that embeds a village is spliced from two localized halves and the
 * village's encyclopedia link. The update reads both the state and the village through the static
 * questZaltavoLord handle, which must point at the live instance first.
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
    public class QuestZaltavoLord : QuestBase
    {
        #region Base class members
        public override TextObject Title=>new TextObject("{=strQuestName007}Mysterious Envoy");
        [SaveableProperty(1)]
        public int QuestState { get; set; }
        /// <summary>
        /// Saved under key 2. It is not set here, yet QuestZaltavoLordText2 dereferences it, so it
        /// must hold a settlement before state 1 is processed.
        /// </summary>
        [SaveableProperty(2)]
        public Settlement QuestVillage { get; set; }

        public QuestZaltavoLord(string questId, Hero questGiver, CampaignTime duration, int rewardGold) : base(questId, questGiver, duration, rewardGold)
        {
            this.AddLog(this.QuestZaltavoLordText1);
            
        }
        
        public static QuestZaltavoLord questZaltavoLord;

        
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

        private TextObject QuestZaltavoLordText1
        {
            get
            {
                // Chosen from SettlementHelper when the text is built, not from QuestVillage, so
                // the opening line and the later line may name different villages.
                Settlement village = SettlementHelper.FindNearestVillage();


                TextObject line1 = new TextObject("{=strQuestDescription043}Derian the wander joined your team, and Derian said he could go ");
                TextObject line2 = new TextObject("{=strQuestDescription044} to ask the knights of zaltavo for help! Derian said there should be a messenger in the village.");
                // ToString resolves each half to its localized string now. The joined result
                // becomes a new TextObject with no {=id}, so it keeps the language that was in use
                // when it was built.
                TextObject builtText = new TextObject(line1.ToString() + village.EncyclopediaLinkWithName + line2.ToString());
                return builtText;
            }
        }
        


        /// <summary>
        /// State 1 logs the messenger line. State 3 logs the rescue line and then calls
        /// ZaltavoCompleteQuest, which logs the closing line and marks success, so that one call
        /// adds two entries and ends the quest. State 2 and any other value do nothing.
        /// </summary>
        public void OnQuestZaltavoLordUpdated()
        {
            if (questZaltavoLord.QuestState == 1)
            {
                this.AddLog(this.QuestZaltavoLordText2);
            }
            else if (questZaltavoLord.QuestState == 3)
            {
                this.AddLog(this.QuestZaltavoLordText3);
                this.ZaltavoCompleteQuest();
            }
        }
        
        private TextObject QuestZaltavoLordText2
        {
            get
            {
                TextObject line1 = new TextObject("{=strQuestDescription045}Derian leads you to Walter, the messenger of knights of zaltavo, who tells you that you need ");
                TextObject line2 = new TextObject("{=strQuestDescription046} set an ambush nearby and attack the slavers to rescue their captives.");
                // Reads the village through the static handle; if QuestVillage is null, this
                // throws NullReferenceException.
                TextObject builtText = new TextObject(line1.ToString() + questZaltavoLord.QuestVillage.EncyclopediaLinkWithName + line2.ToString());

                return builtText;
            }
        }
        private TextObject QuestZaltavoLordText3
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription047}You helped the Knights of zaltavo and saved Lorin of the Cagie from the slavers. But he refuses to accept the protection of the knights. Instead, He hopes you can take him and his people to your settlement.");
                return firstTaskText;
            }
        }
        private TextObject QuestZaltavoLordText4
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription048}Mission complete! You rescued Lorin of the Cagie from the slavers. He refused the protection of Zaltavo knights. He decided to lead his people to your settlement.");
                return firstTaskText;
            }
        }


        public void ZaltavoCancelQuest()
        {
            var _completionTextLog = new TextObject("{=strCancelQuestCommon}You cancelled the Quest");
            CompleteQuestWithCancel(_completionTextLog);
        }
        
        public void ZaltavoCompleteQuest()
        {
            var _completionTextLog = new TextObject("{=strCompleteQuestCommon}You Completed the Quest");

            this.AddLog(this.QuestZaltavoLordText4);
            CompleteQuestWithSuccess();

        }
        #endregion
    }
}
