// Part 005 (ZenneLin), core slice: module start, behaviours, deferred actions, dialog boxes, campaign end, the first-night intro
// mission with its camera effects, the component relay and this slice's Harmony patches, through the module as the example starts it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Example;
using Helpers;
using SandBox;
using SandBox.View.Map;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.CampaignSystem.ViewModelCollection.Inventory;
using TaleWorlds.Core;
using TaleWorlds.Core.ViewModelCollection;
using TaleWorlds.Engine.GauntletUI;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.ModuleManager;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;
using TaleWorlds.ScreenSystem;
using Xunit;
using ZenneLin.CameraControlSystem;
using ZenneLin.DialogBox.Core;
using ZenneLin.Utils;

namespace Tests
{
    public class ZenneLinCoreTests
    {
        /// <summary>
        /// Binding flags that reach public and non-public, static and instance members, so the
        /// helpers below can read private state of the part's types.
        /// </summary>
        private const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        /// <summary>
        /// Resolves a type by its name relative to the ZenneLin namespace in the assembly that
        /// holds Invoke; passing true makes a wrong name throw instead of returning null.
        /// </summary>
        private static Type Z(string name) => typeof(Invoke).Assembly.GetType("ZenneLin." + name, true);
        /// <summary>
        /// Reads a static field first and falls back to a static property of the same name, so a
        /// test can name a member without knowing which kind it is.
        /// </summary>
        private static object Static(string type, string member) => Z(type).GetField(member, All)?.GetValue(null) ?? Z(type).GetProperty(member, All).GetValue(null);
        /// <summary>
        /// Instance counterpart of Static: field first, then property, looked up on the object's
        /// runtime type.
        /// </summary>
        private static object Member(object o, string member) => o.GetType().GetField(member, All)?.GetValue(o) ?? o.GetType().GetProperty(member, All).GetValue(o);

        /// <summary>
        /// Advances the module in fixed 0.05-second steps; the step count is the rounded quotient,
        /// so 5.2 seconds gives 104 ticks, and anything under 0.025 seconds gives none.
        /// </summary>
        private static void Tick(float seconds)
        {
            for (int i = 0; i < (int)Math.Round(seconds / 0.05f); i++) Host.Module.ApplicationTick(0.05f);
        }

        private static Box DialogBox()
        {
            // Single throws unless exactly one global layer of that type exists, which keeps a
            // test from silently reading another layer's movie.
            var layer = (GauntletLayer)ScreenManager.GlobalLayers.Single(g => g.GetType().Name == "DialogBoxManager").Layer;
            return new Box(layer.Movies.Single(m => m.MovieName == "DialogBox"));
        }

        /// <summary>
        /// One tick lets anything already queued appear, then continue is pressed until the box
        /// hides, capped at 50 presses so a box that never hides cannot hang the test.
        /// </summary>
        private static Box FreshDialogBox()
        {
            Host.Module.ApplicationTick(0.05f);
            Box box = DialogBox();
            for (int i = 0; i < 50 && box.IsVisible; i++) box.GoOn();
            return box;
        }

        /// <summary>A campaign whose character creation has just ended: the first night is open and not ticked yet.</summary>
        private static Campaign CampaignAtTheFirstNight()
        {
            Host.NewCampaign();
            Mission.Current?.EndMission();
            return Host.Module.StartCampaign(World.Build);
        }

        /// <summary>
        /// Thin wrapper that reads the dialog movie's data source by reflection; each property read
        /// throws if the member is missing or has another type.
        /// </summary>
        private sealed class Box
        {
            private readonly TaleWorlds.GauntletUI.Data.GauntletMovie _movie;
            public Box(TaleWorlds.GauntletUI.Data.GauntletMovie movie) { _movie = movie; }
            public bool IsVisible => (bool)Member(_movie.DataSource, "IsVisible");
            public string Text => (string)Member(_movie.DataSource, "Text");
            public string Speaker => (string)Member(_movie.DataSource, "Speaker");
            /// <summary>
            /// Runs the same command the continue button sends, so callbacks and queue advance
            /// happen exactly as for a player click.
            /// </summary>
            public void GoOn() => _movie.ExecuteCommand("ExecuteContinue");
        }

        [Fact]
        public void ModuleLoadSetsTheMapCameraLimitAndPatchesTheMapCameraAndTheDistanceCachePath()
        {
            Host.NewCampaign();
            // The limit is already set after loading, before any camera is computed.
            Assert.Equal(new Vec2(850f, 850f), HarmonyComputeMapCamera.vec2);
            Vec3 target = new Vec3(900f, 100f, 0f);
            Vec2 ideal = new Vec2(1000f, 0f);
            // Target x 900 and ideal x 1000 both lie past the 850 limit; the asserts expect both
            // to end at 850, the y values to end at 150 in frame and ideal alike, and the height
            // to be 12.
            MatrixFrame frame = MapScreen.Instance.ComputeMapCamera(ref target, 0f, 0f, 10f, ref ideal);
            Assert.Equal(850f, frame.origin.x, 3);
            Assert.Equal(150f, frame.origin.y, 3);
            Assert.Equal(12f, frame.origin.z, 3);
            Assert.Equal(new Vec2(850f, 150f), ideal);
            // The cache path is redirected to a file inside the TheLandOfZaltavo module folder.
            Assert.Equal(ModuleHelper.GetModuleFullPath("TheLandOfZaltavo") + "ModuleData/settlements_distance_cache.bin", new SettlementPositionScript().SettlementsDistanceCacheFilePath);
        }

        [Fact]
        public void CampaignStartRegistersThePartsBehavioursInOrder()
        {
            Campaign campaign = Host.NewCampaign();
            // Only behaviours whose namespace starts with ZenneLin are kept, so engine behaviours
            // do not affect the comparison.
            var names = campaign.CampaignBehaviorManager.Behaviors.Select(b => b.GetType().FullName).Where(n => n.StartsWith("ZenneLin.")).ToList();
            // Sequence equality checks order as well as membership, so reordering the
            // registrations breaks this test.
            Assert.Equal(new[]
            {
                "ZenneLin.NewCreateMyWarband.Behaviors.CreateMyWarbandBaseBehaviors", "ZenneLin.NewBanditSystem.CreateNewBanditModule.Behaviors.CreateNewBanditBehaviors",
                "ZenneLin.CampaignBehaviors.TryTry", "ZenneLin.LordDecision.Behaviors.LordDecisionBehaviors", "ZenneLin.NewRandomEvents.Behaviors.SaveBehaviors",
                "ZenneLin.MistyForest.Behaviors.MistyForestStartLoadBehavior", "ZenneLin.InstanceZonesSystem.Save.Globals.SaveBehaviors", "ZenneLin.MistyForest.Behaviors.cs"
            }, names);
        }

        [Fact]
        public void DeferredActionsRunOnceOnTheNextTickInOrderAndNullIsDropped()
        {
            Host.NewCampaign();
            Mission.Current?.EndMission();
            // The queue is a public static method, so it is invoked with a null target.
            MethodInfo queue = Z("SubModule").GetMethod("ExecuteActionOnNextTick");
            var ran = new List<int>();
            queue.Invoke(null, new object[] { (Action)(() => ran.Add(1)) });
            // A null action is queued between two real ones; the tick below must neither throw nor
            // leave a gap, and the two others still run in order.
            queue.Invoke(null, new object[] { null });
            queue.Invoke(null, new object[] { (Action)(() => ran.Add(2)) });
            // Queuing alone runs nothing; work waits for the next application tick.
            Assert.Empty(ran);
            Host.Module.ApplicationTick(0.05f);
            Assert.Equal(new[] { 1, 2 }, ran);
            // An action that queues another while it runs: the inner one must wait for the
            // following tick, not run in the same pass, which the next two ticks confirm.
            queue.Invoke(null, new object[] { (Action)(() => queue.Invoke(null, new object[] { (Action)(() => ran.Add(3)) })) });
            Host.Module.ApplicationTick(0.05f);
            Assert.Equal(new[] { 1, 2 }, ran);
            Host.Module.ApplicationTick(0.05f);
            Assert.Equal(new[] { 1, 2, 3 }, ran);
        }

        [Fact]
        public void DialogBoxesShowOneAfterAnotherAndRunTheirCallbackWhenThePlayerGoesOn()
        {
            Host.NewCampaign();
            Mission.Current?.EndMission();
            Box box = FreshDialogBox();
            var answers = new List<string>();
            // The first box has a speaker and a callback; the second has neither, and the third
            // comes from another thread with a negative second argument and no speaker.
            DialogBoxEvent.AddDialogBox(new TextObject("{=x1}First"), 0, CharacterObject.Find("story_caravan_master"), "", done => answers.Add("first " + done));
            DialogBoxEvent.AddDialogBox(new TextObject("{=x2}Second"));
            var thread = new Thread(() => DialogBoxEvent.AddDialogBox(new TextObject("Third"), -7, null, "", done => answers.Add("third " + done)));
            thread.Start();
            // Join guarantees the third box is queued before the asserts, so ordering does not
            // depend on thread timing.
            thread.Join();
            // Adding a box does not show it; the display happens on the next tick.
            Assert.False(box.IsVisible);
            Host.Module.ApplicationTick(0.05f);
            Assert.True(box.IsVisible);
            Assert.Equal("First", box.Text);
            Assert.Equal(CharacterObject.Find("story_caravan_master").Name.ToString(), box.Speaker);
            Assert.Empty(answers);
            // Continuing runs the callback with true and shows the next queued box at once, with
            // no tick in between.
            box.GoOn();
            Assert.Equal(new[] { "first True" }, answers);
            Assert.Equal("Second", box.Text);
            // A box without a speaker shows an empty speaker name.
            Assert.Equal("", box.Speaker);
            box.GoOn();
            Assert.Equal("Third", box.Text);
            box.GoOn();
            // Only two answers exist because the second box had no callback.
            Assert.Equal(new[] { "first True", "third True" }, answers);
            Assert.False(box.IsVisible);
            // Continuing on a hidden box, then ticking, must not show anything or call a callback
            // again.
            box.GoOn();
            Host.Module.ApplicationTick(0.05f);
            Assert.False(box.IsVisible);
            Assert.Equal(2, answers.Count);
        }

        [Fact]
        public void CampaignEndClearsTheSavedGlobalsTheRelayDeviceAndTheScenePresetStatics()
        {
            Host.NewCampaign();
            // References are taken before EndGame so the asserts can tell a replaced collection
            // from one cleared in place.
            var relay = Static("ComponentSystem.Example.RelayDeviceExample", "Instance");
            var componentizations = (IDictionary)Member(relay, "ComponentizationFunctions");
            Assert.NotEmpty(componentizations);
            var events = (IList)Static("NewRandomEvents.Globals.SaveGlobals", "MyRandomEventBase");
            var zones = (IDictionary)Static("InstanceZonesSystem.Save.Globals.SaveGlobals", "saveFunctions");
            // The preset's statics are set to non-default values so the reset after EndGame can be
            // seen.
            Z("ScenePresetMissionLogics.FirstScenePreset").GetField("flag10").SetValue(null, true);
            Z("ScenePresetMissionLogics.FirstScenePreset").GetField("i").SetValue(null, 7);
            ((IList)Static("ScenePresetMissionLogics.FirstScenePreset", "CoordinatePoints")).Add(Vec3.Zero);
            Host.Module.EndGame();
            // The random-event list and the zone save dictionary are replaced by new empty
            // instances, while the relay's dictionary is the same object emptied in place.
            Assert.NotSame(events, Static("NewRandomEvents.Globals.SaveGlobals", "MyRandomEventBase"));
            Assert.Empty((IList)Static("NewRandomEvents.Globals.SaveGlobals", "MyRandomEventBase"));
            Assert.NotSame(zones, Static("InstanceZonesSystem.Save.Globals.SaveGlobals", "saveFunctions"));
            Assert.Empty((IDictionary)Static("InstanceZonesSystem.Save.Globals.SaveGlobals", "saveFunctions"));
            Assert.Empty(componentizations);
            Assert.False((bool)Static("ScenePresetMissionLogics.FirstScenePreset", "flag10"));
            // flag13 is expected true after the reset, while flag10 and i are expected false and
            // zero.
            Assert.True((bool)Static("ScenePresetMissionLogics.FirstScenePreset", "flag13"));
            Assert.Equal(0, (int)Static("ScenePresetMissionLogics.FirstScenePreset", "i"));
            Assert.Empty((IList)Static("ScenePresetMissionLogics.FirstScenePreset", "CoordinatePoints"));
        }

        [Fact]
        public void FirstNightIntroRunsFromCharacterCreationThroughTheNightAttackToThePlayersFall()
        {
            Campaign campaign = CampaignAtTheFirstNight();
            // Besides clearing old boxes, this performs the first tick of the intro mission.
            Box box = FreshDialogBox();
            Mission mission = Mission.Current;
            Assert.Equal("zaltavo_first_night", mission.SceneName);
            var names = mission.MissionBehaviors.Select(b => b.GetType().Name).ToList();
            var added = new[] { "SpawnAgent", "AddAdditionalMissionBehaviourView", "RotateSwing", "FadeOutAndIn", "FadeOut", "FadeIn", "EyePerspective", "SpecialEffectController", "OriginalCamera", "SmoothMovement",
                "PointToPointRotationAndMovement", "RotateSwingCoordinateVersion", "FollowTheCamera", "TeleportCamera", "AgentControllerSwitch", "MyMissionConversationHandler", "FirstScenePreset", "FirstScenePresetCamera" };
            // Filtering the mission's names through the list keeps mission order, so this checks
            // that each added behaviour appears once and in this order.
            Assert.Equal(added, names.Where(n => added.Contains(n)));
            MissionLogic preset = mission.MissionLogics.Single(l => l.GetType().Name == "FirstScenePreset");

            Assert.NotNull(Agent.Main);
            // Single requires exactly one caravan master, and he must be using a scene object from
            // the start.
            Agent master = mission.Agents.Single(a => a.Character?.StringId == "story_caravan_master");
            Assert.NotNull(master.CurrentlyUsedGameObject);
            // Two guards stand with no controller; the last one in agent order holds the mug in
            // its first weapon slot.
            Assert.Equal(2, mission.Agents.Count(a => a.Character?.StringId == "story_first_night_caravan_guard" && a.Controller == Agent.ControllerType.None));
            Agent drinker = mission.Agents.Last(a => a.Character?.StringId == "story_first_night_caravan_guard");
            Assert.Equal("test_mug", drinker.Equipment[EquipmentIndex.Weapon0].Item.StringId);
            // Leaving is refused with no inquiry, and the player is told to continue instead.
            Assert.True(preset.OnEndMissionRequest(out bool canLeave) == null && !canLeave);
            Assert.Equal("Please Continue", MBInformationManager.QuickInformations.Last());

            // Pressing F and one tick are expected to open the conversation; the loop then picks
            // the first option until it ends, capped at 50 choices.
            Input.Press(InputKey.F);
            Tick(0.05f);
            var talk = campaign.ConversationManager;
            for (int i = 0; i < 50 && talk.IsConversationInProgress; i++) talk.ChoosePlayerOption(talk.CurrentPlayerOptions[0].Id);
            Assert.False(talk.IsConversationInProgress);
            // After four more ticks the camera is third person under a custom camera, and the
            // player now also holds a mug.
            Tick(0.2f);
            Assert.False(mission.CameraIsFirstPerson);
            Assert.NotNull(mission.MissionScreen.CustomCamera);
            Assert.Equal("test_mug", Agent.Main.Equipment[EquipmentIndex.Weapon0].Item.StringId);
            Assert.StartsWith("Ha ha ha,Player,Stop listening", box.Text);
            box.GoOn();
            // Going on from the first box hides the battle UI for the cutscene that follows.
            Assert.True(BannerlordConfig.HideBattleUI);
            Assert.Equal("Cheers!", box.Text);
            box.GoOn();

            // About 104 ticks in: the drinking guard is left at 1 health, the music theme is cast
            // value 35 and 140 riders are on the field.
            Tick(5.2f);
            Assert.Equal(1f, drinker.Health);
            Assert.Equal((MusicTheme)35, MBMusicManager.Current.CurrentTheme);
            Assert.Equal(140, mission.Agents.Count(a => a.Character?.StringId == "story_slave_bandit_rider"));
            // About 320 more ticks leave 30 riders, and the charge line waits for the player.
            Tick(16f);
            Assert.Equal(30, mission.Agents.Count(a => a.Character?.StringId == "story_slave_bandit_rider"));
            Assert.Equal("Everyone, charge!", box.Text);
            box.GoOn();
            // About 170 ticks later archers and fighters together number 50.
            Tick(8.5f);
            Assert.Equal(50, mission.Agents.Count(a => a.Character?.StringId == "story_first_night_archer" || a.Character?.StringId == "story_slave_bandit_fighter"));
            Assert.StartsWith("Robber!", box.Text);
            // Leaving the last cutscene box restores the battle UI, player control and the normal
            // mission camera.
            box.GoOn();
            Assert.False(BannerlordConfig.HideBattleUI);
            Assert.Equal(Agent.ControllerType.Player, Agent.Main.Controller);
            Assert.Null(mission.MissionScreen.CustomCamera);
            // While enemies live, leaving is still refused, now with the surrounded message.
            Assert.True(preset.OnEndMissionRequest(out canLeave) == null && !canLeave);
            Assert.StartsWith("You're surrounded", MBInformationManager.QuickInformations.Last());
            // ToList takes a copy, so agents dying during the loop do not change the collection
            // being walked.
            foreach (Agent enemy in mission.PlayerEnemyTeam.ActiveAgents.ToList()) enemy.Die(new Blow(-1));
            // With every enemy dead, the same request now allows leaving.
            preset.OnEndMissionRequest(out canLeave);
            Assert.True(canLeave);
            Assert.StartsWith("You resisted", MBInformationManager.QuickInformations.Last());

            // About 84 ticks after the player falls, an inquiry titled You Are Down opens;
            // accepting it ends the mission.
            Agent.Main.Die(new Blow(-1));
            Tick(4.2f);
            Assert.Equal("You Are Down", ((InquiryData)InformationManager.ActiveInquiry).TitleText);
            InformationManager.AnswerInquiry(true);
            Assert.True(mission.MissionEnded);
            // EndGame resets the part's statics so later tests start clean.
            Host.Module.EndGame();
        }

        [Fact]
        public void CameraEffectsRunQueuedStepsOneAfterAnotherAndTheCameraMovesArePlainFrameMaths()
        {
            CampaignAtTheFirstNight();
            Mission mission = Mission.Current;
            // One tick lets the intro mission settle before the effect queue is driven by hand.
            Tick(0.05f);
            var controller = mission.GetMissionBehavior<ZenneLin.SpecialEffectTemplates.SpecialEffectController>();
            var glide = (ZenneLin.SpecialEffectTemplates.AbstractSpecialEffectTemplate)mission.MissionBehaviors.Single(b => b.GetType().Name == "PointToPointRotationAndMovement");
            var target = new Vec3(10f, 0f, 0f);
            // Three queued steps: switch the player to AI control, then two glides on the same
            // template, the last toward (10,0,0) with an identity rotation.
            controller.SpecialEffectLinearControl(
                new AbstractSpecialEffectTemplateStruct(mission.GetMissionBehavior<ZenneLin.SpecialEffectTemplates.AgentControllerSwitch>(), Agent.Main, Agent.ControllerType.AI),
                new AbstractSpecialEffectTemplateStruct(glide, 0.5f, default(MatrixFrame)),
                new AbstractSpecialEffectTemplateStruct(glide, target, Mat3.Identity));
            // One tick is enough for the first step, so the controller switch shows at once.
            Tick(0.05f);
            Assert.Equal(Agent.ControllerType.AI, Agent.Main.Controller);
            // After 40 more ticks the trigger is off, meaning the queue has drained, and the
            // camera has reached the target within 0.1.
            Tick(2f);
            Assert.False(controller.trigger);
            Assert.True(controller.controlCamera.Frame.origin.Distance(target) < 0.1f);

            MatrixFrame frame = MatrixFrame.Identity;
            // With the identity rotation, elevate moves along z, advance along y and strafe along
            // x, so 2, 3 and 4 give (4,3,2).
            HorizontalMove.Move(ref frame, 2f, CameraMoveEnum.ELEVATE);
            HorizontalMove.Move(ref frame, 3f, CameraMoveEnum.ADVANCE);
            HorizontalMove.Move(ref frame, 4f, CameraMoveEnum.STRAFE);
            Assert.Equal(new Vec3(4f, 3f, 2f), frame.origin);
            // A quarter turn about the up axis turns the forward vector (0,1,0) into (-1,0,0).
            RotationalMove.Move(ref frame, MathF.PI / 2f, Vec3.Up);
            Assert.True(frame.rotation.f.Distance(new Vec3(-1f, 0f, 0f)) < 0.001f);
            Host.Module.EndGame();
        }

        [Fact]
        public void RelayDeviceParksAComponentUntilItsComponentizationRegistersAndRebindsItsEvents()
        {
            Host.NewCampaign();
            var relay = Static("ComponentSystem.Example.RelayDeviceExample", "Instance");
            // Component and zone share the id 99, which is the key the relay uses to pair them.
            object component = Activator.CreateInstance(Z("InstanceZonesSystem.Components.MonsterSystemComponentPackage.MonsterSystemComponent"), "monsters", 99);
            object zone = Activator.CreateInstance(Z("InstanceZonesSystem.Realization.InstanceZones"), "zone", 99);
            var componentType = component.GetType();
            int fired = 0;
            // The handler is attached to the component before registration, to show that it
            // survives rebinding.
            componentType.GetEvent("GameOver").AddEventHandler(component, (Action)(() => fired++));
            MethodInfo registerComponent = relay.GetType().GetMethod("RegistrationComponent");
            // The registration method takes a typed array, so ConvertTo builds one of the
            // parameter's element type.
            registerComponent.Invoke(relay, new object[] { ConvertTo(new[] { component }, registerComponent.GetParameters()[0].ParameterType) });
            // With no matching zone yet, the component waits under its id and has no base.
            Assert.True(((IDictionary)Member(relay, "Components")).Contains(99));
            Assert.Null(Member(component, "ComponentizationBase"));
            MethodInfo registerComponentization = relay.GetType().GetMethod("RegistrationComponentizationFunction");
            // Registering the zone with the same id binds the waiting component, removes it from
            // the waiting dictionary and makes it findable by type.
            registerComponentization.Invoke(relay, new object[] { ConvertTo(new[] { zone }, registerComponentization.GetParameters()[0].ParameterType) });
            Assert.False(((IDictionary)Member(relay, "Components")).Contains(99));
            Assert.Same(zone, Member(component, "ComponentizationBase"));
            Assert.Same(component, zone.GetType().GetMethod("FindComponent").MakeGenericMethod(componentType).Invoke(zone, null));
            // The event field sits on the zone's base type; invoking it reaches the component's
            // handler exactly once, showing the event was rebound.
            var over = (Delegate)zone.GetType().BaseType.GetField("GameOver", All).GetValue(zone);
            over.DynamicInvoke();
            Assert.Equal(1, fired);
            Host.Module.EndGame();
        }

        /// <summary>
        /// Builds an array of the element type of arrayType because Invoke will not convert an
        /// object array into another array type; SetValue throws if an item does not fit.
        /// </summary>
        private static Array ConvertTo(object[] items, Type arrayType)
        {
            Array array = Array.CreateInstance(arrayType.GetElementType(), items.Length);
            for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
            return array;
        }

        [Fact]
        public void ReflectionHelpersWorkAsExtensionsAndLookOneBaseTypeUp()
        {
            var vm = new ItemMenuVM();
            var compared = new ItemVM();
            // Private field access works as extension calls on any object.
            vm.SetFieldNotPublicPro("_comparedItem", compared);
            Assert.Same(compared, vm.GetFieldNotPublicPro("_comparedItem"));
            // A missing field and a null receiver both give the boxed value false instead of
            // throwing.
            Assert.Equal(false, vm.GetFieldNotPublicPro("_missing"));
            Assert.Equal(false, ((object)null).GetFieldNotPublicPro("_comparedItem"));
            // A private method runs with a null nullable argument; one property row named A
            // results.
            vm.InvokeNonPublicMethod("AddIntProperty", new TextObject("A"), 1, (int?)null);
            Assert.Equal("A", vm.TargetItemProperties.Single().Item1);
        }

        [Fact]
        public void ItemPatchesGiveHorsesTheRidingSkillAndAddShieldAndHarnessTooltipRows()
        {
            Host.NewCampaign();
            SkillObject oneHanded = MBObjectManager.Instance.GetOrCreatePresumed<SkillObject>("OneHanded");
            ItemObject sword = World.Item("zl_test_sword", ItemObject.ItemTypeEnum.OneHandedWeapon);
            sword.Weapons = new List<WeaponComponentData> { new WeaponComponentData { WeaponClass = WeaponClass.OneHandedSword, RelevantSkill = oneHanded, BodyArmor = 0 } };
            ItemObject shield = World.Item("zl_test_shield", ItemObject.ItemTypeEnum.Shield);
            shield.Weapons = new List<WeaponComponentData> { new WeaponComponentData { WeaponClass = WeaponClass.SmallShield, BodyArmor = 30 } };
            ItemObject horse = World.Item("zl_test_horse", ItemObject.ItemTypeEnum.Horse);
            horse.HorseComponent = new HorseComponent();
            // A weapon keeps its own skill, a horse gets Riding, and plain goods have none.
            Assert.Same(oneHanded, sword.RelevantSkill);
            Assert.Same(DefaultSkills.Riding, horse.RelevantSkill);
            Assert.Null(World.Item("zl_test_goods", ItemObject.ItemTypeEnum.Goods).RelevantSkill);

            var vm = new ItemMenuVM();
            // The first item is the target and the second the compared one: shield against sword
            // gives 30 and 0, the reverse 0 and 30, and two swords no Resistance row.
            vm.SetItem(new SPItemVM(new ItemRosterElement(shield, 1)), new SPItemVM(new ItemRosterElement(sword, 1)));
            Assert.Contains(Tuple.Create("Resistance: ", 30, (int?)0), vm.TargetItemProperties);
            vm.SetItem(new SPItemVM(new ItemRosterElement(sword, 1)), new SPItemVM(new ItemRosterElement(shield, 1)));
            Assert.Contains(Tuple.Create("Resistance: ", 0, (int?)30), vm.TargetItemProperties);
            vm.SetItem(new SPItemVM(new ItemRosterElement(sword, 1)), new SPItemVM(new ItemRosterElement(sword, 1)));
            Assert.DoesNotContain(vm.TargetItemProperties, p => p.Item1 == "Resistance: ");

            ItemObject harness = World.Item("zl_test_harness", ItemObject.ItemTypeEnum.HorseHarness);
            harness.ArmorComponent = new ArmorComponent { ChargeBonus = 5, SpeedBonus = 2, ManeuverBonus = 3 };
            ItemObject oldHarness = World.Item("zl_test_old_harness", ItemObject.ItemTypeEnum.HorseHarness);
            oldHarness.ArmorComponent = new ArmorComponent { ChargeBonus = 1, SpeedBonus = 1, ManeuverBonus = 1 };
            // A harness gets exactly three rows, charge, speed and control, each paired with the
            // compared harness's value.
            vm.SetItem(new SPItemVM(new ItemRosterElement(harness, 1)), new SPItemVM(new ItemRosterElement(oldHarness, 1)));
            Assert.Equal(new[] { Tuple.Create("Charge Damage: ", 5, (int?)1), Tuple.Create("Speed: ", 2, (int?)1), Tuple.Create("Control: ", 3, (int?)1) }, vm.TargetItemProperties);
            // Without a compared item, the compared value of each row is null.
            vm.SetItem(new SPItemVM(new ItemRosterElement(harness, 1)));
            Assert.Equal(new int?[] { null, null, null }, vm.TargetItemProperties.Select(p => p.Item3));
        }

        [Fact]
        public void HeirClanIsTheRulerThenAnEligibleKingdomClanThenTheNearestClanThenThePlayers()
        {
            Campaign campaign = Host.NewCampaign();
            Clan player = Clan.PlayerClan, ruler = World.LordClan;
            // With no other candidate, the ruler clan is the heir of the player's clan.
            Assert.Same(ruler, FactionHelper.ChooseHeirClanForFiefs(player));

            var other = MBObjectManager.Instance.RegisterObject(new Clan { StringId = "zl_clan_2", Name = new TextObject("Second clan"), Culture = World.Culture, Kingdom = ruler.Kingdom });
            campaign.ClansList.Add(other);
            other.Leader = World.NewHero("zl_lord_2", "Second", other);
            // Making the player clan a minor faction leaves the new kingdom clan as the heir for
            // the ruler.
            player.IsMinorFaction = true;
            Assert.Same(other, FactionHelper.ChooseHeirClanForFiefs(ruler));
            // A 12-year-old leader and an eliminated kingdom rule out the second clan, and the
            // test expects the rebels, whose leader lives in the village, to inherit from the
            // ruler, who lives in the town.
            other.Leader.Age = 12f;
            ruler.Kingdom.IsEliminated = true;
            var rebels = MBObjectManager.Instance.RegisterObject(new Clan { StringId = "zl_rebels", Name = new TextObject("Rebels"), Culture = World.Culture });
            campaign.ClansList.Add(rebels);
            rebels.Leader = World.NewHero("zl_rebel", "Rebel", rebels);
            rebels.Leader.HomeSettlement = World.Village;
            ruler.Leader.HomeSettlement = World.Town;
            Assert.Same(rebels, FactionHelper.ChooseHeirClanForFiefs(ruler));
            // Restoring the kingdom with the second clan ruling makes it the heir for the rebels.
            ruler.Kingdom.IsEliminated = false;
            ruler.Kingdom.RulingClan = other;
            Assert.Same(other, FactionHelper.ChooseHeirClanForFiefs(rebels));
            // Once the rebels are bandits and the ruler is a minor faction, the test expects the
            // player's clan as the last choice.
            rebels.IsBanditFaction = true;
            ruler.IsMinorFaction = true;
            Assert.Same(player, FactionHelper.ChooseHeirClanForFiefs(rebels));
        }
    }
}
