// Stand-in for the host game's API (not the host itself): module loading from SubModule.xml, the sub-module hooks and the
// host's game start. The driver of the host (example, tests) calls Module.LoadModule once per process, then StartCampaign.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.CampaignBehaviors;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.ObjectSystem;
using TaleWorlds.SaveSystem;

namespace TaleWorlds.ModuleManager
{
    public static partial class ModuleHelper
    {
        public static string GetModuleFullPath(string moduleId) => Path.Combine(BasePath.Name, "Modules", moduleId) + "/";
    }
}

namespace TaleWorlds.MountAndBlade
{
    public abstract partial class MBSubModuleBase
    {
        protected virtual void OnSubModuleLoad() { }
        protected virtual void OnSubModuleUnloaded() { }
        protected virtual void OnBeforeInitialModuleScreenSetAsRoot() { }
        protected virtual void OnApplicationTick(float dt) { }
        protected virtual void OnGameStart(Game game, IGameStarter gameStarterObject) { }
        protected virtual void InitializeGameStarter(Game game, IGameStarter starterObject) { }
        public virtual void OnGameEnd(Game game) { }
        internal void HostSubModuleLoad() => OnSubModuleLoad();
        internal void HostBeforeInitialModuleScreenSetAsRoot() => OnBeforeInitialModuleScreenSetAsRoot();
        internal void HostApplicationTick(float dt) => OnApplicationTick(dt);
        internal void HostGameStart(Game game, IGameStarter starter) => OnGameStart(game, starter);
        internal void HostInitializeGameStarter(Game game, IGameStarter starter) => InitializeGameStarter(game, starter);
        public virtual void OnCampaignStart(Game game, object starterObject) { }
        public virtual void OnGameLoaded(Game game, object initializerObject) { }
        public virtual void OnNewGameCreated(Game game, object initializerObject) { }
        public virtual void OnGameInitializationFinished(Game game) { }
        public virtual void OnAfterGameInitializationFinished(Game game, object starterObject) { }
        public virtual bool DoLoading(Game game) => true;
        public virtual void OnMissionBehaviorInitialize(Mission mission) { }
        public virtual void OnBeforeMissionBehaviorInitialize(Mission mission) { }
        public virtual void OnInitialState() { }
        public virtual void RegisterSubModuleObjects(bool isSavedCampaign) { }
        public virtual void AfterRegisterSubModuleObjects(bool isSavedCampaign) { }
    }

    /// <summary>A saved campaign: the world as it stood and each behaviour's saved data.</summary>
    public partial class SavedCampaign
    {
        public Campaign World;
        public double Hours;
        public Dictionary<string, Dictionary<string, object>> BehaviorData;
    }

    public partial class Module
    {
        public static Module CurrentModule { get; private set; }
        public string ModuleId { get; private set; }
        public string ModuleFolder => ModuleManager.ModuleHelper.GetModuleFullPath(ModuleId);
        public readonly List<MBSubModuleBase> SubModules = new List<MBSubModuleBase>();
        public string ProcessedSkinsXml { get; private set; }
        public string ProcessedActionSetsXml { get; private set; }
        public string BaseSkinsXmlPath { get; private set; }
        public Game CurrentGame => Game.Current;

        /// <summary>Loads the module once per process: its sub-modules by class name, its XML declarations, then the
        /// host's first steps (sub-module load, native XML processing, initial screen).</summary>
        public static Module LoadModule(string gameRoot, string moduleId)
        {
            if (CurrentModule != null) throw new InvalidOperationException("the module is loaded once per process");
            BasePath.Name = Path.GetFullPath(gameRoot).TrimEnd('/', '\\') + "/";
            var module = CurrentModule = new Module { ModuleId = moduleId };
            var doc = new XmlDocument();
            doc.Load(module.ModuleFolder + "SubModule.xml");
            foreach (XmlNode sm in doc.SelectNodes("/Module/SubModules/SubModule"))
            {
                string dll = sm.SelectSingleNode("DLLName").Attributes["value"].Value;
                string typeName = sm.SelectSingleNode("SubModuleClassType").Attributes["value"].Value;
                Assembly asm = LoadAssembly(module.ModuleFolder + "bin/" + dll);
                Type type = asm.GetType(typeName, true);
                module.SubModules.Add((MBSubModuleBase)Activator.CreateInstance(type, true));
            }
            // Only each entry's id and path are read; any game-type list the entry carries is
            // ignored, so LoadXML later loads every declared file whatever game is started.
            foreach (XmlNode x in doc.SelectNodes("/Module/Xmls/XmlNode/XmlName"))
                MBObjectManager.ModuleXmls.Add(new KeyValuePair<string, string>(x.Attributes["id"].Value, module.ModuleFolder + "ModuleData/" + x.Attributes["path"].Value + ".xml"));
            foreach (var sub in module.SubModules)
                foreach (Type t in SafeTypes(sub.GetType().Assembly).Where(t => t.IsSubclassOf(typeof(SaveableTypeDefiner)) && !t.IsAbstract))
                    ((SaveableTypeDefiner)Activator.CreateInstance(t, true)).Define();
            foreach (var sub in module.SubModules) sub.HostSubModuleLoad();
            module.ProcessedSkinsXml = module.CreateProcessedSkinsXMLForNative(out string basePath);
            module.BaseSkinsXmlPath = basePath;
            module.ProcessedActionSetsXml = module.CreateProcessedActionSetsXMLForNative();
            foreach (var sub in module.SubModules) sub.HostBeforeInitialModuleScreenSetAsRoot();
            foreach (var sub in module.SubModules) sub.OnInitialState();
            return module;
        }

        private static IEnumerable<Type> SafeTypes(Assembly a) { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } }

        private static Assembly LoadAssembly(string path)
        {
            string name = Path.GetFileNameWithoutExtension(path);
            var loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name);
            if (loaded != null) return loaded;
            try { return Assembly.Load(new AssemblyName(name)); } catch (FileNotFoundException) { return Assembly.LoadFrom(path); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CreateProcessedSkinsXMLForNative(out string baseSkinsXmlPath)
        {
            baseSkinsXmlPath = ModuleManager.ModuleHelper.GetModuleFullPath("Native") + "ModuleData/skins.xml";
            // Returns a fixed empty root element, where the game returns skins XML merged from the
            // loaded modules' data; the out path is only composed here and never opened or
            // checked.
            return "<base_skins/>";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CreateProcessedActionSetsXMLForNative() => "<action_sets/>";

        /// <summary>One frame of the host: application time, the sub-modules' tick, then the running mission's tick.</summary>
        public void ApplicationTick(float dt)
        {
            MBCommon.ApplicationTime += dt;
            foreach (var sub in SubModules) sub.HostApplicationTick(dt);
            Mission.Current?.Tick(dt);
            ScreenSystem.ScreenManager.Tick(dt);
            InputSystem.Input.NextFrame();
        }

        private static CampaignGameStarter BeginGame(Campaign campaign, MBObjectManager objectManager)
        {
            var game = new Game(campaign, objectManager);
            var starter = new CampaignGameStarter(campaign.GameMenuManager, campaign.ConversationManager);
            starter.AddBehavior(new CraftingCampaignBehavior());
            foreach (var sub in CurrentModule.SubModules) sub.HostInitializeGameStarter(game, starter);
            foreach (var sub in CurrentModule.SubModules) sub.HostGameStart(game, starter);
            return starter;
        }

        /// <summary>Starts a new campaign: the sub-modules' game start, the module XML, the world that buildWorld makes
        /// (main hero, clans, settlements...), the scene lists, the behaviours' events, then the session launch.</summary>
        public Campaign StartCampaign(Action<Campaign> buildWorld)
        {
            var objectManager = MBObjectManager.Init();
            RegisterHostTypes(objectManager);
            var campaign = new Campaign();
            var starter = BeginGame(campaign, objectManager);
            objectManager.LoadXML();
            buildWorld(campaign);
            typeof(Campaign).GetMethod("InitializeScenes", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(campaign, null);
            campaign.CampaignBehaviorManager.RegisterEvents();
            foreach (var sub in SubModules) sub.OnCampaignStart(Game.Current, starter);
            CampaignEvents.OnNewGameCreatedEvent.Invoke(starter);
            foreach (var sub in SubModules) sub.OnNewGameCreated(Game.Current, starter);
            LaunchSession(starter);
            CampaignEvents.OnCharacterCreationIsOverEvent.Invoke();
            return campaign;
        }

        /// <summary>Saves the running campaign: the world stays, each behaviour's SyncData writes its values.</summary>
        public SavedCampaign SaveCampaign() => new SavedCampaign { World = Campaign.Current, Hours = Campaign.Current.CampaignHours, BehaviorData = Campaign.Current.CampaignBehaviorManager.SaveBehaviorData() };

        /// <summary>Loads a saved campaign as the host does: new behaviours from the sub-modules' game start, each given its
        /// saved data back through SyncData, then their events and the session launch.</summary>
        public Campaign LoadCampaign(SavedCampaign save)
        {
            var old = save.World;
            var campaign = new Campaign { CampaignHours = save.Hours, MainHero = old.MainHero, MainParty = old.MainParty, PlayerDefaultFaction = old.PlayerDefaultFaction };
            campaign.AliveHeroesList.AddRange(old.AliveHeroesList); campaign.DeadOrDisabledHeroesList.AddRange(old.DeadOrDisabledHeroesList);
            campaign.MobilePartiesList.AddRange(old.MobilePartiesList); campaign.ClansList.AddRange(old.ClansList);
            campaign.KingdomsList.AddRange(old.KingdomsList); campaign.SettlementsList.AddRange(old.SettlementsList);
            var starter = BeginGame(campaign, MBObjectManager.Instance);
            campaign.CampaignBehaviorManager.SetLoadedData(save.BehaviorData);
            campaign.CampaignBehaviorManager.LoadData();
            typeof(Campaign).GetMethod("InitializeScenes", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(campaign, null);
            campaign.CampaignBehaviorManager.RegisterEvents();
            CampaignEvents.OnGameLoadedEvent.Invoke(starter);
            foreach (var sub in SubModules) sub.OnGameLoaded(Game.Current, starter);
            LaunchSession(starter);
            return campaign;
        }

        private void LaunchSession(CampaignGameStarter starter)
        {
            Helpers.StringHelpers.SetCharacterProperties("PLAYER", CharacterObject.PlayerCharacter);
            Game.Current.GameStateManager.CleanAndPushState(new CampaignSystem.GameState.MapState());
            ScreenSystem.ScreenManager.CleanAndPushScreen(new SandBox.View.Map.MapScreen());
            CampaignEvents.OnSessionLaunchedEvent.Invoke(starter);
            foreach (var sub in SubModules) sub.OnGameInitializationFinished(Game.Current);
            foreach (var sub in SubModules) sub.OnAfterGameInitializationFinished(Game.Current, starter);
        }

        /// <summary>Ends the running game: no game runs after it (a mission ended then goes back to no menu).</summary>
        public void EndGame()
        {
            foreach (var sub in SubModules) sub.OnGameEnd(Game.Current);
            Game.Current = null;
        }

        private static void RegisterHostTypes(MBObjectManager m)
        {
            m.RegisterType<ItemObject>("Item", "Items", 4U);
            m.RegisterType<CharacterObject>("NPCCharacter", "NPCCharacters", 16U);
            m.RegisterType<CultureObject>("Culture", "SPCultures", 17U);
            m.RegisterType<SkillObject>("Skill", "Skills", 18U);
            m.RegisterType<Hero>("Hero", "Heroes", 19U);
            m.RegisterType<Clan>("Faction", "Factions", 20U);
            m.RegisterType<Kingdom>("Kingdom", "Kingdoms", 21U);
        }
    }
}
