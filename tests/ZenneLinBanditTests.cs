// Part 005 (ZenneLin), bandit and zone slice: weekly bandit armies, daily gathering, meeting an army, the map-screen preload,
// the misty-forest instance zone (spawns, loot, boss, success, failure, saved victories) and the monsters' damage-reduction skills.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Example;
using SandBox.View.Map;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.CharacterDevelopment;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;
using TaleWorlds.ScreenSystem;
using Xunit;
using BaseOverhaul.GameData;

namespace Tests
{
    /// <summary>
    /// Exercises the ZenneLin bandit system and the misty-forest instance zone in a campaign built
    /// by BanditWorld, reaching the module's internal types and static state by reflection. Z
    /// resolves a type by name, and Get and Call read members and invoke methods on it. Armies,
    /// Datas, Zone and CurrentZone wrap the static tables the module shares between calls. Because
    /// that state is static, each test reads it right after its own NewBanditCampaign, and the zone
    /// tests call EnterZone before touching Mission.Current. The last tests build skills and a
    /// probability queue by hand to check their rules in isolation.
    /// </summary>
    public class ZenneLinBanditTests
    {
        /// <summary>
        /// Covers private and static members as well as public ones, since much of the module's
        /// state is checked through non-public fields.
        /// </summary>
        private const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        /// <summary>
        /// Looks up a type by name under the ZenneLin namespace in the module assembly;
        /// throwOnError is true, so a wrong name fails the test at once instead of giving null.
        /// </summary>
        private static Type Z(string name) => typeof(ZenneLin.MistyForest.Behaviors.cs).Assembly.GetType("ZenneLin." + name, true);
        /// <summary>
        /// Reads a field if one exists and otherwise a property; pass null for static members. If
        /// neither exists, GetProperty returns null and the call throws.
        /// </summary>
        private static object Get(Type t, object o, string member) { FieldInfo f = t.GetField(member, All); return f != null ? f.GetValue(o) : t.GetProperty(member, All).GetValue(o); }
        private static object Get(object o, string member) => Get(o.GetType(), o, member);
        /// <summary>
        /// Finds the method by name only, so it suits methods without overloads; Delete and
        /// LookAgent are looked up with their parameter types instead.
        /// </summary>
        private static object Call(object o, string method, params object[] args) => o.GetType().GetMethod(method, All).Invoke(o, args);
        /// <summary>
        /// Static table of raised bandit armies, keyed by the clan's StringId such as looters and
        /// sea_raiders.
        /// </summary>
        private static Dictionary<string, MobileParty> Armies => (Dictionary<string, MobileParty>)Get(Z("NewBanditSystem.CreateNewBanditModule.Behaviors.CreateNewBanditBehaviors"), null, "BanditParty");
        private static object Datas(string member) => Get(Z("NewBanditSystem.NewBanditGlobals.BanditSystemDatas"), null, member);
        private static object Zone => Get(Z("MistyForest.Globals.GlobalDatas"), null, "MistyForest");
        private static object CurrentZone => Get(Z("InstanceZonesSystem.Realization.InstanceZones"), null, "Current");
        /// <summary>
        /// Matches the exact runtime type name, so an agent carrying BossMonsterComponent is not
        /// counted by Monsters.
        /// </summary>
        private static bool Has(Agent a, string component) => a.Components.Any(c => c.GetType().Name == component);
        /// <summary>
        /// Ordinary monsters of the running mission; the boss stays outside this list.
        /// </summary>
        private static List<Agent> Monsters => Mission.Current.Agents.Where(a => Has(a, "MonsterComponent")).ToList();

        /// <summary>
        /// Static so the helpers can reach them; each BanditWorld call replaces them with the new
        /// campaign's objects.
        /// </summary>
        private static Clan Looters;
        private static Settlement Hideout;

        /// <summary>
        /// Builds a world with two bandit clans, one hideout, a wanderer template and the weapon,
        /// armour and horse items the module dresses bandits with.
        /// </summary>
        private static void BanditWorld(Campaign campaign)
        {
            World.Build(campaign);
            var om = MBObjectManager.Instance;
            var culture = om.RegisterObject(new CultureObject { StringId = "looters", Name = new TextObject("Looters"), IsBandit = true });
            // Registers a bandit troop; the nesting below creates looter_chief first, so looter
            // upgrades to looter_raider, which upgrades to looter_chief.
            CharacterObject Troop(string id, params CharacterObject[] upgrades)
            {
                var t = om.RegisterObject(new CharacterObject { StringId = id, Culture = culture, Occupation = Occupation.Bandit, UpgradeTargets = upgrades });
                t.SetName(new TextObject(id));
                return t;
            }
            culture.BasicTroop = Troop("looter", Troop("looter_raider", Troop("looter_chief")));
            Looters = om.RegisterObject(new Clan { StringId = "looters", Name = new TextObject("Looters"), Culture = culture, IsBanditFaction = true });
            campaign.ClansList.Add(Looters);
            campaign.ClansList.Add(om.RegisterObject(new Clan { StringId = "sea_raiders", Name = new TextObject("Sea raiders"), Culture = culture, IsBanditFaction = true }));
            // The only hideout: the preload test expects it as the whole hideout list, and the
            // looters army is raised near it.
            Hideout = World.NewSettlement("hideout_forest_1", new Hideout(), Looters, new Vec2(300, 300));
            om.RegisterObject(new CharacterObject { StringId = "spc_wanderer_1", Culture = World.Culture, Occupation = Occupation.Wanderer, IsTemplate = true }).SetName(new TextObject("Wanderer"));
            // Every weapon type gets a swing_thrust weapon; the separate pike-usage polearm is the
            // one the equipment checks look for.
            foreach (var type in new[] { ItemObject.ItemTypeEnum.OneHandedWeapon, ItemObject.ItemTypeEnum.TwoHandedWeapon, ItemObject.ItemTypeEnum.Polearm, ItemObject.ItemTypeEnum.Shield, ItemObject.ItemTypeEnum.Bow, ItemObject.ItemTypeEnum.Arrows, ItemObject.ItemTypeEnum.Crossbow, ItemObject.ItemTypeEnum.Bolts })
                World.Item("bandit_" + type, type).Weapons.Add(new WeaponComponentData { ItemUsage = "swing_thrust" });
            World.Item("bandit_pike", ItemObject.ItemTypeEnum.Polearm).Weapons.Add(new WeaponComponentData { ItemUsage = "polearm_pike" });
            foreach (var type in new[] { ItemObject.ItemTypeEnum.HeadArmor, ItemObject.ItemTypeEnum.BodyArmor, ItemObject.ItemTypeEnum.LegArmor, ItemObject.ItemTypeEnum.HandArmor, ItemObject.ItemTypeEnum.Cape, ItemObject.ItemTypeEnum.HorseHarness })
                World.Item("bandit_" + type, type);
            // A horse with id camel, which no equipment set from index 400 on may use.
            World.Item("camel", ItemObject.ItemTypeEnum.Horse);
        }

        private static Campaign NewBanditCampaign() => Host.NewCampaign(BanditWorld);

        private static MobileParty SmallBandits(string id, int men, Vec2 position)
        {
            MobileParty party = MobileParty.CreateParty(id, null, p => { p.ActualClan = Looters; p.Position2D = position; });
            party.AddElementToMemberRoster(Looters.BasicTroop, men);
            return party;
        }

        /// <summary>
        /// Splits the time into 0.05 s application ticks and rounds the count: 1.1 s gives 22 ticks
        /// and 5.1 s gives 102.
        /// </summary>
        private static void Tick(float seconds)
        {
            for (int i = 0; i < (int)Math.Round(seconds / 0.05f); i++) Host.Module.ApplicationTick(0.05f);
        }

        /// <summary>
        /// One tick after entering is needed before the mission, its player agent and its monsters
        /// are checked.
        /// </summary>
        private static void EnterZone()
        {
            ZenneLin.MistyForest.Behaviors.cs.EnterMistyForest();
            Host.Module.ApplicationTick(0.05f);
        }

        /// <summary>
        /// Expected reward for a base count: the factor grows by 5% per victory and the cast
        /// truncates, so at victoryTimes 0 it is the count itself. The tests pass 1, the value the
        /// zone holds before its first win.
        /// </summary>
        private static int Scaled(int count, float victoryTimes) => (int)(count * (1 + victoryTimes * 0.05f));

        /// <summary>
        /// A 1000-damage hit from the player, which the tests use to kill ordinary monsters and the
        /// boss alike.
        /// </summary>
        private static Agent Kill(Agent agent)
        {
            Mission.Current.HitAgent(Agent.Main, agent, 1000);
            return agent;
        }

        [Fact]
        public void MapScreenStartListsTheHideoutsAndPreparesEightHundredBanditEquipments()
        {
            NewBanditCampaign();
            // Preload at campaign start: the hideout list is exactly the one hideout, and 800
            // equipment sets exist.
            Assert.Equal(new[] { Hideout }, (List<Settlement>)Datas("_hideouts"));
            var sets = (List<Equipment>)Datas("_banditEquipment");
            Assert.Equal(800, sets.Count);
            // Among the first 100 sets at least one carries the pike as second weapon; sets 400 to
            // 599 never hold it as first weapon, and no set from 400 on uses the camel.
            Assert.Contains(sets.Take(100), e => e[EquipmentIndex.Weapon1].Item?.StringId == "bandit_pike");
            Assert.All(sets.Skip(400).Take(200), e => Assert.NotEqual("bandit_pike", e[EquipmentIndex.Weapon0].Item.StringId));
            Assert.All(sets.Skip(400), e => Assert.NotEqual("camel", e[EquipmentIndex.Horse].Item.StringId));

            // Pushing the map screen must not add another batch of sets to the list.
            ScreenManager.PushScreen(new MapScreen());
            Assert.Equal(800, ((List<Equipment>)Datas("_banditEquipment")).Count);
        }

        [Fact]
        public void WeeklyTickRaisesOneArmyPerBanditClanLedByAnEquippedHiddenHeroNearAHideout()
        {
            Campaign campaign = NewBanditCampaign();
            // Advances time by 24 × 7, enough for one weekly tick.
            campaign.Tick(24 * 7);

            MobileParty army = Armies["looters"];
            Hero leader = army.LeaderHero;
            Assert.True(army.IsActive);
            Assert.Equal(Looters, army.ActualClan);
            // 41 members: 25 looters, 10 raiders and 5 chiefs, plus the hero leader.
            Assert.Equal(41, army.Party.NumberOfAllMembers);
            Assert.Equal(new[] { 25, 10, 5 }, new[] { "looter", "looter_raider", "looter_chief" }.Select(id => army.MemberRoster.GetTroopCount(CharacterObject.Find(id))));
            Assert.InRange(army.Position2D.Distance(Hideout.Position2D), 5f, 10f);
            // The name is the leader's first name followed directly by Bandit Army and a trailing
            // space; the rumour message appends hang around with no space before it.
            Assert.Equal(leader.FirstName + "Bandit Army ", army.Name.ToString());
            Assert.Contains(InformationManager.Messages, m => m.Information == "Hear about that " + army.Name + "hang around town_EN1" && m.Color.Equals(Colors.Red));

            Assert.True(leader.IsDisabled);
            Assert.True(leader.CharacterObject.HiddenInEncylopedia);
            Assert.EndsWith("Bandit_Militia", leader.StringId);
            Assert.Equal(Looters, leader.Clan);
            Assert.Equal(Looters.Culture, leader.Culture);
            Assert.InRange(leader.Gold, 1000, 9999);
            Assert.Equal(150, leader.GetSkillValue(DefaultSkills.Leadership));
            Assert.True(leader.GetPerkValue(DefaultPerks.Leadership.VeteransRespect));
            Assert.False(leader.BattleEquipment[EquipmentIndex.Weapon0].IsEmpty);
            // Each clan gets its own leader hero, so the two ids differ.
            Assert.NotEqual(leader.StringId, Armies["sea_raiders"].LeaderHero.StringId);
        }

        [Fact]
        public void AnActiveArmyIsKeptNextWeekAndARemovedOneIsReplaced()
        {
            Campaign campaign = NewBanditCampaign();
            campaign.Tick(24 * 7);
            MobileParty army = Armies["looters"];

            // An army still active at the next weekly tick stays the same object in the table.
            campaign.Tick(24 * 7);
            Assert.Same(army, Armies["looters"]);

            // After removal, the next weekly tick puts a new active army under the same key, and
            // the table still holds exactly the two clan keys.
            army.RemoveParty();
            campaign.Tick(24 * 7);
            Assert.NotSame(army, Armies["looters"]);
            Assert.True(Armies["looters"].IsActive);
            Assert.Equal(new[] { "looters", "sea_raiders" }, Armies.Keys.OrderBy(k => k));
        }

        [Fact]
        public void DailySmallBanditPartiesNearAnArmyJoinItAndFartherOnesEscortItUntilItIsLarge()
        {
            Campaign campaign = NewBanditCampaign();
            campaign.Tick(24 * 7);
            MobileParty army = Armies["looters"];
            // Three parties: a small one 1 unit away, a small one 50 units away, and a 12-man one
            // 1 unit away.
            MobileParty near = SmallBandits("looters_near", 4, army.Position2D + new Vec2(1, 0));
            MobileParty far = SmallBandits("looters_far", 3, army.Position2D + new Vec2(50, 0));
            MobileParty large = SmallBandits("looters_large", 12, army.Position2D + new Vec2(1, 0));

            // After one day the near party is merged and removed (41 + 4 = 45 members), the far
            // one follows the army with its decisions frozen, and the 12-man party is left alone.
            campaign.Tick(24);
            Assert.False(near.IsActive);
            Assert.DoesNotContain(near, MobileParty.All);
            Assert.Equal(45, army.Party.NumberOfAllMembers);
            Assert.True(far.Ai.DoNotMakeNewDecisions);
            Assert.Same(army, far.TargetParty);
            Assert.Equal(3, far.Party.NumberOfAllMembers);
            Assert.Equal(12, large.Party.NumberOfAllMembers);
            Assert.Null(large.TargetParty);

            // 760 more men take the army to 805; on the next day the escort is released and goes
            // on as its own party.
            army.MemberRoster.AddToCounts(Looters.BasicTroop, 760);
            campaign.Tick(24);
            Assert.False(far.Ai.DoNotMakeNewDecisions);
            Assert.True(far.IsActive);
        }

        [Fact]
        public void AnArmyUnderTenMenDoesNotMergeIntoItself()
        {
            Campaign campaign = NewBanditCampaign();
            campaign.Tick(24 * 7);
            MobileParty army = Armies["looters"];
            // Stripping every non-hero troop and adding 5 leaves 6 members, under ten, so the army
            // itself looks like a small party next to an army; it must stay active and keep its
            // size.
            army.MemberRoster.RemoveIf(e => !e.Character.IsHero);
            army.MemberRoster.AddToCounts(Looters.BasicTroop, 5);
            int men = army.Party.NumberOfAllMembers;
            campaign.Tick(24);
            Assert.True(army.IsActive);
            Assert.Equal(men, army.Party.NumberOfAllMembers);
        }

        [Fact]
        public void MeetingAnArmySkipsTheConversationAndOpensTheEncounterMenu()
        {
            Campaign campaign = NewBanditCampaign();
            campaign.Tick(24 * 7);
            var conversation = campaign.ConversationManager;
            var met = new List<CharacterObject>();
            // ConversationEnded records whom the player spoke with, so a conversation that has
            // already ended before the check is still caught.
            CampaignEvents.ConversationEnded.AddNonSerializedListener(this, character => met.Add(character));

            MobileParty other = SmallBandits("looters_other", 3, MobileParty.MainParty.Position2D);
            EncounterManager.StartPartyEncounter(MobileParty.MainParty.Party, other.Party);
            // An ordinary bandit party opens a conversation with the clan's basic troop, and the
            // encounter menu follows once it ends.
            Assert.Same(Looters.BasicTroop, conversation.OneToOneConversationCharacter ?? met.LastOrDefault());
            conversation.EndConversation();
            Assert.Equal("encounter", campaign.GameMenuManager.CurrentMenuId);
            PlayerEncounter.Finish();
            // Counting the conversations so far lets the army encounter prove that no new one
            // started.
            int talks = met.Count;

            EncounterManager.StartPartyEncounter(MobileParty.MainParty.Party, Armies["looters"].Party);
            Assert.Equal("encounter", campaign.GameMenuManager.CurrentMenuId);
            Assert.Null(conversation.OneToOneConversationCharacter);
            Assert.Equal(talks, met.Count);
        }

        [Fact]
        public void TheArmyTableIsEmptiedForANewGameAndRestoredFromASave()
        {
            Campaign campaign = NewBanditCampaign();
            campaign.Tick(24 * 7);
            MobileParty army = Armies["looters"];
            var save = Host.Module.SaveCampaign();

            // A new game clears the static table; EndGame is then called before loading so that
            // the load replaces the old game.
            NewBanditCampaign();
            Assert.Empty(Armies);

            Host.Module.EndGame();
            Host.Module.LoadCampaign(save);
            // The loaded table holds the very same army object as before the save.
            Assert.Same(army, Armies["looters"]);
        }

        [Fact]
        public void EnteringTheMistyForestOpensItsMissionAndSpawnsTheFirstListsMonsters()
        {
            NewBanditCampaign();
            EnterZone();

            // The mission runs scene mistyforest_001, the zone becomes current, and the player
            // starts at (529, 630, 41).
            Assert.Equal("mistyforest_001", Mission.Current.SceneName);
            Assert.Same(Zone, CurrentZone);
            Assert.Contains(InformationManager.Messages, m => m.Information == "You entered the Banish Land." && m.Color.Equals(Colors.Green));
            Assert.Equal(new Vec3(529, 630, 41), Agent.Main.Position);
            List<Agent> monsters = Monsters;
            // 120 monsters of the first two kinds, all patrolling on the enemy team.
            Assert.Equal(120, monsters.Count);
            Assert.All(monsters, a =>
            {
                Assert.Contains(a.Character.StringId, new[] { "story_forest_monster_01", "story_forest_monster_02" });
                Assert.True(Has(a, "PatrolComponent"));
                Assert.Same(Mission.Current.PlayerEnemyTeam, a.Team);
                // Both ranges are the player's start ± 260: for x, 529 − 260 = 269 and 529 + 260 =
                // 789; for y, 370 to 890.
                Assert.InRange(a.Position.x, 269f, 789f);
                Assert.InRange(a.Position.y, 370f, 890f);
                Assert.Equal(1.05f, a.AgentDrivenProperties.GetStat(DrivenProperty.MaxSpeedMultiplier), 4);
                Assert.Equal(Agent.WatchState.Patrolling, a.CurrentWatchState);
                // Masking both flags proves that CanGetAlarmed is set and CanRetreat is clear.
                Assert.Equal(AgentFlag.CanGetAlarmed, a.GetAgentFlags() & (AgentFlag.CanGetAlarmed | AgentFlag.CanRetreat));
            });
            // The second kind is rarer but present, between 3 and 45 of the 120.
            Assert.InRange(monsters.Count(a => a.Character.StringId == "story_forest_monster_02"), 3, 45);
        }

        [Fact]
        public void AKilledMonsterIsAnnouncedDropsGoldAndMaterialAndIsReplaced()
        {
            NewBanditCampaign();
            EnterZone();
            int gold = Hero.MainHero.Gold;
            var store = GameResourcesData.instance;
            // Materials are summed over rock, food and tree, because the test does not fix which
            // of them a kill adds to.
            int materials = store.PlayerRock + store.PlayerFood + store.PlayerTree;

            Agent dead = Kill(Monsters.First());
            bool first = dead.Character.StringId == "story_forest_monster_01";
            // The first kind pays 50 gold and 8 materials and the second 100 and 12, each scaled
            // by the zone's victory count of 1.
            Assert.Equal(Scaled(first ? 50 : 100, 1), Hero.MainHero.Gold - gold);
            Assert.Equal(Scaled(first ? 8 : 12, 1), store.PlayerRock + store.PlayerFood + store.PlayerTree - materials);
            Assert.Contains(InformationManager.Messages, m => m.Information == "You Killed " + dead.Name);
            Assert.DoesNotContain(dead, Mission.Current.Agents);
            // The dead monster is removed, and a new one keeps the count at 120.
            Assert.Equal(120, Monsters.Count);
        }

        [Fact]
        public void TheBossComesAfterTwentySevenKillsAndItsDeathWinsTheZone()
        {
            NewBanditCampaign();
            EnterZone();
            int stones = GameResourcesData.instance.PlayerChaosStone;
            // 26 kills do not bring the boss, but by then the spawns include the later kinds 03 or
            // 05.
            for (int i = 0; i < 26; i++) Kill(Monsters.First());
            Assert.DoesNotContain(Mission.Current.Agents, a => Has(a, "BossMonsterComponent"));
            Assert.Contains(Monsters, a => a.Character.StringId == "story_forest_monster_03" || a.Character.StringId == "story_forest_monster_05");

            // The 27th kill, taken from a non-boss monster, brings in the boss.
            Kill(Monsters.First(a => !Has(a, "BossMonsterComponent")));
            Agent boss = Mission.Current.Agents.Single(a => Has(a, "BossMonsterComponent"));
            Assert.Equal("story_forest_monster_06", boss.Character.StringId);
            // The boss appears 20 units from the player on both x and y, already alarmed and
            // carrying a light, while the ordinary count stays at 120.
            Assert.Equal(20f, Math.Abs(boss.Position.x - Agent.Main.Position.x));
            Assert.Equal(20f, Math.Abs(boss.Position.y - Agent.Main.Position.y));
            Assert.Equal(Agent.WatchState.Alarmed, boss.CurrentWatchState);
            Assert.NotNull(boss.AgentVisuals.GetEntity().GetLight());
            Assert.Equal(120, Monsters.Count);

            int gold = Hero.MainHero.Gold;
            Kill(boss);
            // The boss pays 5000 gold scaled by the victory count, plus one chaos stone.
            Assert.Equal(Scaled(5000, 1), Hero.MainHero.Gold - gold);
            Assert.Equal(stones + 1, GameResourcesData.instance.PlayerChaosStone);
            // Winning leaves the zone and raises victoryTimes from 1 to 2, and the save table
            // entry keyed MistyForest holds the same count.
            Assert.Null(CurrentZone);
            Assert.Equal(2, Get(Zone, "victoryTimes"));
            var saved = (IDictionary)Get(Z("InstanceZonesSystem.Save.Globals.SaveGlobals"), null, "saveFunctions");
            Assert.Equal(2, Get(saved["MistyForest"], "victoryTimes"));
            // The completion inquiry must be answered before the mission closes.
            var inquiry = (InquiryData)InformationManager.ActiveInquiry;
            Assert.Equal("Elimination Completed!", inquiry.TitleText);
            InformationManager.AnswerInquiry(true);
            Assert.Null(Mission.Current);
        }

        [Fact]
        public void ThePlayersDeathFailsTheZoneWithoutAVictory()
        {
            NewBanditCampaign();
            EnterZone();
            // A monster's 1000-damage hit on the player ends the run as a failure.
            Mission.Current.HitAgent(Monsters.First(), Agent.Main, 1000);

            Assert.Null(CurrentZone);
            // A failure leaves victoryTimes at 1.
            Assert.Equal(1, Get(Zone, "victoryTimes"));
            Assert.Contains(InformationManager.Messages, m => m.Information == "You are seriously injured." && m.Color.Equals(Colors.Red));
            Assert.Equal("Serious injured and retreat", ((InquiryData)InformationManager.ActiveInquiry).TitleText);
            InformationManager.AnswerInquiry(true);
            Assert.Null(Mission.Current);
            // After the retreat the main hero is left at 1 hit point.
            Assert.Equal(1, Hero.MainHero.HitPoints);
        }

        [Fact]
        public void TheZonesVictoriesAreRestoredFromASave()
        {
            NewBanditCampaign();
            EnterZone();
            // Success is called directly instead of fighting through 27 kills and a boss; its
            // inquiry is answered before the game is saved.
            Call(Zone, "Success");
            InformationManager.AnswerInquiry(true);
            var save = Host.Module.SaveCampaign();

            Host.Module.EndGame();
            Host.Module.LoadCampaign(save);
            Assert.Equal(2, Get(Zone, "victoryTimes"));
        }

        /// <summary>
        /// Matches the skill effect's signature, an agent and a blow passed by reference, so a
        /// lambda of this type can be rebound to the module's own delegate type.
        /// </summary>
        private delegate void RefBlow(Agent agent, ref Blow blow);

        [Fact]
        public void ADamageReductionSkillReducesEachBlowOnItsMonsterAndAnEnemyPassiveSkillHitsOnlyTheEnemy()
        {
            NewBanditCampaign();
            EnterZone();
            Agent monster = Monsters.First();
            var blows = new List<int>();
            Type skillType = Z("InstanceZonesSystem.Components.MonsterSystemComponentPackage.SkillPackage.DamageReductionSkills");
            RefBlow reduce = (Agent a, ref Blow b) => { blows.Add(b.InflictedDamage); b.InflictedDamage -= 1; };
            // The delegate type comes from the second parameter of the skill's first constructor,
            // and the lambda is rebound to it through its target and method.
            Delegate effect = Delegate.CreateDelegate(skillType.GetConstructors()[0].GetParameters()[1].ParameterType, reduce.Target, reduce.Method);
            // The skill is built with id stone_skin, the effect, a condition that always holds,
            // and the numbers 1 and 10.
            object skill = Activator.CreateInstance(skillType, "stone_skin", effect, new Func<Agent, Blow, bool>((a, b) => true), 1f, 10f);
            // The skill is added to the Skills list of the template that this monster's component
            // holds.
            object template = Get(monster.Components.Single(c => c.GetType().Name == "MonsterComponent"), "InstanceZonesMonster");
            ((IList)Get(template, "Skills")).Add(skill);

            // 22 ticks pass before the first hit.
            Tick(1.1f);
            // The first 3-damage hit goes through the effect once and records 3.
            Mission.Current.HitAgent(Agent.Main, monster, 3);
            Assert.Equal(3, Assert.Single(blows));
            int afterFirst = blows.Count;
            Mission.Current.HitAgent(Agent.Main, monster, 3);
            Assert.Equal(afterFirst + 1, blows.Count);
            // Each blow of 3 lands as 2, so two hits take the monster from 100 to 96 health.
            Assert.Equal(96f, monster.Health);

            // an enemy passive skill hits only the enemy, once when it triggers and again while it lasts
            var hit = new List<Agent>();
            // The passive skill records each agent it hits; its condition always holds, and it is
            // given 5 and 10.
            object passive = Activator.CreateInstance(Z("InstanceZonesSystem.Components.MonsterSystemComponentPackage.SkillPackage.EnemyPassiveSkills"), new Action<Agent>(hit.Add), new Func<Agent, Agent, bool>((a, b) => true), 5, 10f);
            // 102 ticks pass before the first run.
            Tick(5.1f);
            Call(passive, "Run", monster, Agent.Main);
            Call(passive, "Run", monster, Agent.Main);
            // Both runs reach the player and never the monster.
            Assert.Equal(new[] { Agent.Main, Agent.Main }, hit);
        }

        [Fact]
        public void AMonsterSeesAnAgentNearbyOnlyInFrontOfItsLookDirection()
        {
            NewBanditCampaign();
            EnterZone();
            Agent monster = Monsters.First();
            object component = monster.Components.Single(c => c.GetType().Name == "MonsterComponent");
            // The player stands 5 units ahead in x and 5 to the side in y, 45° off the monster's
            // +x direction.
            monster.TeleportToPosition(new Vec3(10, 0, 0));
            Agent.Main.TeleportToPosition(new Vec3(15, 5, 0));
            MethodInfo sees = component.GetType().GetMethod("LookAgent", new[] { typeof(Agent), typeof(Agent) });
            monster.LookDirection = new Vec3(1, 0, 0);
            // Looking along +x the monster sees the player; looking along −x, with the player
            // behind it, it does not.
            Assert.True((bool)sees.Invoke(component, new object[] { monster, Agent.Main }));
            monster.LookDirection = new Vec3(-1, 0, 0);
            Assert.False((bool)sees.Invoke(component, new object[] { monster, Agent.Main }));
        }

        [Fact]
        public void TheProbabilityQueueStopsAtItsLastListAndTakesNewListsAfterADelete()
        {
            Type listType = Z("InstanceZonesSystem.Components.MonsterSystemComponentPackage.SpawnPointPackage.MonsterProbabilityList");
            Type queueType = Z("InstanceZonesSystem.Components.MonsterSystemComponentPackage.SpawnPointPackage.MonsterProbabilityQueue");
            // Three empty probability lists.
            Array lists = Array.CreateInstance(listType, 3);
            for (int i = 0; i < 3; i++) lists.SetValue(Activator.CreateInstance(listType), i);
            // The array is wrapped in an object[] so that it reaches the constructor as one
            // argument instead of being spread over its parameters.
            object queue = Activator.CreateInstance(queueType, new object[] { lists });

            // Delete has an int overload and a parameterless one, so the method is picked by its
            // parameter types. Removing index 1 leaves lists 0 and 2, and Add appends the new list
            // as the third.
            queueType.GetMethod("Delete", new[] { typeof(int) }).Invoke(queue, new object[] { 1 });
            Array more = Array.CreateInstance(listType, 1);
            more.SetValue(Activator.CreateInstance(listType), 0);
            Call(queue, "Add", more);

            // Two steps reach the last list; a third step returns false and stays there.
            Assert.True((bool)Call(queue, "Next"));
            Assert.True((bool)Call(queue, "Next"));
            Assert.False((bool)Call(queue, "Next"));
            Assert.Same(more.GetValue(0), Get(queue, "Current"));
            Assert.Equal(3, Get(queue, "monsterProbabilityQueueCount"));

            // deleting the list the queue stands on, when it is the last one, steps back to the new last list
            queueType.GetMethod("Delete", new[] { typeof(int) }).Invoke(queue, new object[] { 2 });
            Assert.Same(lists.GetValue(2), Get(queue, "Current"));
            // deleting every list leaves an empty queue that takes new lists again
            for (int i = 0; i < 2; i++) queueType.GetMethod("Delete", Type.EmptyTypes).Invoke(queue, null);
            Assert.Null(Get(queue, "Current"));
            Assert.Equal(0, Get(queue, "monsterProbabilityQueueCount"));
            // An emptied queue accepts lists again and stands on the first one added.
            Call(queue, "Add", more);
            Assert.Same(more.GetValue(0), Get(queue, "Current"));
        }
    }
}
