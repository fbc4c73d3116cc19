/*
 * Records the progress of a quest as a saved integer and maps selected values to journal entries.
 * After changing QuestState, callers invoke OnZaltavoQuestUpdated, which looks the stage up on the
 * static instance. ZaltavoCompleteQuest adds the last entry and ends the quest in success.
 */
using TaleWorlds.CampaignSystem;
using TaleWorlds.Localization;
using TaleWorlds.SaveSystem;

namespace QuestSystem.QuestManager
{
    public class QuestMysteriousWitch : QuestBase
    {
        /// <summary>
        /// Must be set to the live quest before the update method is called, since that method
        /// dereferences it.
        /// </summary>
        public static QuestMysteriousWitch questMysteriousWitch;
        public override TextObject Title => new TextObject("{=strQuestName011}The Mysterious Witch");

        /// <summary>
        /// Saved under key 1; the initial value 0 matches the line the constructor logs.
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
        public QuestMysteriousWitch(string questId, Hero questGiver, CampaignTime duration, int rewardGold) : base(questId, questGiver, duration, rewardGold)
        {
            base.AddLog(MysteriousWitchText1, false);
        }
        private TextObject MysteriousWitchText1 => new TextObject("{=strQuestDescription2021}Lorin tells you of a witch who can foresee the future. Ask Monnai how to find her.");
        private TextObject MysteriousWitchText2 => new TextObject("{=strQuestDescription2022}Monnai shows you the way to the witch's house. Go there and talk to her.");
        private TextObject MysteriousWitchText3 => new TextObject("{=strQuestDescription2023}The witch lets you see your future in a dream. Face what the dream holds.");
        private TextObject MysteriousWitchText4 => new TextObject("{=strQuestDescription2024}You woke up in the witch's house. Find out what happened.");
        private TextObject MysteriousWitchText5 => new TextObject("{=strQuestDescription2025}Lotas, the witch's apprentice, joins you. Her teacher sends you to the land of the Elin in the northwest forest.");
        private TextObject MysteriousWitchText6 => new TextObject("{=strQuestDescription2026}Task completed! You have seen your future and Lotas joined your party.");

        public void OnZaltavoQuestUpdated()
        {
            if (questMysteriousWitch.QuestState == 2)
            {
                base.AddLog(MysteriousWitchText2, false);
            }
            if (questMysteriousWitch.QuestState == 3)
            {
                base.AddLog(MysteriousWitchText3, false);
            }
            if (questMysteriousWitch.QuestState == 5)
            {
                base.AddLog(MysteriousWitchText4, false);
            }
            if (questMysteriousWitch.QuestState == 6)
            {
                base.AddLog(MysteriousWitchText5, false);
            }
        }
        public void ZaltavoCompleteQuest()
        {
            base.AddLog(MysteriousWitchText6, false);
            this.CompleteQuestWithSuccess();
        }
    }
}
