/*
 * Follows a settlement side quest through numbered stages, adding one journal line for each
 * recognised stage and finishing the quest on request. The constructor logs the opening task.
 * Whoever advances the quest sets QuestState and calls OnBlueIceQuestUpdated, which reads the
 * stage from the static instance rather than from this object. ZaltavoCompleteQuest logs the
 * closing line and marks the quest succeeded.
 */
using TaleWorlds.CampaignSystem;
using TaleWorlds.Localization;
using TaleWorlds.SaveSystem;

namespace QuestSystem.QuestManager
{
    public class QuestBlueIce : QuestBase
    {
        /// <summary>
        /// Must reference the running quest before OnBlueIceQuestUpdated is called; otherwise that
        /// method dereferences null and throws.
        /// </summary>
        public static QuestBlueIce questBlueIce;
        public override TextObject Title => new TextObject("{=strQuestName006}Blue Ice");

        /// <summary>
        /// Persisted with save key 1; it starts at 0, the stage whose line the constructor has
        /// already written.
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
        public QuestBlueIce(string questId, Hero questGiver, CampaignTime duration, int rewardGold) : base(questId, questGiver, duration, rewardGold)
        {
            base.AddLog(BlueIceText1, false);
        }
        private TextObject BlueIceText1 => new TextObject("{=strQuestDescription2011}Icey, a girl of your settlement, seems to have something on her mind. Talk to her.");
        private TextObject BlueIceText2 => new TextObject("{=strQuestDescription2012}Icey keeps refusing to talk. Ask Sally what happened to her.");
        private TextObject BlueIceText3 => new TextObject("{=strQuestDescription2013}Sally sends you to Navi. Talk to him in your settlement.");
        private TextObject BlueIceText4 => new TextObject("{=strQuestDescription2014}Navi needs the statue his father gave him. It escaped to the waterside: find it.");
        private TextObject BlueIceText5 => new TextObject("{=strQuestDescription2015}You found the statue. Go back and talk to Navi.");
        private TextObject BlueIceText6 => new TextObject("{=strQuestDescription2016}Navi asks you to bring the statue to the campfire at night.");
        private TextObject BlueIceText7 => new TextObject("{=strQuestDescription2017}The night ritual is over. Tell Monnai what happened.");
        private TextObject BlueIceText8 => new TextObject("{=strQuestDescription2018}Monnai told you what the ritual means. Go back to Icey.");
        private TextObject BlueIceText9 => new TextObject("{=strQuestDescription2019}Task completed! Icey and her people thank you and bring resources to your settlement.");

        public void OnBlueIceQuestUpdated()
        {
            if (questBlueIce.QuestState == 1)
            {
                base.AddLog(BlueIceText2, false);
            }
            if (questBlueIce.QuestState == 2)
            {
                base.AddLog(BlueIceText3, false);
            }
            if (questBlueIce.QuestState == 3)
            {
                base.AddLog(BlueIceText4, false);
            }
            if (questBlueIce.QuestState == 4)
            {
                base.AddLog(BlueIceText5, false);
            }
            if (questBlueIce.QuestState == 5)
            {
                base.AddLog(BlueIceText6, false);
            }
            if (questBlueIce.QuestState == 13)
            {
                base.AddLog(BlueIceText7, false);
            }
            if (questBlueIce.QuestState == 14)
            {
                base.AddLog(BlueIceText8, false);
            }
        }
        /// <summary>
        /// Adds the closing line first, then ends the quest as a success; it does not check
        /// QuestState.
        /// </summary>
        public void ZaltavoCompleteQuest()
        {
            base.AddLog(BlueIceText9, false);
            this.CompleteQuestWithSuccess();
        }
    }
}
