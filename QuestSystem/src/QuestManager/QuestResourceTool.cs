/*
 * Walks the player through a resource-gathering tutorial by writing journal entries. The
 * constructor logs the opening line. Outside code then advances the saved QuestState and calls
 * OnQuestResourceToolUpdated, which appends the entry for the new state. ZaltavoCompleteQuest logs
 * a closing line before marking success. Each journal text is a property that builds a fresh
 * TextObject, whose {=id} prefix lets the localization system replace the English fallback. The
 * update reads the state through the static questResourceTool handle, so that handle must point at
 * this instance before any update is issued.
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
using TaleWorlds.MountAndBlade;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.Engine;
using TaleWorlds.CampaignSystem.Settlements.Locations;


namespace QuestSystem.QuestManager
{
    public class QuestResourceTool : QuestBase
    {
        #region Base class members
        public override TextObject Title=>new TextObject("{=strQuestName005}Resources and Tools");
        /// <summary>
        /// 1 and 2 are these properties' keys in saved games; keep them fixed and distinct within
        /// this class.
        /// </summary>
        [SaveableProperty(1)]
        public int QuestState { get; set; }
        /// <summary>
        /// Never assigned in this class; whoever uses it must create the dictionary first, or it
        /// stays null.
        /// </summary>
        [SaveableProperty(2)]
        public Dictionary<int, bool> QuestItems { get; set; }
        public QuestResourceTool(string questId, Hero questGiver, CampaignTime duration, int rewardGold) : base(questId, questGiver, duration, rewardGold)
        {
            this.AddLog(this.QuestStartText1);
        }
        
        /// <summary>
        /// OnQuestResourceToolUpdated reads the state from this handle, not from this. If the
        /// handle is null that method throws NullReferenceException. If it refers to a different
        /// instance, the entry follows that instance's state.
        /// </summary>
        public static QuestResourceTool questResourceTool;

        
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
        /// Empty, so no handlers or dialogs are rebuilt after loading; only the saved properties
        /// and the existing log carry over.
        /// </summary>
        protected override void InitializeQuestOnGameLoad()
        {

        }
        protected override void SetDialogs()
        {

        }
        
        #endregion
        #region Quest tasks

        private TextObject QuestStartText1
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription020}You decide to establish a settlement with the Sikans. The construction work is on its way. Sally told you that they are collecting resources in the wild near the settlement. It might be good to see what can hepl them.");
                return firstTaskText;
            }
        }
        
        
        /// <summary>
        /// Maps state to entry: 1 gives QuestStartText2, 2 gives QuestStartText3, 3 gives
        /// QuestStartText4 and 4 gives QuestStartText5. Any other value, such as 0 or 5, logs
        /// nothing. For example, after outside code sets the state to 2 and calls this, only the
        /// stone-gathering text is appended. The checks are separate ifs, but a state matches at
        /// most one branch, so at most one entry is added per call.
        /// </summary>
        public void OnQuestResourceToolUpdated()
        {
            if (questResourceTool.QuestState == 1)
            {
                this.AddLog(this.QuestStartText2);
            }
            if (questResourceTool.QuestState == 2)
            {
                this.AddLog(this.QuestStartText3);
            }
            if (questResourceTool.QuestState == 3)
            {
                this.AddLog(this.QuestStartText4);
            }
            if (questResourceTool.QuestState == 4)
            {
                this.AddLog(this.QuestStartText5);
            }
            
        }
        /// <summary>
        /// Each text property returns a new TextObject on every read. Nothing in this class checks
        /// the amounts or key hints written in these texts against anything.
        /// </summary>
        private TextObject QuestStartText2
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription021}A Sikan named Ardron told you that they are collecting resources here. You can help him collect 10 hardwoods to complete today's work. (use any melee weapon to cut resources in the site to obtain resources.)");
                return firstTaskText;
            }
        }
        private TextObject QuestStartText3
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription022}Ardron taught you how to craft tools. Use the Resources and Tools menu to craft them. If you use the correct tools, you will collect cooresponding resources much quicker. Ardron asked you to use the stone pick he gave you to collect 20 stones for him. The stones are on the other side of the river. (in the scene, you can open the Resources and Tools menu by pressing the 'Q' key, and in the campaign map, you can enter the Resources and Tools menu by pressing the 'U' key");
                return firstTaskText;
            }
        }
        private TextObject QuestStartText4
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription023}You have collected enough stone. Ardron tells you some chickens roam in the forest ahead. If you hunt these chickens and harvest 10 food, you can hold a feast in the village. This will surely boost the construction speed of the village.");
                return firstTaskText;
            }
        }
        private TextObject QuestStartText5
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription024}You have collected enough food. Ardron said if you want to make the village functional, you still need 50 wood, 50 stone and 20 food.");
                return firstTaskText;
            }
        }
        
        public void ZaltavoCancelQuest()
        {
            var _completionTextLog = new TextObject("{=strCancelQuestCommon}You cancelled the Quest");
            CompleteQuestWithCancel(_completionTextLog);
        }
        
        /// <summary>
        /// Logs the closing text first and then calls CompleteQuestWithSuccess, so the entry is
        /// written before the quest is marked complete.
        /// </summary>
        public void ZaltavoCompleteQuest()
        {
            var _completionTextLog = new TextObject("{=strCompleteQuestCommon}You Completed the Quest");
            
            this.AddLog(this.QuestStartTextFinal);
            CompleteQuestWithSuccess();
        }
        
        private TextObject QuestStartTextFinal
        {
            get
            {
                TextObject firstTaskText = new TextObject("{=strQuestDescription025}Mission complete! You have provided all the resources needed for the village's infrastructure construction. The Sikan have already completed the construction of the village. It's time to go to the village and discuss your next step.");
                return firstTaskText;
            }
        }  
        #endregion
    }
}
