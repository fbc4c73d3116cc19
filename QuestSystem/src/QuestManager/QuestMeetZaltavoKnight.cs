/*
 * Models a quest whose saved stage number selects journal text. It also stores a settlement that
 * SubModule compares with the hero's location to add an NPC-spawning mission behavior. Callers set
 * QuestState and call OnMeetZaltavoKnightQuestUpdated, which reads the stage through the static
 * instance. ZaltavoCompleteQuest writes the final line and completes the quest.
 */
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Localization;
using TaleWorlds.SaveSystem;

namespace QuestSystem.QuestManager
{
    public class QuestMeetZaltavoKnight : QuestBase
    {
        /// <summary>
        /// SubModule null-checks this before comparing settlements, so a null value simply switches
        /// off that spawn rule.
        /// </summary>
        public static QuestMeetZaltavoKnight questMeetZaltavoKnight;
        public override TextObject Title => new TextObject("{=strQuestName004}The Knights of Zaltavo");

        [SaveableProperty(1)]
        public int QuestState { get; set; } = 0;
        /// <summary>
        /// Saved under key 2 alongside the stage. While it is null, the comparison in SubModule
        /// never matches when the hero is in a settlement.
        /// </summary>
        [SaveableProperty(2)]
        public Settlement QuestSettlement { get; set; }

        public override bool IsRemainingTimeHidden => true;
        public override bool IsSpecialQuest => true;

        protected override void InitializeQuestOnGameLoad()
        {
        }

        protected override void SetDialogs()
        {
        }
        public QuestMeetZaltavoKnight(string questId, Hero questGiver, CampaignTime duration, int rewardGold) : base(questId, questGiver, duration, rewardGold)
        {
            base.AddLog(MeetZaltavoKnightText1, false);
        }
        private TextObject MeetZaltavoKnightText1 => new TextObject("{=strQuestDescription2001}Monnai advises you to contact the knights of zaltavo. Their messenger should be in the tavern of the nearby town.");
        private TextObject MeetZaltavoKnightText2 => new TextObject("{=strQuestDescription2002}You met Derian the wander in the tavern. Slavers are waiting outside; deal with them together first.");
        private TextObject MeetZaltavoKnightText3 => new TextObject("{=strQuestDescription2003}Derian leads you to a house where something terrible has happened. Go inside and find out what happened.");
        private TextObject MeetZaltavoKnightText4 => new TextObject("{=strQuestDescription2004}Derian asks you to search the room for clues.");
        private TextObject MeetZaltavoKnightText5 => new TextObject("{=strQuestDescription2005}You searched every clue in the room. Go back and tell Derian what you found.");
        private TextObject MeetZaltavoKnightText6 => new TextObject("{=strQuestDescription2006}Task completed! Derian the wander joined your party and will lead you to the knights of zaltavo.");

        public void OnMeetZaltavoKnightQuestUpdated()
        {
            if (questMeetZaltavoKnight.QuestState == 1)
            {
                base.AddLog(MeetZaltavoKnightText2, false);
            }
            if (questMeetZaltavoKnight.QuestState == 3)
            {
                base.AddLog(MeetZaltavoKnightText3, false);
            }
            if (questMeetZaltavoKnight.QuestState == 4)
            {
                base.AddLog(MeetZaltavoKnightText4, false);
            }
            if (questMeetZaltavoKnight.QuestState == 5)
            {
                base.AddLog(MeetZaltavoKnightText5, false);
            }
        }
        public void ZaltavoCompleteQuest()
        {
            base.AddLog(MeetZaltavoKnightText6, false);
            this.CompleteQuestWithSuccess();
        }
    }
}
