// Part 005 (ZenneLin), events and UI slice: daily lord-decision events, their popup and outcomes, loose PNG sprites, the
// scene-UI intro, the misty forest zone, saved event counters, background/story dialogs and the old event framework.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Example;
using SandBox;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.Engine.GauntletUI;
using TaleWorlds.GauntletUI.Data;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;
using TaleWorlds.ScreenSystem;
using Xunit;
using ZenneLin.BackgroundMenu.Core;
using ZenneLin.BackgroundMenu.Datas;
using ZenneLin.BackgroundMenu.Screens;
using ZenneLin.BackgroundMenu.ViewModelS;
using ZenneLin.LordDecision.Behaviors;
using ZenneLin.MistyForest.Behaviors;
using ZenneLin.RandomEvents.Behaviors;
using ZenneLin.RandomEvents.RandomEventModule;
using ZenneLin.RandomEvents.RandomEventPoolModule;
using ZenneLin.RandomEvents.StatusModule;
using ZenneLin.RandomEvents.StatusPoolModule;
using ZenneLin.SceneUI;
using ZenneLin.UISystem.Layer;
using ZenneLin.UISystem.ViewModels;

namespace Tests
{
    /// <summary>
    /// Drives the module's event and UI features through a hosted campaign, reaching non-public
    /// types and members by reflection where no public handle exists; several tests also wait on
    /// real wall-clock time between ticks.
    /// </summary>
    public class ZenneLinEventsTests
    {
        /// <summary>
        /// Static and instance, public and non-public, so the helpers below can read private fields
        /// and singletons alike.
        /// </summary>
        private const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        /// <summary>
        /// Prefixes "ZenneLin." and looks the type up in the assembly that holds Achieve;
        /// throwOnError is true, so a misspelled name fails at once instead of yielding null.
        /// </summary>
        private static Type Z(string name) => typeof(Achieve).Assembly.GetType("ZenneLin." + name, true);
        /// <summary>
        /// Tries a field first and falls back to a property; if neither exists, the property lookup
        /// returns null and the GetValue call throws.
        /// </summary>
        private static object Static(string type, string member) => Z(type).GetField(member, All)?.GetValue(null) ?? Z(type).GetProperty(member, All).GetValue(null);
        /// <summary>
        /// Reverses the order of Static: a property first, then a field.
        /// </summary>
        private static object Member(object o, string member) => o.GetType().GetProperty(member, All)?.GetValue(o) ?? o.GetType().GetField(member, All).GetValue(o);
        private static IEnumerable<object> List(object o, string member) => ((IEnumerable)Member(o, member)).Cast<object>();
        /// <summary>
        /// The game state manager keeps a private list of objects asking it to stay disabled; a key
        /// found there means that object is still holding the game paused.
        /// </summary>
        private static bool Paused(object key) => ((IList)typeof(GameStateManager).GetField("_activeStateDisableRequests", All).GetValue(Game.Current.GameStateManager)).Contains(key);
        /// <summary>
        /// Single throws when the layer has no movie of that name or has more than one, so a
        /// duplicate popup fails the test.
        /// </summary>
        private static GauntletMovie Movie(GlobalLayer layer, string name) => ((GauntletLayer)layer.Layer).Movies.Single(m => m.MovieName == name);
        private static TaleWorlds.CampaignSystem.Roster.TroopRoster Roster => MobileParty.MainParty.MemberRoster;

        /// <summary>The main party with men in two stacks of several, gold and morale low enough that no other daily event holds.</summary>
        private static void Party(int men, int gold = 100, float morale = 40f)
        {
            // Integer division splits the men across two stacks, e.g. 21 gives 10 basic troops and
            // 11 of the first upgrade target, 60 gives 30 and 30.
            Roster.AddToCounts(World.Culture.BasicTroop, men / 2);
            Roster.AddToCounts(World.Culture.BasicTroop.UpgradeTargets[0], men - men / 2);
            Hero.MainHero.Gold = gold;
            MobileParty.MainParty.Morale = morale;
        }

        /// <summary>
        /// Ticks day by day, for at most 22 days, until an event popup layer appears and returns
        /// it, or returns null; days holds the day it appeared, or 23 when none came.
        /// </summary>
        private static ZaltavoEventManager TickDaysUntilPopup(Campaign campaign, out int days)
        {
            // Layers that already exist are noted first, so a popup left over from earlier is not
            // taken for the new one.
            var before = ScreenManager.GlobalLayers.ToList();
            for (days = 1; days <= 22; days++)
            {
                // Each pass of the loop is counted as one day.
                campaign.Tick(24f);
                var manager = ScreenManager.GlobalLayers.OfType<ZaltavoEventManager>().FirstOrDefault(g => !before.Contains(g));
                if (manager != null) return manager;
            }
            return null;
        }

        [Fact]
        public void ForestHuntPopupComesWhenDuePausesAndItsChoiceDrawsOneHuntingResultThenCloses()
        {
            Campaign campaign = Host.NewCampaignOnTheMap();
            Party(20);
            // Reuses a registered "meat" item if there is one, otherwise creates it; either way it
            // is marked as food so the hunt can hand it out.
            ItemObject meat = MBObjectManager.Instance.GetObject<ItemObject>("meat") ?? World.Item("meat", ItemObject.ItemTypeEnum.Goods);
            meat.IsFood = true;
            // Puts the party on face 7 and marks that face as forest on the next line, so the
            // forest event's venue applies.
            MobileParty.MainParty.CurrentNavigationFace = new PathFaceRecord(7, 0, 0);
            ((MapScene)campaign.MapSceneWrapper).FaceTerrainTypes[7] = TerrainType.Forest;
            // Set to true here so the test can watch the open popup turn it off and the closing
            // choice turn it back on.
            BannerlordConfig.StopGameOnFocusLost = true;

            ZaltavoEventManager manager = TickDaysUntilPopup(campaign, out int days);
            Assert.NotNull(manager);
            // The forest event comes due somewhere between day 10 and day 20.
            Assert.InRange(days, 10, 20);
            GauntletMovie movie = Movie(manager, "EventUI");
            var view = (EventView)movie.DataSource;
            Assert.Equal(new[] { "Random events", "Forest", "Foods in the Forest" }, new[] { view.Title, view.Venue, view.EventTitle });
            Assert.Equal(new[] { 1 }, view.CriticalityQuantity);
            Assert.Equal(2, view.ButtonEventView.Count);
            Assert.True(Paused(manager));
            // Two application ticks give the popup's own tick the chance to switch off the
            // focus-loss setting while it is shown.
            Host.Module.ApplicationTick(0.05f);
            Host.Module.ApplicationTick(0.05f);
            Assert.False(BannerlordConfig.StopGameOnFocusLost);

            // Counts taken before the choice, so each possible hunting result can be recognised by
            // its difference.
            int men = Roster.TotalManCount, wounded = Roster.TotalWounded;
            movie.ExecuteCommandOn(view.ButtonEventView[0], "Run");
            // Choosing removes the popup, releases its pause, clears its lock, restores the
            // focus-loss setting and leaves no input restriction behind.
            Assert.DoesNotContain(manager, ScreenManager.GlobalLayers);
            Assert.False(Paused(manager));
            Assert.False(manager.Islock);
            Assert.True(BannerlordConfig.StopGameOnFocusLost);
            Assert.Equal(InputUsageMask.Invalid, manager.Layer.InputRestrictions.InputUsageMask);
            // Each check matches one of the three hunting results: 30 meat, one more wounded with
            // nobody lost, or one man lost.
            bool gotMeat = MobileParty.MainParty.ItemRoster.GetItemNumber(meat) == 30;
            bool oneWounded = Roster.TotalManCount == men && Roster.TotalWounded == wounded + 1;
            bool oneLost = Roster.TotalManCount == men - 1;
            // Exactly one result is drawn per choice, never none and never two.
            Assert.Equal(1, new[] { gotMeat, oneWounded, oneLost }.Count(b => b));
            // The last quick message has to name the same result that was drawn.
            Assert.Contains(gotMeat ? "Get 30:meat" : oneWounded ? "is injured in the hunting." : "died in the hunting.", MBInformationManager.QuickInformations.Last());
        }

        [Fact]
        public void RiotPopupComesForABigPartyAndMediatingWoundsMenWhenThingsGetWorseEvenWithFewTroopTypes()
        {
            Campaign campaign = Host.NewCampaignOnTheMap();
            // Sixty men makes the party big enough for the riot event to be the popup that comes.
            Party(60);
            ZaltavoEventManager manager = TickDaysUntilPopup(campaign, out _);
            Assert.NotNull(manager);
            GauntletMovie movie = Movie(manager, "EventUI");
            var view = (EventView)movie.DataSource;
            Assert.Equal("Army riot", view.EventTitle);
            bool worse = false;
            // Presses the mediate button up to 200 times until the "made things worse" result
            // turns up.
            for (int i = 0; i < 200 && !worse; i++)
            {
                // each press of the mediate button draws one of its results
                int men = Roster.TotalManCount, wounded = Roster.TotalWounded, gold = Hero.MainHero.Gold;
                float morale = MobileParty.MainParty.RecentEventsMorale;
                MBInformationManager.QuickInformations.Clear();
                movie.ExecuteCommandOn(view.ButtonEventView[1], "Run");
                string said = MBInformationManager.QuickInformations.Single();
                worse = said.Contains("made things worse");
                // The worse result costs one man, adds four wounded and takes 5 recent-event
                // morale; the big meal costs 10 gold per man, so 600 for 60 men, and adds 5
                // morale.
                if (worse) Assert.Equal((men - 1, wounded + 4, gold, morale - 5f), (Roster.TotalManCount, Roster.TotalWounded, Hero.MainHero.Gold, MobileParty.MainParty.RecentEventsMorale));
                else if (said.Contains("big meal")) Assert.Equal((men, gold - 10 * men, morale + 5f), (Roster.TotalManCount, Hero.MainHero.Gold, MobileParty.MainParty.RecentEventsMorale));
                else Assert.Equal("Nothing happened", said);
            }
            // In 200 presses the worse result must have been drawn at least once.
            Assert.True(worse);

            // the one man who leaves may empty his stack without shifting the wounds onto another stack or past the end
            var behavior = campaign.GetCampaignBehavior<LordDecisionBehaviors>();
            // Adds 1000 to the wounded count of every non-hero stack before the last stack is
            // appended.
            for (int i = 0; i < Roster.GetTroopRoster().Count; i++)
                if (!Roster.GetTroopRoster()[i].Character.IsHero) Roster.AddToCountsAtIndex(i, 0, 1000);
            // Appends a one-man stack at the end of the roster.
            Roster.AddToCounts(World.Troop("lone_recruit", 1), 1);
            int before = Roster.TotalManCount;
            // Calls the worse result directly: the man lost comes out of the one-man last stack,
            // which then leaves the roster.
            behavior.MediationResult2();
            Assert.Equal(before - 1, Roster.TotalManCount);
            Assert.DoesNotContain(Roster.GetTroopRoster(), e => e.Character.StringId == "lone_recruit");
        }

        [Fact]
        public void ManagingTheNobleMessengerWinsAFavourInTheNearestSettlementWhoseClanHasHeroes()
        {
            Campaign campaign = Host.NewCampaignOnTheMap();
            Hero.MainHero.Gold = 1000;
            // A looters clan is registered and given a hideout at the party's own position, so the
            // nearest settlement is one whose clan has no heroes.
            var bandits = MBObjectManager.Instance.RegisterObject(new Clan { StringId = "looters", Name = new TextObject("Looters"), Culture = World.Culture });
            World.NewSettlement("hideout_1", new Hideout(), bandits, MobileParty.MainParty.Position2D);
            // The lord clan's town lies one unit away and is the one the favour should go to.
            World.NewSettlement("castle_1", new Town(), World.LordClan, MobileParty.MainParty.Position2D + new Vec2(1, 0));
            int relation = World.LordClan.Leader.GetRelationWithPlayer();

            // Runs the managing result directly; the lord clan leader's relation rises by 3 and
            // the hero pays 300 of his 1000 gold.
            campaign.GetCampaignBehavior<LordDecisionBehaviors>().ManageResultResult2();
            Assert.Equal(relation + 3, World.LordClan.Leader.GetRelationWithPlayer());
            Assert.Equal(700, Hero.MainHero.Gold);
        }

        [Fact]
        public void EventUIPngsAreSpritesAfterModuleLoadAndTheOtherLoadersTakeANamedFileOrSizedEntries()
        {
            Host.NewCampaignOnTheMap();
            // Every PNG of the event UI must be registered under its own name once the module has
            // loaded.
            string[] names = { "ui_fdsw_img_chc_001", "ui_background_1", "ui_background_3", "cavalry_1", "cavalry_2", "cavalry_3", "grass_1", "grass_2", "grass_3", "grass_4", "grass_5", "flower_1" };
            foreach (string name in names)
            {
                Assert.Equal(name, UIResourceManager.SpriteData.SpriteNames[name].Name);
                Assert.True(UIResourceManager.SpriteData.SpriteCategories[name].IsLoaded);
                // The sprite part and its texture are both one pixel wide for each of these
                // images.
                Assert.Equal((1, 1), (UIResourceManager.SpriteData.SpritePartNames[name].Width, UIResourceManager.SpriteData.SpritePartNames[name].Texture.Width));
            }
            Assert.True(UIResourceManager.BrushFactory.InitializeCount > 0);

            // Module asset folder that the PNG loader reads from by folder name.
            string root = BasePath.Name + "Modules/TheLandOfZaltavo/AssetSources/";
            // The loader is a singleton reached through its Instance member.
            object loader = Static("UISystem.UILoadPNGPackage.LoadPNGUtils", "Instance");
            try
            {
                Directory.CreateDirectory(root + "EventsTestA");
                Directory.CreateDirectory(root + "EventsTestB");
                // Both folders get a copy of an existing event PNG so the two loader overloads
                // have a real file to read.
                File.Copy(root + "EventUI/flower_1.png", root + "EventsTestA/events_test_a.png", true);
                File.Copy(root + "EventUI/flower_1.png", root + "EventsTestB/events_test_b.png", true);
                // The two-string overload takes a folder and a file name and registers a sprite
                // under that file name.
                loader.GetType().GetMethod("LoadPNG", new[] { typeof(string), typeof(string) }).Invoke(loader, new object[] { "EventsTestA", "events_test_a" });
                // Each sized entry gives a width and height, the name the part is registered
                // under, a sheet position, a sheet count and a sheet id.
                var sized = new[] { (width: 40, height: 20, xmluseName: "events_test_b_part", sheetX: 0, sheetY: 0, spriteSheetCount: 1, sheetID: 1) };
                // The overload is picked by the tuple array's own type, since its parameter type
                // cannot be written out by hand.
                loader.GetType().GetMethod("LoadPNG", new[] { typeof(string), sized.GetType() }).Invoke(loader, new object[] { "EventsTestB", sized });
            }
            finally
            {
                // The folders are removed even when a load throws; the checks come after, because
                // the sprites stay registered once loaded.
                Directory.Delete(root + "EventsTestA", true);
                Directory.Delete(root + "EventsTestB", true);
            }
            Assert.Equal(1, UIResourceManager.SpriteData.SpriteNames["events_test_a"].Width);
            // The sized entry sets the part to 40 wide and the sprite to 20 high, whatever size
            // the copied image has.
            Assert.Equal((40, 20), (UIResourceManager.SpriteData.SpritePartNames["events_test_b_part"].Width, UIResourceManager.SpriteData.SpriteNames["events_test_b"].Height));
        }

        /// <summary>
        /// Runs the whole scene intro once, checking each stage from start to close; it sleeps on
        /// wall-clock time, so it takes about nine seconds.
        /// </summary>
        private static void RunIntro(Action action)
        {
            Achieve.SceneUIOne(action);
            // The manager is found by type name, because its type is not referenced directly here.
            GlobalLayer manager = ScreenManager.GlobalLayers.Single(g => g.GetType().Name == "SceneUIManager");
            object view = Movie(manager, "SceneUI").DataSource;
            Assert.True(Paused(manager));
            Assert.Equal("ui_background_1", Member(List(view, "BackgroundView").Single(), "PngName"));
            // The moving layers come in this order, after the single background layer.
            Assert.Equal(new[] { "ui_background_3", "cavalry_3", "grass_5", "cavalry_2", "cavalry_1", "flower_1", "grass_4", "grass_3", "grass_2", "grass_1" }, List(view, "DynamicView").Select(d => (string)Member(d, "PngName")));
            var lines = List(view, "TextObjectView").ToList();
            // A line is a list of characters; joining their texts gives the poem line, which
            // depends on the language set by the caller.
            Assert.Equal("Ants cause trouble and heaven also hurts", string.Concat(List(lines[0], "Text").Select(c => (string)Member(c, "Text"))));
            Assert.Equal((180, 60), ((int)Member(lines[0], "X"), (int)Member(lines[0], "Y")));
            // No character is shown before the dialog box has been passed.
            Assert.DoesNotContain(lines.SelectMany(l => List(l, "Text")), c => (bool)Member(c, "IsDisplay"));

            Host.Module.ApplicationTick(0.05f);
            // Waits on real time so that the next tick opens the dialog box.
            Thread.Sleep(2800);
            Host.Module.ApplicationTick(0.05f);
            GauntletMovie box = Movie(ScreenManager.GlobalLayers.Single(g => g.GetType().Name == "DialogBoxManager"), "DialogBox");
            Assert.StartsWith("The vibration of the earth", (string)Member(box.DataSource, "Text"));
            // Four continues take the dialog box through its pages and close it.
            for (int i = 0; i < 4; i++) box.ExecuteCommand("ExecuteContinue");
            // Leaves time for the character reveal to start.
            Thread.Sleep(700);
            Assert.Contains(lines.SelectMany(l => List(l, "Text")), c => (bool)Member(c, "IsDisplay"));
            object last = List(lines[3], "Text").Last();
            // the reveal shows a character every 0.42 s; show the last one now
            last.GetType().GetProperty("IsDisplay").SetValue(last, true);
            Host.Module.ApplicationTick(0.05f);
            Input.Click(InputKey.LeftMouseButton);
            // A click just after the reveal ends does not skip yet: the intro stays open and is
            // not skippable.
            Host.Module.ApplicationTick(0.05f);
            Assert.False((bool)Member(view, "IsSkippable"));
            Assert.Contains(manager, ScreenManager.GlobalLayers);
            // After about five more seconds the intro becomes skippable, and the next click closes
            // it and releases the pause.
            Thread.Sleep(5300);
            Host.Module.ApplicationTick(0.05f);
            Assert.True((bool)Member(view, "IsSkippable"));
            Input.Click(InputKey.LeftMouseButton);
            Host.Module.ApplicationTick(0.05f);
            Assert.DoesNotContain(manager, ScreenManager.GlobalLayers);
            Assert.False(Paused(manager));
        }

        [Fact]
        public void SceneIntroRevealsItsPoemSkipsAfterTheRevealAndOnFinishRunsTheCallbackOrTheKnightConversation()
        {
            Campaign campaign = Host.NewCampaignOnTheMap();
            // The poem text checked in RunIntro is the English one.
            BannerlordConfig.Language = "English";
            var talkedTo = new List<string>();
            var owner = new object();
            // Records every ended conversation under the owner, so the listener can be removed at
            // the end.
            CampaignEvents.ConversationEnded.AddNonSerializedListener(owner, (CharacterObject character) => talkedTo.Add(character.StringId));
            Func<bool> talking = () => campaign.ConversationManager.IsConversationInProgress;
            int called = 0;
            // With a callback the intro runs it once on close and starts no conversation.
            RunIntro(() => called++);
            Assert.Equal(1, called);
            Assert.False(talking());
            Assert.Empty(talkedTo);
            // Without a callback the count stays at 1 and the knight leader conversation starts
            // instead.
            RunIntro(null);
            Assert.Equal(1, called);
            // The conversation may still be running or may already have ended, so either place is
            // checked for the knight leader.
            Assert.Equal("story_zaltavo_knight_leader", talking() ? campaign.ConversationManager.OneToOneConversationCharacter.StringId : talkedTo.Single());
            campaign.ConversationManager.EndConversation();
            CampaignEvents.ConversationEnded.ClearListeners(owner);
        }

        [Fact]
        public void MistyForestOpensItsMissionRefusesToLeaveAndALostRunSendsTheHeroBackAtOneHitPoint()
        {
            Host.NewCampaignOnTheMap();
            // The misty forest data has to exist before the zone can be entered.
            Assert.NotNull(Static("MistyForest.Globals.GlobalDatas", "MistyForest"));
            cs.EnterMistyForest();
            Mission mission = Mission.Current;
            Assert.Equal("mistyforest_001", mission.SceneName);
            Assert.Contains("You entered the Banish Land.", InformationManager.Messages.Select(m => m.Information));
            Host.Module.ApplicationTick(0.05f);
            // The main agent appears at this fixed position on the first tick.
            Assert.Equal((529f, 630f, 41f), (Agent.Main.Position.x, Agent.Main.Position.y, Agent.Main.Position.z));
            // The zone sets its own fog density and advanced fog value.
            Assert.Equal((500f, -38f), (mission.Scene.FogDensity, mission.Scene.FogAdvanced.z));

            // Leaving is refused while monsters remain: the request returns false, a quick message
            // is shown and the mission stays current.
            Assert.False(mission.RequestEndMission());
            Assert.Contains("你需要击杀怪物", MBInformationManager.QuickInformations.Last());
            Assert.Same(mission, Mission.Current);

            // Dropping the agent to zero health loses the run; answering yes to the inquiry that
            // follows ends the mission.
            Agent.Main.Health = 0f;
            InformationManager.AnswerInquiry(true);
            Assert.True(mission.MissionEnded);
            // The hero comes back to the map with 1 hit point.
            Assert.Equal(1, Hero.MainHero.HitPoints);
        }

        [Fact]
        public void SavedEventCountdownsComeBackOnLoad()
        {
            Campaign campaign = Host.NewCampaignOnTheMap();
            Party(20);
            // Five days pass, so the riot countdown has counted 5.
            campaign.Tick(24f * 5);
            // Read again after loading, because loading puts new objects into the saved list.
            Func<object> riot = () => ((IEnumerable)Static("NewRandomEvents.Globals.SaveGlobals", "MyRandomEventBase")).Cast<object>().Last(e => (string)Member(e, "Id") == "ArmyRiot");
            object before = riot();
            int interval = (int)Member(before, "IntervalTime");
            // The countdown length is drawn between 10 and 20 days.
            Assert.InRange(interval, 10, 20);
            Assert.Equal(5, (int)Member(before, "IntervalTimeCount"));

            var save = Host.Module.SaveCampaign();
            Host.Module.EndGame();
            Host.Module.LoadCampaign(save);
            object after = riot();
            // A different object after loading, but with the same length and the same count.
            Assert.NotSame(before, after);
            Assert.Equal((interval, 5), ((int)Member(after, "IntervalTime"), (int)Member(after, "IntervalTimeCount")));
        }

        [Fact]
        public void BackgroundDialogHandsTheTypedTextOnAndStoryDialogRunsItsNegativeActionBothReleasingThePause()
        {
            Host.NewCampaignOnTheMap();
            ScreenBase map = ScreenManager.TopScreen;
            string typed = null;
            // The inquiry carries a text input; the action receives whatever was typed.
            BackgroundMenuEvent.AddOnShowInquiry(new BackgroundMenuInquiryData("Name", "Name your banner", "ui_background_1", true, true, "Done", "Back", (Action<string>)(text => typed = text), null), false);
            Assert.IsType<BackgroundMenuBaseScreen>(ScreenManager.TopScreen);
            GauntletMovie movie = ((GauntletLayer)ScreenManager.TopScreen.Layers.Single()).Movies.Single(m => m.MovieName == "BackgroundMenu");
            var vm = (BackgroundMenuItemVM)movie.DataSource;
            // The open background menu holds the pause under its view model.
            Assert.True(Paused(vm));
            vm.InputText = "Zaltavo";
            // The cancel command still hands the typed text to the action, pops the screen and
            // releases the pause.
            movie.ExecuteCommand("ExecuteCancelProcess");
            Assert.Equal("Zaltavo", typed);
            Assert.Same(map, ScreenManager.TopScreen);
            Assert.False(Paused(vm));

            bool accepted = false, declined = false;
            // Story menu data with separate accept and decline actions.
            BackgroundMenuEvent.AddOnStoryMenu(new BackgroundMenuInquiryData("Story", "Go on?", "ui_background_1", true, true, "Go", "Stay", (Action)(() => accepted = true), () => declined = true), true);
            Assert.IsType<StoryMenuItemBaseScreen>(ScreenManager.TopScreen);
            movie = ((GauntletLayer)ScreenManager.TopScreen.Layers.Single()).Movies.Single(m => m.MovieName == "StoryMenu");
            Assert.True(Paused(movie.DataSource));
            // This command runs only the decline action here, then returns to the map and releases
            // the pause.
            movie.ExecuteCommand("ExecuteProcess");
            Assert.Equal((false, true), (accepted, declined));
            Assert.Same(map, ScreenManager.TopScreen);
            Assert.False(Paused(movie.DataSource));
        }

        [Fact]
        public void OldStatusPoolRunsItsStatusesDailyUntilTheirEventsAndTheStatusEnd()
        {
            var ran = new List<string>();
            // The pool's runner calls EventResults on every event passed to it.
            var pool = new RandomEventPool("pool", events => events.ToList().ForEach(e => e.EventResults()));
            pool.AddRandomEvents(new RandomEvent("event", 100, 2, () => ran.Add("event")));
            // The status records each judgment and lets the pool work out its percentages.
            var status = new Status("status", pool, met => ran.Add("judged " + met), p => p.PercentageCalculation());
            // The behaviour reads the static day pool, so it is replaced with a fresh one holding
            // only this status.
            RandomEventsBehaviors.statusPoolDay = new StatusPool("day");
            RandomEventsBehaviors.statusPoolDay.AddStatusBases(status);
            var behaviour = new RandomEventsBehaviors();
            // Over three days the status is judged daily and the event runs on the first two only,
            // after which the pool is empty.
            for (int i = 0; i < 3; i++) behaviour.Day();
            Assert.Equal(new[] { "judged False", "event", "judged False", "event", "judged False" }, ran);
            Assert.Empty(pool.randomEvents);
            // With the end flag set, the next two days add a single entry in all, and the day pool
            // then has no judgment conditions left.
            status._conditionsEnd = true;
            behaviour.Day();
            behaviour.Day();
            Assert.Equal(6, ran.Count);
            Assert.Empty(RandomEventsBehaviors.statusPoolDay.GetJudgmentConditions());
        }
    }
}
