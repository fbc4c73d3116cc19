/*
 * Named integer codes for quest progress; Completing and QuestActive share the value 2, and a
 * failed quest is -1.
 */
namespace QuestSystem.QuestManager
{
    public static class QuestState
    {
        public const int Accepted = 0;
        public const int Started = 1;
        public const int Completing = 2;
        public const int Returned = 3;
        public const int QuestActive = 2;
        public const int QuestFinishedFailed = -1;
    }
}
