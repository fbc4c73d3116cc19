// Stand-in for the host game's API (not the host itself): the campaign, its events, behaviours, models, time and starter.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem.Overlay;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.ObjectSystem;
using TaleWorlds.SaveSystem;

namespace TaleWorlds.CampaignSystem
{
    public enum CampaignGameMode { Campaign, Tutorial }

    /// <summary>The campaign game type: world lists, behaviours, models, time; ticked by whoever drives the host.</summary>
    public partial class Campaign : GameType
    {
        public static Campaign Current { get; internal set; }
        public static float CurrentTime => (float)(Current?.CampaignHours ?? 0);
        public double CampaignHours;
        public CampaignGameMode GameMode { get; set; } = CampaignGameMode.Campaign;
        public CampaignBehaviorManager CampaignBehaviorManager { get; } = new CampaignBehaviorManager();
        public GameModels Models { get; } = new GameModels();
        public GameMenuManager GameMenuManager { get; } = new GameMenuManager();
        public ConversationManager ConversationManager { get; } = new ConversationManager();
        public readonly List<Hero> AliveHeroesList = new List<Hero>();
        public readonly List<Hero> DeadOrDisabledHeroesList = new List<Hero>();
        public readonly List<MobileParty> MobilePartiesList = new List<MobileParty>();
        public readonly List<Clan> ClansList = new List<Clan>();
        public readonly List<Kingdom> KingdomsList = new List<Kingdom>();
        public readonly List<Settlement> SettlementsList = new List<Settlement>();
        public MBReadOnlyList<Hero> AliveHeroes => new MBReadOnlyList<Hero>(AliveHeroesList);
        public MBReadOnlyList<Hero> DeadOrDisabledHeroes => new MBReadOnlyList<Hero>(DeadOrDisabledHeroesList);
        public MBReadOnlyList<MobileParty> MobileParties => new MBReadOnlyList<MobileParty>(MobilePartiesList);
        public MBReadOnlyList<Clan> Clans => new MBReadOnlyList<Clan>(ClansList);
        public MBReadOnlyList<Kingdom> Kingdoms => new MBReadOnlyList<Kingdom>(KingdomsList);
        public MBReadOnlyList<Settlement> Settlements => new MBReadOnlyList<Settlement>(SettlementsList);
        public MobileParty MainParty { get; set; }
        public Hero MainHero { get; set; }
        public Clan PlayerDefaultFaction { get; set; }
        public float MinSettlementX { get; set; }
        public float MinSettlementY { get; set; }
        public float MaxSettlementX { get; set; } = 1000f;
        public float MaxSettlementY { get; set; } = 1000f;
        public float MapWidth => MaxSettlementX;
        public Campaign(CampaignGameMode gameMode = CampaignGameMode.Campaign) { GameMode = gameMode; Current = this; CampaignEvents.Reset(); }

        public T GetCampaignBehavior<T>() => CampaignBehaviorManager.GetBehavior<T>();
        public IEnumerable<T> GetCampaignBehaviors<T>() => CampaignBehaviorManager.GetBehaviors<T>();

        /// <summary>Host step at campaign start: reads the scene lists (a module may patch this).</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeScenes()
        {
            GameSceneDataManager.Instance.LoadSPBattleScenes(ModuleManager.ModuleHelper.GetModuleFullPath("Native") + "ModuleData/sp_battle_scenes.xml");
        }

        /// <summary>Advances campaign time; hourly, daily and weekly events fire as their boundaries are crossed.</summary>
        public void Tick(float hours)
        {
            if (InformationManager.IsGamePausedByInquiry) return;
            double before = CampaignHours;
            CampaignHours += hours;
            CampaignEvents.TickEvent.Invoke(hours);
            for (long h = (long)Math.Floor(before) + 1; h <= (long)Math.Floor(CampaignHours); h++)
            {
                CampaignEvents.HourlyTickEvent.Invoke();
                foreach (var p in MobilePartiesList.ToList()) CampaignEvents.HourlyTickPartyEvent.Invoke(p);
                if (h % 24 == 0)
                {
                    CampaignEvents.DailyTickEvent.Invoke();
                    foreach (var p in MobilePartiesList.ToList()) CampaignEvents.DailyTickPartyEvent.Invoke(p);
                    foreach (var s in SettlementsList.ToList()) CampaignEvents.DailyTickSettlementEvent.Invoke(s);
                    foreach (var c in ClansList.ToList()) CampaignEvents.DailyTickClanEvent.Invoke(c);
                    foreach (var hero in AliveHeroesList.ToList()) CampaignEvents.DailyTickHeroEvent.Invoke(hero);
                    if (h % (24 * 7) == 0) CampaignEvents.WeeklyTickEvent.Invoke();
                }
            }
        }
    }

    public partial class GameModels
    {
        public readonly List<GameModel> All = new List<GameModel>();
    }

    public partial class CampaignBehaviorManager
    {
        public readonly List<CampaignBehaviorBase> Behaviors = new List<CampaignBehaviorBase>();
        /// <summary>Saved data of each behaviour, by behaviour type: each keeps its own keys.</summary>
        private Dictionary<string, Dictionary<string, object>> _campaignBehaviorDataStore = new Dictionary<string, Dictionary<string, object>>();
        public T GetBehavior<T>() => Behaviors.OfType<T>().FirstOrDefault();
        public IEnumerable<T> GetBehaviors<T>() => Behaviors.OfType<T>();
        public void AddBehavior(CampaignBehaviorBase behavior) => Behaviors.Add(behavior);
        public void RemoveBehavior<T>() where T : CampaignBehaviorBase => Behaviors.RemoveAll(b => b is T);
        public void RegisterEvents() { foreach (var b in Behaviors.ToList()) b.RegisterEvents(); }
        public Dictionary<string, Dictionary<string, object>> SaveBehaviorData()
        {
            var all = new Dictionary<string, Dictionary<string, object>>();
            var references = SaveCopier.NewReferenceMap();
            foreach (var b in Behaviors) { var d = new Dictionary<string, object>(); b.SyncData(new DataStore(d, true, references)); all[b.GetType().FullName] = d; }
            return all;
        }
        public void SetLoadedData(Dictionary<string, Dictionary<string, object>> data) => _campaignBehaviorDataStore = data;
        private void LoadBehaviorData()
        {
            var references = SaveCopier.NewReferenceMap();
            foreach (var b in Behaviors)
                if (_campaignBehaviorDataStore.TryGetValue(b.GetType().FullName, out var d)) b.SyncData(new DataStore(d, false, references));
        }
        /// <summary>Stand-in entry: the host's load step that gives each behaviour back its saved data.</summary>
        public void LoadData() => LoadBehaviorData();
    }

    public abstract partial class CampaignBehaviorBase
    {
        public string StringId { get; }
        protected CampaignBehaviorBase() { StringId = GetType().Name; }
        protected CampaignBehaviorBase(string stringId) { StringId = stringId; }
        public abstract void RegisterEvents();
        public abstract void SyncData(IDataStore dataStore);
        public static T GetCampaignBehavior<T>() => Campaign.Current.GetCampaignBehavior<T>();
    }

    public partial class MbEventBase
    {
        protected readonly List<KeyValuePair<object, Delegate>> Listeners = new List<KeyValuePair<object, Delegate>>();
        public void ClearListeners(object owner) => Listeners.RemoveAll(l => l.Key == owner);
        protected IEnumerable<Delegate> Snapshot => Listeners.Select(l => l.Value).ToList();
        public int ListenerCount => Listeners.Count;
    }
    public partial class MbEvent : MbEventBase
    {
        public void AddNonSerializedListener(object owner, Action action) => Listeners.Add(new KeyValuePair<object, Delegate>(owner, action));
        public void Invoke() { foreach (Action a in Snapshot) a(); }
    }
    public partial class MbEvent<T> : MbEventBase
    {
        public void AddNonSerializedListener(object owner, Action<T> action) => Listeners.Add(new KeyValuePair<object, Delegate>(owner, action));
        public void Invoke(T t) { foreach (Action<T> a in Snapshot) a(t); }
    }
    public partial class MbEvent<T1, T2> : MbEventBase
    {
        public void AddNonSerializedListener(object owner, Action<T1, T2> action) => Listeners.Add(new KeyValuePair<object, Delegate>(owner, action));
        public void Invoke(T1 t1, T2 t2) { foreach (Action<T1, T2> a in Snapshot) a(t1, t2); }
    }
    public partial class MbEvent<T1, T2, T3> : MbEventBase
    {
        public void AddNonSerializedListener(object owner, Action<T1, T2, T3> action) => Listeners.Add(new KeyValuePair<object, Delegate>(owner, action));
        public void Invoke(T1 t1, T2 t2, T3 t3) { foreach (Action<T1, T2, T3> a in Snapshot) a(t1, t2, t3); }
    }
    public partial class MbEvent<T1, T2, T3, T4> : MbEventBase
    {
        public void AddNonSerializedListener(object owner, Action<T1, T2, T3, T4> action) => Listeners.Add(new KeyValuePair<object, Delegate>(owner, action));
        public void Invoke(T1 t1, T2 t2, T3 t3, T4 t4) { foreach (Action<T1, T2, T3, T4> a in Snapshot) a(t1, t2, t3, t4); }
    }

    /// <summary>The campaign's events; a new campaign starts with no listeners.</summary>
    public static partial class CampaignEvents
    {
        public static MbEvent<CampaignGameStarter> OnSessionLaunchedEvent { get; private set; }
        public static MbEvent<CampaignGameStarter> OnNewGameCreatedEvent { get; private set; }
        public static MbEvent<CampaignGameStarter> OnGameLoadedEvent { get; private set; }
        public static MbEvent OnCharacterCreationIsOverEvent { get; private set; }
        public static MbEvent HourlyTickEvent { get; private set; }
        public static MbEvent DailyTickEvent { get; private set; }
        public static MbEvent WeeklyTickEvent { get; private set; }
        public static MbEvent<float> TickEvent { get; private set; }
        public static MbEvent<MobileParty> HourlyTickPartyEvent { get; private set; }
        public static MbEvent<MobileParty> DailyTickPartyEvent { get; private set; }
        public static MbEvent<Settlement> DailyTickSettlementEvent { get; private set; }
        public static MbEvent<Clan> DailyTickClanEvent { get; private set; }
        public static MbEvent<Hero> DailyTickHeroEvent { get; private set; }
        public static MbEvent<IMission> OnMissionStartedEvent { get; private set; }
        public static MbEvent<IMission> OnMissionEndedEvent { get; private set; }
        public static MbEvent<CharacterObject> ConversationEnded { get; private set; }
        public static MbEvent<PartyBase> OnPartySizeChangedEvent { get; private set; }
        public static MbEvent<MobileParty, PartyBase> MobilePartyDestroyed { get; private set; }
        public static MbEvent<MapEvents.MapEvent> MapEventEnded { get; private set; }
        public static MbEvent<MobileParty, Settlement, Hero> SettlementEntered { get; private set; }
        public static MbEvent<MobileParty, Settlement> OnSettlementLeftEvent { get; private set; }
        internal static void Reset()
        {
            foreach (var p in typeof(CampaignEvents).GetProperties(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public))
                p.SetValue(null, Activator.CreateInstance(p.PropertyType));
        }
        static CampaignEvents() { Reset(); }
    }

    /// <summary>Campaign time in hours since the start of the campaign.</summary>
    public partial struct CampaignTime : IComparable<CampaignTime>
    {
        private readonly double _hours;
        private CampaignTime(double hours) { _hours = hours; }
        public static CampaignTime Now => new CampaignTime(Campaign.Current?.CampaignHours ?? 0);
        public static CampaignTime Zero => new CampaignTime(0);
        public static CampaignTime Never => new CampaignTime(double.MaxValue);
        public static CampaignTime Hours(float h) => new CampaignTime(h);
        public static CampaignTime HoursFromNow(float h) => new CampaignTime(Now._hours + h);
        public static CampaignTime Days(float d) => new CampaignTime(d * 24.0);
        public static CampaignTime DaysFromNow(float d) => new CampaignTime(Now._hours + d * 24.0);
        public static CampaignTime Weeks(float w) => new CampaignTime(w * 168.0);
        public static CampaignTime WeeksFromNow(float w) => new CampaignTime(Now._hours + w * 168.0);
        public static CampaignTime Years(float y) => new CampaignTime(y * 24.0 * 84);
        public static CampaignTime YearsFromNow(float y) => new CampaignTime(Now._hours + y * 24.0 * 84);
        public double ToHours => _hours;
        public double ToDays => _hours / 24.0;
        public double ToWeeks => _hours / 168.0;
        public double ToYears => _hours / (24.0 * 84);
        public int GetHourOfDay => (int)(_hours % 24);
        public int GetDayOfYear => (int)(_hours / 24 % 84);
        public int GetYear => (int)(_hours / (24 * 84));
        public float ElapsedHoursUntilNow => (float)(Now._hours - _hours);
        public float ElapsedDaysUntilNow => ElapsedHoursUntilNow / 24f;
        public float ElapsedWeeksUntilNow => ElapsedHoursUntilNow / 168f;
        public float RemainingHoursFromNow => (float)(_hours - Now._hours);
        public float RemainingDaysFromNow => RemainingHoursFromNow / 24f;
        public bool IsPast => _hours < Now._hours;
        public bool IsFuture => _hours > Now._hours;
        public bool IsNow => _hours == Now._hours;
        public bool IsDayTime => GetHourOfDay >= 6 && GetHourOfDay < 20;
        public bool IsNightTime => !IsDayTime;
        public int CompareTo(CampaignTime other) => _hours.CompareTo(other._hours);
        public static CampaignTime operator +(CampaignTime a, CampaignTime b) => new CampaignTime(a._hours + b._hours);
        public static CampaignTime operator -(CampaignTime a, CampaignTime b) => new CampaignTime(a._hours - b._hours);
        public static bool operator <(CampaignTime a, CampaignTime b) => a._hours < b._hours;
        public static bool operator >(CampaignTime a, CampaignTime b) => a._hours > b._hours;
        public static bool operator <=(CampaignTime a, CampaignTime b) => a._hours <= b._hours;
        public static bool operator >=(CampaignTime a, CampaignTime b) => a._hours >= b._hours;
        public static bool operator ==(CampaignTime a, CampaignTime b) => a._hours == b._hours;
        public static bool operator !=(CampaignTime a, CampaignTime b) => a._hours != b._hours;
        public override bool Equals(object o) => o is CampaignTime t && t == this;
        public override int GetHashCode() => _hours.GetHashCode();
        public override string ToString() => $"day {ToDays:0.0}";
    }

    /// <summary>What a module adds when a campaign starts: behaviours, models, game menus and dialog lines.</summary>
    public partial class CampaignGameStarter : IGameStarter
    {
        private readonly List<GameModel> _models = new List<GameModel>();
        public IEnumerable<GameModel> Models => _models;
        public readonly List<CampaignBehaviorBase> Behaviors = new List<CampaignBehaviorBase>();
        public CampaignGameStarter(GameMenuManager gameMenuManager, ConversationManager conversationManager) { MenuManager = gameMenuManager; ConversationManager = conversationManager; }
        public GameMenuManager MenuManager { get; }
        public ConversationManager ConversationManager { get; }
        public void AddModel(GameModel model) { _models.Add(model); Campaign.Current?.Models.All.Add(model); }
        public void AddBehavior(CampaignBehaviorBase campaignBehavior) { Behaviors.Add(campaignBehavior); Campaign.Current?.CampaignBehaviorManager.AddBehavior(campaignBehavior); }
        public void RemoveBehaviors<T>() where T : CampaignBehaviorBase { Behaviors.RemoveAll(b => b is T); Campaign.Current?.CampaignBehaviorManager.RemoveBehavior<T>(); }

        public GameMenu AddGameMenu(string menuId, string menuText, OnInitDelegate initDelegate, GameOverlays.MenuOverlayType overlay_type = GameOverlays.MenuOverlayType.None, GameMenu.MenuFlags menu_flags = GameMenu.MenuFlags.None, object relatedObject = null)
            => MenuManager.AddGameMenu(new GameMenu(menuId, menuText, initDelegate, overlay_type, menu_flags, false));
        /// <summary>
        /// The condition and consequence delegates are dropped here, so this wait menu never checks
        /// or runs them. In the host game they decide when the wait option shows and what happens
        /// when it is taken.
        /// </summary>
        public GameMenu AddWaitGameMenu(string idString, string text, OnInitDelegate initDelegate, OnConditionDelegate condition, OnConsequenceDelegate consequence, OnTickDelegate tick, GameMenu.MenuAndOptionType type, GameOverlays.MenuOverlayType overlay = GameOverlays.MenuOverlayType.None, float targetWaitHours = 0f, GameMenu.MenuFlags flags = GameMenu.MenuFlags.None, object relatedObject = null)
            => MenuManager.AddGameMenu(new GameMenu(idString, text, initDelegate, overlay, flags, true) { TickDelegate = tick, TargetWaitHours = targetWaitHours });
        /// <summary>
        /// isRepeatable and relatedObject are ignored, so a repeatable option is added once as a
        /// plain option. The host game repeats such an option once for each object in the menu's
        /// repeat list.
        /// </summary>
        public void AddGameMenuOption(string menuId, string optionId, string optionText, GameMenuOption.OnConditionDelegate condition, GameMenuOption.OnConsequenceDelegate consequence, bool isLeave = false, int index = -1, bool isRepeatable = false, object relatedObject = null)
            => MenuManager.AddOption(menuId, new GameMenuOption(optionId, optionText, condition, consequence, isLeave, index));

        /// <summary>
        /// The persuasion option delegate is ignored in this stub, so the line carries no
        /// persuasion data. The host game stores it on the sentence for persuasion attempts.
        /// </summary>
        public ConversationSentence AddPlayerLine(string id, string inputToken, string outputToken, string text, ConversationSentence.OnConditionDelegate conditionDelegate, ConversationSentence.OnConsequenceDelegate consequenceDelegate, int priority = 100, ConversationSentence.OnClickableConditionDelegate clickableConditionDelegate = null, ConversationSentence.OnPersuasionOptionDelegate persuasionOptionDelegate = null)
            => ConversationManager.AddSentence(new ConversationSentence(id, inputToken, outputToken, text, conditionDelegate, consequenceDelegate, priority, true) { ClickableCondition = clickableConditionDelegate });
        public ConversationSentence AddDialogLine(string id, string inputToken, string outputToken, string text, ConversationSentence.OnConditionDelegate conditionDelegate, ConversationSentence.OnConsequenceDelegate consequenceDelegate, int priority = 100, ConversationSentence.OnClickableConditionDelegate clickableConditionDelegate = null)
            => ConversationManager.AddSentence(new ConversationSentence(id, inputToken, outputToken, text, conditionDelegate, consequenceDelegate, priority, false));
        /// <summary>
        /// The two continue-listing arguments are dropped, so this adds one ordinary player line.
        /// The host game shows the line once for each repeated object and adds a continue-listing
        /// option to page through them.
        /// </summary>
        public ConversationSentence AddRepeatablePlayerLine(string id, string inputToken, string outputToken, string text, string continueListingRepeatedObjectsText, string continueListingOptionOutputToken, ConversationSentence.OnConditionDelegate conditionDelegate, ConversationSentence.OnConsequenceDelegate consequenceDelegate, int priority = 100, ConversationSentence.OnClickableConditionDelegate clickableConditionDelegate = null)
            => AddPlayerLine(id, inputToken, outputToken, text, conditionDelegate, consequenceDelegate, priority, clickableConditionDelegate);
    }

    /// <summary>Scene lists read from the XML files the campaign names.</summary>
    public partial class GameSceneDataManager
    {
        public static GameSceneDataManager Instance { get; } = new GameSceneDataManager();
        public readonly List<string> SingleplayerBattleScenes = new List<string>();
        public readonly List<string> ConversationScenes = new List<string>();
        public readonly List<string> MeetingScenes = new List<string>();
        private static void Load(List<string> into, string path)
        {
            if (!System.IO.File.Exists(path)) return;
            var doc = new XmlDocument();
            doc.Load(path);
            foreach (XmlNode n in doc.DocumentElement.ChildNodes)
                if (n.Attributes?["id"] != null) into.Add(n.Attributes["id"].Value);
        }
        public void LoadSPBattleScenes(string path) => Load(SingleplayerBattleScenes, path);
        public void LoadConversationScenes(string path) => Load(ConversationScenes, path);
        public void LoadMeetingScenes(string path) => Load(MeetingScenes, path);
    }
}

namespace TaleWorlds.CampaignSystem.CampaignBehaviors
{
    public partial class CraftingCampaignBehavior : CampaignBehaviorBase
    {
        private readonly Dictionary<Hero, int> _stamina = new Dictionary<Hero, int>();
        public override void RegisterEvents() { }
        /// <summary>
        /// Saves and loads nothing, so stamina set through SetHeroCraftingStamina is lost when
        /// behaviour data is saved and restored. The host behaviour saves its crafting stamina
        /// data.
        /// </summary>
        public override void SyncData(IDataStore dataStore) { }
        /// <summary>
        /// Returns a fixed 100 for every hero in this stub. In the host game the maximum depends on
        /// the hero's crafting skill.
        /// </summary>
        public int GetMaxHeroCraftingStamina(Hero hero) => 100;
        public int GetHeroCraftingStamina(Hero hero) => _stamina.TryGetValue(hero, out int s) ? s : GetMaxHeroCraftingStamina(hero);
        public void SetHeroCraftingStamina(Hero hero, int value) => _stamina[hero] = Math.Max(0, value);
    }

}
