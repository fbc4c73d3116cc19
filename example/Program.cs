// The host's part, and no more: loads the module from its SubModule.xml through the stand-in host, starts a campaign on a
// small world of the host's kind, launches the session, ticks the campaign, opens the town menu and runs one mission.
using System;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.CampaignSystem.Settlements.Locations;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;

namespace Example
{
    /// <summary>A small world of the host's kind: a culture with a troop tree, a kingdom, the player's clan and hero, a town, a village.</summary>
    public static class World
    {
        /// <summary>
        /// The id Main passes to Module.LoadModule to find this module.
        /// </summary>
        public const string ModuleId = "TheLandOfZaltavo";
        /// <summary>
        /// Set by Build; Troop and NewHero read Culture when they run, so Build assigns it before
        /// creating any troop or hero.
        /// </summary>
        public static CultureObject Culture;
        public static Settlement Town, Village;
        public static Clan LordClan;

        /// <summary>
        /// Returns the item already registered under id, or else registers a new one worth 100, so
        /// repeated calls with "imperial_sword" yield one shared object.
        /// </summary>
        public static ItemObject Item(string id, ItemObject.ItemTypeEnum type) => MBObjectManager.Instance.GetObject<ItemObject>(id) ?? MBObjectManager.Instance.RegisterObject(new ItemObject { StringId = id, Name = new TextObject(id), Type = type, Value = 100 });

        /// <summary>
        /// Upgrade targets must already exist, so Build nests the calls: the legionary (level 16)
        /// is built first, then the infantryman (6), then the recruit (1). Every troop gets the
        /// same sword in Weapon0.
        /// </summary>
        public static CharacterObject Troop(string id, int level, params CharacterObject[] upgrades)
        {
            var troop = MBObjectManager.Instance.RegisterObject(new CharacterObject { StringId = id, Level = level, Culture = Culture, Occupation = Occupation.Soldier, IsSoldier = true, UpgradeTargets = upgrades });
            troop.SetName(new TextObject(id));
            troop.Equipment[EquipmentIndex.Weapon0] = new EquipmentElement(Item("imperial_sword", ItemObject.ItemTypeEnum.OneHandedWeapon));
            return troop;
        }

        /// <summary>
        /// Registers a character and a hero under the same id, links them both ways and adds the
        /// hero to the living list of Campaign.Current, so a campaign must be current. Each hero
        /// starts with 1000 gold.
        /// </summary>
        public static Hero NewHero(string id, string name, Clan clan, Occupation occupation = Occupation.Lord)
        {
            var character = MBObjectManager.Instance.RegisterObject(new CharacterObject { StringId = id, Culture = Culture, Occupation = occupation });
            var hero = MBObjectManager.Instance.RegisterObject(new Hero { StringId = id, CharacterObject = character, Clan = clan, Culture = Culture, Gold = 1000 });
            hero.SetName(new TextObject(name), new TextObject(name));
            character.HeroObject = hero;
            Campaign.Current.AliveHeroesList.Add(hero);
            return hero;
        }

        /// <summary>
        /// The gate sits on the settlement's position, and the component is attached after
        /// registration and before the settlement joins the campaign list.
        /// </summary>
        public static Settlement NewSettlement(string id, SettlementComponent component, Clan owner, Vec2 position)
        {
            var settlement = MBObjectManager.Instance.RegisterObject(new Settlement { StringId = id, Name = new TextObject(id), Culture = Culture, OwnerClan = owner, Position2D = position, GatePosition = position });
            settlement.SetSettlementComponent(component);
            Campaign.Current.SettlementsList.Add(settlement);
            return settlement;
        }

        /// <summary>The tagged entities of the engine scene "zaltavo_first_night": a dancer, a guard, a musician, the caravan master's chair, two camera spots.</summary>
        public static void FirstNightScene(TaleWorlds.Engine.Scene scene)
        {
            // Three animation points lie within a few units of (590, 440, 12); the common and
            // musician spots share one loop action.
            SceneEntity(scene, "zaltavo_dance", new Vec3(592f, 440f, 12f), new SandBox.Objects.AnimationPoints.AnimationPoint { LoopStartAction = "act_zaltavo_gather" });
            SceneEntity(scene, "zaltavo_common", new Vec3(588f, 441f, 12f), new SandBox.Objects.AnimationPoints.AnimationPoint { LoopStartAction = "act_zaltavo_chop" });
            SceneEntity(scene, "zaltavo_musician", new Vec3(586f, 439f, 12f), new SandBox.Objects.AnimationPoints.AnimationPoint { LoopStartAction = "act_zaltavo_chop" });
            // The chair gets one standing point before it is attached to its entity.
            var chair = new SandBox.Objects.Usables.Chair();
            chair.StandingPoints.Add(new StandingPoint());
            SceneEntity(scene, "npc_wait", new Vec3(589.72f, 436.73f, 11.88f), chair);
            // Camera spots carry only a tag and a position: the first lies far off at (470, 724,
            // 40), the second 18 units above the others' ground height of 12.
            SceneEntity(scene, "zaltavo_camera_000", new Vec3(470f, 724f, 40f), null);
            SceneEntity(scene, "zaltavo_camera_002", new Vec3(590f, 440f, 30f), null);
        }

        /// <summary>
        /// Every entity gets identity rotation, so only position differs, and a null script leaves
        /// a bare tagged entity.
        /// </summary>
        private static void SceneEntity(TaleWorlds.Engine.Scene scene, string tag, Vec3 position, TaleWorlds.Engine.ScriptComponentBehavior script)
        {
            var entity = TaleWorlds.Engine.GameEntity.CreateEmpty(scene);
            entity.AddTag(tag);
            var frame = new MatrixFrame(Mat3.Identity, position);
            entity.SetFrame(ref frame);
            if (script != null) entity.AddScriptComponent(script);
        }

        public static void Build(Campaign campaign)
        {
            // Keyed by the same scene name that SubModule checks before adding its extra view, so
            // missions in that scene are the ones built from these entities.
            TaleWorlds.Engine.Scene.Loaders["zaltavo_first_night"] = FirstNightScene;
            Culture = MBObjectManager.Instance.RegisterObject(new CultureObject { StringId = "empire", Name = new TextObject("Empire") });
            // Makes the recruit the culture's basic troop, the one StartFieldBattle fields.
            Culture.BasicTroop = Troop("imperial_recruit", 1, Troop("imperial_infantryman", 6, Troop("imperial_legionary", 16)));
            var kingdom = MBObjectManager.Instance.RegisterObject(new Kingdom { StringId = "empire_kingdom", Name = new TextObject("Empire"), Culture = Culture });
            LordClan = MBObjectManager.Instance.RegisterObject(new Clan { StringId = "clan_empire_1", Name = new TextObject("Lord clan"), Culture = Culture, Kingdom = kingdom });
            // The lord is created after the clan, so the hero's Clan can point at it; then that
            // clan becomes the kingdom's ruling clan.
            LordClan.Leader = NewHero("lord_1", "Lucon", LordClan);
            kingdom.RulingClan = LordClan;
            var playerClan = MBObjectManager.Instance.RegisterObject(new Clan { StringId = "player_faction", Name = new TextObject("Player clan"), Culture = Culture, Kingdom = kingdom, Influence = 30f });
            campaign.ClansList.AddRange(new[] { LordClan, playerClan });
            campaign.KingdomsList.Add(kingdom);
            campaign.PlayerDefaultFaction = playerClan;
            var mainHero = NewHero("main_hero", "Player", playerClan);
            mainHero.CharacterObject.Equipment[EquipmentIndex.Weapon0] = new EquipmentElement(Item("imperial_sword", ItemObject.ItemTypeEnum.OneHandedWeapon));
            mainHero.CharacterObject.Equipment[EquipmentIndex.Horse] = new EquipmentElement(Item("empire_horse", ItemObject.ItemTypeEnum.Horse));
            playerClan.Leader = mainHero;
            campaign.MainHero = mainHero;
            // The party belongs to the player clan and holds the main hero once, and the hero's
            // PartyBelongedTo points back at it.
            campaign.MainParty = MobileParty.CreateParty("player_party", null, p => p.ActualClan = playerClan);
            campaign.MainParty.AddElementToMemberRoster(mainHero.CharacterObject, 1);
            mainHero.PartyBelongedTo = campaign.MainParty;
            // The town sits at (100, 100) with a center and an arena; the village, bound to it,
            // lies 20 units along x at (120, 100); the player clan owns both.
            Town = NewSettlement("town_EN1", new Town(), playerClan, new Vec2(100, 100));
            Town.LocationComplex = new LocationComplex();
            Town.LocationComplex.Locations.Add(new Location("center", "empire_town_l"));
            Town.LocationComplex.Locations.Add(new Location("arena", "arena_empire_a"));
            Village = NewSettlement("village_EN1", new Village { Bound = Town }, playerClan, new Vec2(120, 100));
        }

        /// <summary>Starts a field battle between the main party and a new enemy party, at the given hour of the night or day.</summary>
        public static Mission StartFieldBattle(float timeOfDay, int soldiers)
        {
            // Each call makes a new enemy party of the lord clan holding soldiers basic troops and
            // opens a field-battle map event against the main party.
            var enemy = MobileParty.CreateParty("enemy_party", null, p => p.ActualClan = LordClan);
            enemy.AddElementToMemberRoster(Culture.BasicTroop, soldiers);
            new MapEvent(MapEvent.BattleTypes.FieldBattle, MobileParty.MainParty.Party, enemy.Party);
            // The setup callback only sets the time of day and supplies no behaviors, so any
            // behaviors the mission lists are added by other code.
            Mission mission = Mission.StartMission("zaltavo_battle_plain_a", Mission.MissionCombatType.Combat, m =>
            {
                m.Scene.TimeOfDay = timeOfDay;
                return Enumerable.Empty<MissionBehavior>();
            });
            Team player = mission.AddTeam(BattleSideEnum.Attacker, null, true);
            Team other = mission.AddTeam(BattleSideEnum.Defender);
            mission.SpawnAgent(new AgentBuildData(Hero.MainHero.CharacterObject).Team(player).Controller(Agent.ControllerType.Player));
            // Agents alternate by index: with 20 soldiers, indexes 0, 2 … 18 join the player team
            // and the other 10 defend, so the player side has 11 counting the hero.
            for (int i = 0; i < soldiers; i++)
            {
                mission.SpawnAgent(new AgentBuildData(Culture.BasicTroop).Team(i % 2 == 0 ? player : other));
            }
            return mission;
        }
    }

    public static class Program
    {
        public static int Main()
        {
            // Loads the module by its id from the directory the program runs in, then prints each
            // sub-module's type name.
            var module = Module.LoadModule(AppDomain.CurrentDomain.BaseDirectory, World.ModuleId);
            Console.WriteLine("Loaded " + module.SubModules.Count + " sub-modules: " + string.Join(", ", module.SubModules.Select(s => s.GetType().FullName)));
            Campaign campaign = module.StartCampaign(World.Build);
            Console.WriteLine("Campaign started with " + campaign.CampaignBehaviorManager.Behaviors.Count + " behaviours");
            // Three application ticks of 0.1 each, before any campaign time passes.
            for (int i = 0; i < 3; i++) module.ApplicationTick(0.1f);
            // 24 * 7 + 22 = 190; read as hours, that is seven days and 22 hours.
            campaign.Tick(24 * 7 + 22);
            Console.WriteLine("Campaign time: " + CampaignTime.Now);

            // The party is in the town only while the town menu opens and its options print, and
            // leaves again before the battle.
            MobileParty.MainParty.CurrentSettlement = World.Town;
            campaign.GameMenuManager.OpenMenu("town");
            Console.WriteLine("Town menu options: " + string.Join(", ", campaign.GameMenuManager.GetVisibleOptions().Select(o => o.Text)));
            MobileParty.MainParty.CurrentSettlement = null;

            Mission mission = World.StartFieldBattle(22f, 20);
            Console.WriteLine("Mission " + mission.SceneName + " behaviours: " + string.Join(", ", mission.MissionBehaviors.Select(b => b.GetType().Name)));
            for (int i = 0; i < 10; i++) module.ApplicationTick(0.1f);
            // The ?. turns an empty extra weapon slot into a null id, so agents with nothing there
            // are not counted.
            Console.WriteLine("Agents with a torch: " + mission.Agents.Count(a => a.Equipment[EquipmentIndex.ExtraWeaponSlot].Item?.StringId == "mod_torch_2"));
            mission.EndMission();
            module.EndGame();
            Console.WriteLine("Example done.");
            return 0;
        }
    }
}
