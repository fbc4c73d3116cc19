// Stand-in for the host game's API (not the host itself): quests and their journal, the encounter menu model, the map state.
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.Core;
using TaleWorlds.Localization;

namespace TaleWorlds.CampaignSystem
{
    public partial class JournalLog
    {
        public TextObject LogText { get; }
        public TextObject TaskName { get; }
        public int CurrentProgress { get; private set; }
        public int Range { get; }
        public JournalLog(TextObject logText, TextObject taskName = null, int currentProgress = 0, int range = 0) { LogText = logText; TaskName = taskName; CurrentProgress = currentProgress; Range = range; }
        public void UpdateCurrentProgress(int progress) => CurrentProgress = progress;
        public bool HasBeenCompleted() => CurrentProgress >= Range;
    }

    public abstract partial class QuestBase
    {
        public enum QuestCompleteDetails { Invalid, Success, Cancel, Fail, Timeout }
        public string StringId { get; }
        public Hero QuestGiver { get; }
        public CampaignTime QuestDueTime { get; }
        public int RewardGold { get; }
        public readonly List<JournalLog> JournalEntries = new List<JournalLog>();
        public bool IsOngoing { get; private set; }
        public QuestCompleteDetails CompleteDetails { get; private set; }
        protected QuestBase(string questId, Hero questGiver, CampaignTime duration, int rewardGold) { StringId = questId; QuestGiver = questGiver; QuestDueTime = duration; RewardGold = rewardGold; }
        public abstract TextObject Title { get; }
        public abstract bool IsRemainingTimeHidden { get; }
        public virtual bool IsSpecialQuest => false;
        protected abstract void InitializeQuestOnGameLoad();
        protected abstract void SetDialogs();
        public void StartQuest() { IsOngoing = true; Campaign.Current.Quests.Add(this); SetDialogs(); }
        /// <summary>
        /// The hideInformation flag is ignored. AddDiscreteLog below likewise drops its short text.
        /// </summary>
        protected JournalLog AddLog(TextObject text, bool hideInformation = false) { var log = new JournalLog(text); JournalEntries.Add(log); return log; }
        protected JournalLog AddDiscreteLog(TextObject text, TextObject taskName, int currentProgress, int targetProgress, TextObject shortText = null, bool hideInformation = false) { var log = new JournalLog(text, taskName, currentProgress, targetProgress); JournalEntries.Add(log); return log; }
        /// <summary>
        /// The game also finalises the quest and fires quest events. Here finishing only adds the
        /// log, clears IsOngoing and stores the outcome, so the quest stays in Campaign.Quests.
        /// </summary>
        private void Finish(QuestCompleteDetails details, TextObject log) { if (log != null) AddLog(log); IsOngoing = false; CompleteDetails = details; }
        public void CompleteQuestWithSuccess(TextObject successLog = null) => Finish(QuestCompleteDetails.Success, successLog);
        public void CompleteQuestWithCancel(TextObject cancelLog = null) => Finish(QuestCompleteDetails.Cancel, cancelLog);
    }

    public partial class Campaign
    {
        public readonly List<QuestBase> Quests = new List<QuestBase>();
    }

    public partial class GameModels
    {
        public ComponentInterfaces.EncounterGameMenuModel EncounterGameMenuModel => All.OfType<ComponentInterfaces.EncounterGameMenuModel>().LastOrDefault();
    }
}

namespace TaleWorlds.CampaignSystem.ComponentInterfaces
{
    public abstract partial class EncounterGameMenuModel : GameModel
    {
        public abstract string GetEncounterMenu(PartyBase attackerParty, PartyBase defenderParty, out bool startBattle, out bool joinBattle);
    }
}

namespace TaleWorlds.CampaignSystem.GameComponents
{
    public partial class DefaultEncounterGameMenuModel : ComponentInterfaces.EncounterGameMenuModel
    {
        public override string GetEncounterMenu(PartyBase attackerParty, PartyBase defenderParty, out bool startBattle, out bool joinBattle)
        {
            PartyBase encountered = GetEncounteredPartyBase(attackerParty, defenderParty);
            startBattle = false;
            joinBattle = false;
            // Only town, village and castle menus are told apart. Any other settlement or party
            // gives "encounter", and neither battle flag is ever set, unlike the game's model.
            if (encountered.Settlement != null) return encountered.Settlement.IsTown ? "town" : encountered.Settlement.IsVillage ? "village" : encountered.Settlement.IsCastle ? "castle" : "encounter";
            return "encounter";
        }
        public PartyBase GetEncounteredPartyBase(PartyBase attackerParty, PartyBase defenderParty) => attackerParty == PartyBase.MainParty || attackerParty?.MobileParty == MobileParty.MainParty ? defenderParty : attackerParty;
    }
}

namespace TaleWorlds.CampaignSystem.GameState
{
    public partial class MapState : TaleWorlds.Core.GameState
    {
        public bool MapConversationActive { get; set; }
        public override bool IsMenuState => Campaign.Current?.GameMenuManager.CurrentMenu != null;
    }
}

namespace TaleWorlds.Core
{
    public abstract partial class GameState
    {
        public virtual bool IsMenuState => false;
    }
}
