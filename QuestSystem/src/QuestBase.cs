/*
 * Abstract base for this module's quests; it passes id, giver, duration and gold reward unchanged
 * to the game's quest class.
 */
using TaleWorlds.CampaignSystem;

namespace QuestSystem
{
    public abstract class QuestBase : TaleWorlds.CampaignSystem.QuestBase
    {
        protected QuestBase(string questId, Hero questGiver, CampaignTime duration, int rewardGold) : base(questId, questGiver, duration, rewardGold)
        {
        }

        /// <summary>
        /// State codes 0 and 3 through 6.
        /// </summary>
        public static class ZaltavoQuestState
        {
            public const int IDLE = 0;
            public const int IN_PROGRESS3 = 3;
            public const int IN_PROGRESS4 = 4;
            public const int IN_PROGRESS5 = 5;
            public const int IN_PROGRESS6 = 6;
        }
    }
}
