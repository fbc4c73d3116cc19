/*
 * Tracks a quest as a saved integer stage and turns stage changes into journal lines. The
 * constructor writes the opening line. Callers set QuestState and then call OnZaltavoQuestUpdated,
 * which reads the stage from the static instance, so that field must point at the live quest
 * first.
 */
using TaleWorlds.CampaignSystem;
using TaleWorlds.Localization;
using TaleWorlds.SaveSystem;

namespace QuestSystem.QuestManager
{
    public class QuestBanishLand : QuestBase
    {
        /// <summary>
        /// Shared instance whose QuestState OnZaltavoQuestUpdated reads; it is null until something
        /// assigns it.
        /// </summary>
        public static QuestBanishLand questBanishLand;
        public override TextObject Title => new TextObject("{=strQuestName013}The Land of the Banished");

        /// <summary>
        /// Saved under key 1, so the stage survives save and load.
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
        public QuestBanishLand(string questId, Hero questGiver, CampaignTime duration, int rewardGold) : base(questId, questGiver, duration, rewardGold)
        {
            base.AddLog(BanishLandText1, false);
        }
        private TextObject BanishLandText1 => new TextObject("{=strQuestDescription2041}Queen Radruweel will show you the power of the Bracelet.");
        private TextObject BanishLandText2 => new TextObject("{=strQuestDescription2042}You entered the land of the banished. Go back and tell the queen what you saw.");
        private TextObject BanishLandText3 => new TextObject("{=strQuestDescription2043}Princess Melethvon joined your party. From any town you can now enter the land of the banished once the Bracelet has recovered its power.");

        /// <summary>
        /// Stage 2 adds the second line and stage 3 the third; any other stage adds nothing, and
        /// calling again at the same stage repeats its line.
        /// </summary>
        public void OnZaltavoQuestUpdated()
        {
            if (questBanishLand.QuestState == 2)
            {
                base.AddLog(BanishLandText2, false);
            }
            if (questBanishLand.QuestState == 3)
            {
                base.AddLog(BanishLandText3, false);
            }
        }
    }
}
