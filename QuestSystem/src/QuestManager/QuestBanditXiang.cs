/*
 * A quest journal for recruiting Xiang, driven by a saved numeric QuestState. The constructor
 * writes the opening entry. Each later entry is written only when OnBlueIceQuestUpdated is called
 * and the state is 2 or 3. ZaltavoCompleteQuest writes the closing entry and then ends the quest
 * with success. ZaltavoCancelQuest ends it as cancelled. Other code sets the state and owns the
 * static instance field; this class only reads them.
 */
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Party.PartyComponents;
using TaleWorlds.CampaignSystem.Settlements;

using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;
using TaleWorlds.SaveSystem;
using static TaleWorlds.CampaignSystem.Hero;
using TaleWorlds.CampaignSystem.CharacterDevelopment;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.Localization;
using static TaleWorlds.Core.ItemObject;
using TaleWorlds.Library;
using TaleWorlds.CampaignSystem.Map;
using TaleWorlds.CampaignSystem.MapEvents;
using BaseOverhaul;
using TaleWorlds.ObjectSystem;
using TaleWorlds.Engine;
using SettlementSelfBuild;
using TaleWorlds.TwoDimension;
using TaleWorlds.InputSystem;
using QuestSystem.QuestMissionLogic;

namespace QuestSystem.QuestManager
{
    public class QuestBanditXiang : QuestBase
    {
        /// <summary>
        /// Shared instance that other code assigns. OnBlueIceQuestUpdated reads the state through
        /// this field rather than through this, so the field must be set before that method is
        /// called, or it throws on null.
        /// </summary>
        public static QuestBanditXiang questBanditXiang;
        public override TextObject Title
        {
            get
            {
                TextObject t = new TextObject("{=strQuestName009}Xiang the Rogue");
                return t;
            }
        }

        /// <summary>
        /// Stored under save key 1, so the quest step survives save and load. Other code changes
        /// it. Here only 2 and 3 have an effect, each adding its journal entry.
        /// </summary>
        [SaveableProperty(1)]
        public int QuestState { get; set; } = 0;

        public override bool IsRemainingTimeHidden => true;
        public override bool IsSpecialQuest => true;

        /// <summary>
        /// Nothing is rebuilt on load; the only state this class keeps is QuestState, which the
        /// save system restores.
        /// </summary>
        protected override void InitializeQuestOnGameLoad()
        {

        }

        protected override void SetDialogs()
        {
        }
        /// <summary>
        /// The first log entry is written at construction, so every new instance opens with the
        /// advice to find and defeat Xiang.
        /// </summary>
        public QuestBanditXiang(string questId, Hero questGiver, CampaignTime duration, int rewardGold) : base(questId, questGiver, duration, rewardGold)
        {
            base.AddLog(MeetZaltavoKnightText1, false);

        }
        private TextObject MeetZaltavoKnightText1
        {
            get
            {
                TextObject t = new TextObject("{=strQuestDescription054}Lorin of the Cagie tells you that if you want to persuade Xiang, a rogue who has a reputation of robbing the rich and helps the poor, to join your cause, you must defeat him first. He seems to be near the village. Find and defeat him.");
                return t;
            }
        }

        /// <summary>
        /// Picks the entry from the current state: 2 adds the entry about defeating Xiang, and 3
        /// adds the entry about Lorin's new plan. Any other value adds nothing.
        /// </summary>
        public void OnBlueIceQuestUpdated()
        {
            if (questBanditXiang.QuestState == 2)
            {
                base.AddLog(MeetZaltavoKnightText3, false);
            }
            if (questBanditXiang.QuestState == 3)
            {
                base.AddLog(MeetZaltavoKnightText4, false);
            }

        }

        private TextObject MeetZaltavoKnightText3
        {
            get
            {
                TextObject t = new TextObject("{=strQuestDescription055}You found Xiang near your settlement and defeated him, but he doesn't trust you and won't change his mind easily. Since Lorin gave you that advice, it's better to go back and ask him what to do next. He should have new plan.");
                return t;
            }
        }

        private TextObject MeetZaltavoKnightText4
        {
            get
            {
                TextObject t = new TextObject("{=strQuestDescription056}After you go back to find Lorin, he says that he has a new plan for Xiang. As you discussed the plan, a scout tells you Xiang and his forces are marching toward your settlement. Lorin suggests you to go out and fight.");
                return t;
            }
        }

        private TextObject MeetZaltavoKnightText9
        {
            get
            {
                TextObject t = new TextObject("{=strQuestDescription057}Task completed! After you finished Lorin's plan and trapped Xiang, Lorin appears and persuades him to join you. A guardian with such powerful hidden forces will surely offer your settlement some sort of protection.");
                return t;
            }
        }
        /// <summary>
        /// Ends the quest as cancelled, using the shared cancel message.
        /// </summary>
        public void ZaltavoCancelQuest()
        {
            TextObject t = new TextObject("{=strCancelQuestCommon}You cancelled the Quest");
            this.CompleteQuestWithCancel(t);
        }
        public void ZaltavoCompleteQuest()
        {
            TextObject t = new TextObject("{=strCompleteQuestCommon}You Completed the Quest");
            // The closing entry is logged before CompleteQuestWithSuccess, so it is already in the
            // journal when the quest closes.
            base.AddLog(MeetZaltavoKnightText9, false);

            this.CompleteQuestWithSuccess();
        }
    }
}
