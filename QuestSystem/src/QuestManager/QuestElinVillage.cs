/*
 * Drives a quest whose progress is a saved integer. It writes a journal entry when the stage
 * reaches a known value and closes the quest with a success entry. Stage changes are made outside
 * this class: the caller updates QuestState and then calls OnZaltavoQuestUpdated, which reads the
 * stage through the static instance.
 */
using TaleWorlds.CampaignSystem;
using TaleWorlds.Localization;
using TaleWorlds.SaveSystem;

namespace QuestSystem.QuestManager
{
    public class QuestElinVillage : QuestBase
    {
        /// <summary>
        /// Static handle that the update method reads from; it has to hold the active quest when
        /// that method runs.
        /// </summary>
        public static QuestElinVillage questElinVillage;
        public override TextObject Title => new TextObject("{=strQuestName012}The Elin Village");

        /// <summary>
        /// Kept across saves under key 1.
        /// </summary>
        [SaveableProperty(1)]
        public int QuestState { get; set; } = 0;

        public override bool IsRemainingTimeHidden => true;
        public override bool IsSpecialQuest => true;

        protected override void InitializeQuestOnGameLoad()
        {
        }

        protected override void SetDialogs()
        {
        }
        /// <summary>
        /// The opening line is logged as soon as the quest object is built.
        /// </summary>
        public QuestElinVillage(string questId, Hero questGiver, CampaignTime duration, int rewardGold) : base(questId, questGiver, duration, rewardGold)
        {
            base.AddLog(ElinVillageText1, false);
        }
        private TextObject ElinVillageText1 => new TextObject("{=strQuestDescription2031}Lotas says you will find help in the land of the Elin. Travel to the forest in the northwest.");
        private TextObject ElinVillageText2 => new TextObject("{=strQuestDescription2032}An Elin scout tells you the slavers captured Princess Melethvon. Find their party and save her.");
        private TextObject ElinVillageText3 => new TextObject("{=strQuestDescription2033}You saved Princess Melethvon. She will take you into the Elin territory in the northwest forest.");
        private TextObject ElinVillageText4 => new TextObject("{=strQuestDescription2034}You entered the Elin's settlement. Find Geliran in the village.");
        private TextObject ElinVillageText5 => new TextObject("{=strQuestDescription2035}Geliran says Queen Radruweel is waiting for you. Go and talk to her.");
        private TextObject ElinVillageText6 => new TextObject("{=strQuestDescription2036}Queen Radruweel told you about the Bracelet.");
        private TextObject ElinVillageText7 => new TextObject("{=strQuestDescription2037}Task completed! The Elin people thank you for saving their princess.");

        public void OnZaltavoQuestUpdated()
        {
            if (questElinVillage.QuestState == 3)
            {
                base.AddLog(ElinVillageText2, false);
            }
            if (questElinVillage.QuestState == 5)
            {
                base.AddLog(ElinVillageText3, false);
            }
            if (questElinVillage.QuestState == 6)
            {
                base.AddLog(ElinVillageText4, false);
            }
            if (questElinVillage.QuestState == 7)
            {
                base.AddLog(ElinVillageText5, false);
            }
            if (questElinVillage.QuestState == 8)
            {
                base.AddLog(ElinVillageText6, false);
            }
        }
        public void ZaltavoCompleteQuest()
        {
            base.AddLog(ElinVillageText7, false);
            this.CompleteQuestWithSuccess();
        }
    }
}
