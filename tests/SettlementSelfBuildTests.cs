// Part 004 (SettlementSelfBuild): each job through the module as the example starts it, then the faults its rules guard against.
using System.Linq;
using BaseOverhaul.GameData;
using Example;
using SandBox;
using SettlementSelfBuild.Behaviors;
using SettlementSelfBuild.SettlementMissionLogic;
using SettlementSelfBuild.Utils;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.CampaignBehaviors;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.CampaignSystem.Settlements.Locations;
using TaleWorlds.CampaignSystem.Settlements.Workshops;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the SettlementSelfBuild module through Host-built campaigns. It checks each way the
    /// module creates settlements from a template village, then how those settlements survive save,
    /// load and game end. Most tests call NewCampaignWithTemplate first, because the builders look
    /// the template up by id and build nothing without it. BuildOwnSettlement relies on the
    /// behaviour's id counter, so the first settlement of a fresh campaign is found as
    /// MySettlement_0 and later ones count up from there. The last tests enter settlements, open
    /// the module's missions and check which settlements count as self-built.
    /// </summary>
    public class SettlementSelfBuildTests
    {
        /// <summary>
        /// Id of the village every builder copies; each new settlement's map entity is expected to
        /// hang under this template's entity.
        /// </summary>
        private const string Template = "castle_village_EW3_1";

        /// <summary>A new campaign whose world also holds the template village (with its map entity) and the mule.</summary>
        private static Campaign NewCampaignWithTemplate()
        {
            Campaign campaign = Host.NewCampaign();
            // The template belongs to the lord clan and is bound to World.Town for both bound and
            // trade bound, so a different owner or bound on a built settlement comes from the
            // builder.
            World.NewSettlement(Template, new Village { Bound = World.Town, TradeBound = World.Town, VillageType = new VillageType() }, World.LordClan, new Vec2(150, 120)).GatePosition = new Vec2(152, 121);
            // Registered so the ten mules checked in the own-settlement test have an item to be
            // counted against.
            World.Item("mule", ItemObject.ItemTypeEnum.Horse);
            return campaign;
        }

        /// <summary>
        /// Builds the player's own settlement where the main party stands; in a fresh campaign the
        /// behaviour's counter is at zero, so the result is found as MySettlement_0.
        /// </summary>
        private static Settlement BuildOwnSettlement()
        {
            ZaltavoSettlementBehavior.CreateAmbitionSettlement(MobileParty.MainParty.Position2D, Template);
            return Settlement.Find("MySettlement_0");
        }

        /// <summary>
        /// These tests cast the campaign's scene wrapper to MapScene so they can look up settlement
        /// entities by name.
        /// </summary>
        private static Scene MapScene => ((MapScene)Campaign.Current.MapSceneWrapper).Scene;

        /// <summary>
        /// Start must come before Init, because Init is called on the encounter that Start makes
        /// current; setting CurrentSettlement then puts the main party inside before
        /// LocationEncounter is read.
        /// </summary>
        private static void EnterSettlement(Settlement settlement)
        {
            PlayerEncounter.Start();
            PlayerEncounter.Current.Init(MobileParty.MainParty.Party, settlement.Party, settlement);
            MobileParty.MainParty.CurrentSettlement = settlement;
        }

        [Fact]
        public void CampaignStartRegistersTheComponentTypeAndAddsTheBehaviour()
        {
            // Campaign start alone, with no template village, must register the component type
            // with the object manager and add the behaviour.
            Campaign campaign = Host.NewCampaign();
            Assert.True(MBObjectManager.Instance.HasType(typeof(ZaltavoSettlementComponent)));
            Assert.NotNull(campaign.GetCampaignBehavior<ZaltavoSettlementBehavior>());
        }

        [Fact]
        public void OwnSettlementIsBuiltAtThePositionFromTheTemplate()
        {
            NewCampaignWithTemplate();
            // Moving the party first fixes the build position, so the checks below compare against
            // (300, 200) rather than the template's (150, 120).
            MobileParty.MainParty.Position2D = new Vec2(300, 200);
            Settlement settlement = BuildOwnSettlement();

            Assert.IsType<ZaltavoSettlementComponent>(settlement.SettlementComponent);
            Assert.Contains(settlement, Campaign.Current.Settlements);
            Assert.Equal(new Vec2(300, 200), settlement.Position2D);
            Assert.Equal(Clan.PlayerClan, settlement.OwnerClan);
            Assert.Equal(Hero.MainHero, settlement.Party.Owner);
            Assert.Equal("Player’s Settlement", settlement.Name.ToString());
            // The same name is kept in GameSelfSettlementData, and after a load it is given back
            // to this settlement alone.
            Assert.Equal("Player’s Settlement", GameSelfSettlementData.instance.PlayerSettlementName);
            // Starting stock is 100 grain and 10 mules, plus one troop in the separate player
            // settlement party.
            Assert.Equal(100, settlement.ItemRoster.GetItemNumber(DefaultItems.Grain));
            Assert.Equal(10, settlement.ItemRoster.GetItemNumber(MBObjectManager.Instance.GetObject<ItemObject>("mule")));
            Assert.Equal(1, GameSelfSettlementData.instance.playerSettlementMobileParty.MemberRoster.GetTroopCount(CharacterObject.Find("pru_t0_inf_01")));
            Assert.Equal("player_settlement", settlement.LocationComplex.GetLocationWithId("player_settlement_center").GetSceneName(1));
            // The map entity carries the settlement id as its name, hangs under the template's
            // entity, and sits at the build position with height 0.
            GameEntity entity = MapScene.GetCampaignEntityWithName("MySettlement_0");
            Assert.Equal(Template, entity.Parent.Name);
            Assert.Equal(new Vec3(300, 200, 0), entity.GetGlobalFrame().origin);
            // The id-to-template mapping is saved with the game, so a later load knows which
            // template to rebuild the entity from.
            Assert.Equal(Template, Campaign.Current.GetCampaignBehavior<ZaltavoSettlementBehavior>().NewSettlementsData.SettlementTemplateMapping["MySettlement_0"]);
        }

        [Fact]
        public void MissingTemplateShowsNotFoundAndBuildsNothing()
        {
            Host.NewCampaign();
            // An unknown template id must produce a message naming that id and leave no
            // MySettlement_ settlement behind.
            ZaltavoSettlementBehavior.CreateAmbitionSettlement(new Vec2(10, 10), "no_such_village");
            Assert.Contains(InformationManager.Messages, m => m.Information == "Settlement no_such_village is not found!");
            Assert.DoesNotContain(Campaign.Current.Settlements, s => s.StringId.StartsWith("MySettlement_"));
        }

        [Fact]
        public void TownVillageAndNeutralSpecialSettlementsAreCreatedFromTemplates()
        {
            Campaign campaign = NewCampaignWithTemplate();
            // World.Village gets a trade bound and a village type; the type's grain production is
            // added further down.
            World.Village.Village.TradeBound = World.Town;
            World.Village.Village.VillageType = new VillageType();
            campaign.CampaignBehaviorManager.AddBehavior(new WorkshopsCampaignBehavior());
            // Notable templates for four occupations; the town keeps Merchant, GangLeader and
            // Artisan in that order, and the village ends with a single notable.
            foreach (Occupation occupation in new[] { Occupation.Merchant, Occupation.GangLeader, Occupation.Artisan, Occupation.Headman })
                MBObjectManager.Instance.RegisterObject(new CharacterObject { StringId = "template_" + occupation, Occupation = occupation, Culture = World.Culture, IsTemplate = true });
            // The special settlement is expected to belong to this neutral clan rather than to the
            // player clan.
            var neutral = MBObjectManager.Instance.RegisterObject(new Clan { StringId = "neutral", Name = new TextObject("Neutral"), Culture = World.Culture });
            campaign.ClansList.Add(neutral);
            // Grain gets an item category so that the brewery's input and the village production
            // refer to the same goods.
            ItemCategory grain = MBObjectManager.Instance.RegisterObject(new ItemCategory { StringId = "grain" });
            World.Item("grain", ItemObject.ItemTypeEnum.Goods).ItemCategory = grain;
            World.Village.Village.VillageType.Productions.Add((MBObjectManager.Instance.GetObject<ItemObject>("grain"), 10f));
            // One visible workshop type that consumes grain and one hidden artisans type; the
            // town's first workshop should use the hidden type and the other three the brewery.
            var brewery = new WorkshopType { StringId = "brewery" };
            brewery.Productions.Add(new WorkshopType.Production { Inputs = { (grain, 1) } });
            MBObjectManager.Instance.RegisterObject(brewery);
            var artisans = MBObjectManager.Instance.RegisterObject(new WorkshopType { StringId = "artisans", IsHidden = true });

            // Each builder takes the next counter value for its id, so the town becomes
            // MySettlement_0 and the village MySettlement_1, while the special settlement keeps
            // the id it is given.
            ZaltavoSettlementBehavior.CreateTownSettlement(new Vec2(110, 110), Template);
            ZaltavoSettlementBehavior.CreateVillageSettlement(new Vec2(420, 400), Template);
            ZaltavoSettlementBehavior.CreateSpecialAmbitionSettlement("elf_village_1", new Vec2(500, 500), Template, "Elf Village");

            Settlement town = Settlement.Find("MySettlement_0"), village = Settlement.Find("MySettlement_1"), elf = Settlement.Find("elf_village_1");
            Assert.True(town.IsTown);
            Assert.Equal(Clan.PlayerClan, town.OwnerClan);
            Assert.Equal(new[] { Occupation.Merchant, Occupation.GangLeader, Occupation.Artisan }, town.Notables.Select(n => n.Occupation).ToArray());
            // There are four workshops: index 0 belongs to an artisan and uses the hidden type,
            // and indices 1 to 3 are breweries.
            Assert.Equal(4, town.Town.Workshops.Length);
            Assert.True(town.Town.Workshops[0].Owner.IsArtisan);
            Assert.Same(artisans, town.Town.Workshops[0].WorkshopType);
            Assert.All(town.Town.Workshops.Skip(1), w => Assert.Same(brewery, w.WorkshopType));
            // Three common areas, each owned by a gang leader notable.
            Assert.Equal(3, town.CommonAreas.Count);
            Assert.All(town.CommonAreas, a => Assert.True(a.CommonAreaPartyComponent.Owner.IsGangLeader));
            Assert.True(village.IsVillage);
            Assert.Equal("castle_EN1", village.Village.TradeBound.StringId);
            Assert.Single(village.Notables);
            Assert.Equal(neutral, elf.OwnerClan);
            Assert.Equal("Elf Village", elf.Name.ToString());
            Assert.Equal(100, elf.ItemRoster.GetItemNumber(DefaultItems.Grain));
            // One saved spec per built settlement, three so far.
            Assert.Equal(3, campaign.GetCampaignBehavior<ZaltavoSettlementBehavior>().NewSettlementsData.SettlementSpecs.Count);
            // Keeping only the ids whose entity hangs under the template, then comparing with the
            // full list, proves that all three entities were parented.
            Assert.Equal(new[] { "MySettlement_0", "MySettlement_1", "elf_village_1" }, new[] { "MySettlement_0", "MySettlement_1", "elf_village_1" }.Where(id => MapScene.GetCampaignEntityWithName(id).Parent?.Name == Template));

            // after a load, only the player's own settlement takes the saved player settlement name
            ZaltavoSettlementBehavior.CreateAmbitionSettlement(new Vec2(300, 200), Template);
            // The names are checked only after one application tick following the load, the same
            // tick the rebuild test relies on.
            Host.Module.LoadCampaign(Host.Module.SaveCampaign());
            Host.Module.ApplicationTick(0.1f);
            // The town and village take their ids as names and the special settlement keeps its
            // given name; only MySettlement_2 gets the saved player settlement name.
            Assert.Equal(new[] { "MySettlement_0", "MySettlement_1", "Elf Village", "Player’s Settlement" }, new[] { "MySettlement_0", "MySettlement_1", "elf_village_1", "MySettlement_2" }.Select(id => Settlement.Find(id).Name.ToString()));
        }

        [Fact]
        public void FirstMapTickAfterLoadRebuildsTheSavedSettlementAndItsMapEntity()
        {
            NewCampaignWithTemplate();
            MobileParty.MainParty.Position2D = new Vec2(300, 200);
            Settlement built = BuildOwnSettlement();
            var save = Host.Module.SaveCampaign();
            // Removing the settlement from the saved world makes the load start without it, so
            // only the module's own spec can bring it back.
            save.World.SettlementsList.Remove(built);

            Host.Module.LoadCampaign(save);
            // Right after the load the settlement is absent; it reappears only on the first
            // application tick.
            Assert.Null(Settlement.Find("MySettlement_0"));
            Host.Module.ApplicationTick(0.1f);

            Settlement loaded = Settlement.Find("MySettlement_0");
            Assert.IsType<ZaltavoSettlementComponent>(loaded.SettlementComponent);
            Assert.Equal("Player’s Settlement", loaded.Name.ToString());
            GameEntity entity = MapScene.GetCampaignEntityWithName("MySettlement_0");
            Assert.Equal(Template, entity.Parent.Name);
            Assert.Equal(new Vec3(300, 200, 0), entity.GetGlobalFrame().origin);
        }

        [Fact]
        public void DailyGiftAddsGoodsToTheOwnSettlementIncludingGrain()
        {
            Campaign campaign = NewCampaignWithTemplate();
            Settlement settlement = BuildOwnSettlement();
            // A long stretch of campaign time, so the daily gifts have time to add up.
            campaign.Tick(24 * 200);
            Assert.True(settlement.ItemRoster.GetItemNumber(DefaultItems.Grain) > 100);
            foreach (ItemObject item in new[] { DefaultItems.Meat, DefaultItems.HardWood, DefaultItems.IronOre, DefaultItems.Tools })
                Assert.True(settlement.ItemRoster.GetItemNumber(item) > 0, item.StringId);
            // 110 is the starting stock of 100 grain and 10 mules, so the gifts over this stretch
            // must total between 60 and 140 items.
            Assert.InRange(settlement.ItemRoster.Sum(e => e.Amount) - 110, 60, 140);
        }

        [Fact]
        public void SettlementDataIsSavedLoadedAndResetAtGameEnd()
        {
            NewCampaignWithTemplate();
            BuildOwnSettlement();
            Campaign loaded = Host.Module.LoadCampaign(Host.Module.SaveCampaign());
            var data = loaded.GetCampaignBehavior<ZaltavoSettlementBehavior>().NewSettlementsData;
            // One build leaves the id counter at 1, ready for MySettlement_1.
            Assert.Equal(1, data.NewSettlementId);
            Assert.Equal(Template, data.SettlementTemplateMapping["MySettlement_0"]);
            // The spec is stored as text that holds the component element with the settlement id.
            Assert.Contains("ZaltavoSettlementComponent id=\"MySettlement_0\"", data.SettlementSpecs.Single());

            // Ending the game resets the counter on the same behaviour object, so a new game
            // starts again at MySettlement_0.
            Host.Module.EndGame();
            Assert.Equal(0, loaded.GetCampaignBehavior<ZaltavoSettlementBehavior>().NewSettlementsData.NewSettlementId);
        }

        [Fact]
        public void OwnSettlementLocationsOpenTheirMissionsOnlyThroughItsEncounter()
        {
            NewCampaignWithTemplate();
            Settlement settlement = BuildOwnSettlement();
            // A vanilla town must not get the module's encounter; Finish clears that encounter
            // before the own settlement is entered.
            EnterSettlement(World.Town);
            Assert.IsNotType<ZaltavoSettlementEncounter>(PlayerEncounter.LocationEncounter);
            PlayerEncounter.Finish();

            EnterSettlement(settlement);
            var encounter = Assert.IsType<ZaltavoSettlementEncounter>(PlayerEncounter.LocationEncounter);
            // LocationComplex.Current is the own settlement's complex here, because
            // EnterSettlement made it the current settlement.
            var center = (Mission)encounter.CreateAndOpenMissionController(LocationComplex.Current.GetLocationWithId("player_settlement_center"));
            Assert.Equal("player_settlement", center.SceneName);
            Assert.Equal("player_settlement_center", center.GetMissionBehavior<SandBox.Missions.MissionLogics.MissionAgentHandler>().CurrentLocation.StringId);
            center.EndMission();
            // The lord's hall opens its own scene, not the centre's scene.
            var lordsHall = (Mission)encounter.CreateAndOpenMissionController(LocationComplex.Current.GetLocationWithId("player_settlement_lordshall"));
            Assert.Equal("player_test_lordshall", lordsHall.SceneName);
            lordsHall.EndMission();
            // A location outside the own settlement's set opens nothing and returns null.
            Assert.Null(encounter.CreateAndOpenMissionController(new Location("town_center", "empire_town_l")));
        }

        [Fact]
        public void MissionOpenersOpenTheirMissionsAndTheCampMissionGetsTheSpecialViews()
        {
            NewCampaignWithTemplate();
            // The centre opener adds an agent handler and a visual tracker but no MissionView
            // behaviours at all.
            Mission centre = SelfSettlementMissionMethod.OpenSelfSettlementCenterMission("player_settlement");
            Assert.Equal("SelfSettlementCenter", centre.MissionName);
            Assert.NotNull(centre.GetMissionBehavior<SandBox.Missions.MissionLogics.MissionAgentHandler>());
            Assert.NotNull(centre.GetMissionBehavior<VisualTrackerMissionBehavior>());
            Assert.Empty(centre.MissionBehaviors.OfType<TaleWorlds.MountAndBlade.View.MissionViews.MissionView>());
            centre.EndMission();

            // The camp mission is expected under the name SepcialMission, with its controller, the
            // campaign view, two music components and twenty mission views in total.
            Mission camp = SelfSettlementMissionMethod.OpenZaltavoCampMission("zaltavo_camp");
            Assert.Equal("SepcialMission", camp.MissionName);
            Assert.NotNull(camp.GetMissionBehavior<newMissionController>());
            Assert.NotNull(camp.GetMissionBehavior<SandBox.View.Missions.MissionCampaignView>());
            Assert.Equal(2, camp.GetMissionBehavior<TaleWorlds.MountAndBlade.View.MissionViews.Sound.MusicMissionView>().MusicComponents.Length);
            Assert.Equal(20, camp.MissionBehaviors.OfType<TaleWorlds.MountAndBlade.View.MissionViews.MissionView>().Count());
            camp.EndMission();

            Mission special = SelfSettlementMissionMethod.OpenZaltavoSpecialBattleMission("zaltavo_camp");
            Assert.NotNull(special.GetMissionBehavior<SpecialBattleMissionController>());
            special.EndMission();

            // The battle opener is expected to take its sides from a current map event, so a field
            // battle between the main party and a five-man enemy party is set up first.
            var enemy = MobileParty.CreateParty("enemy_party", null, p => p.ActualClan = World.LordClan);
            enemy.AddElementToMemberRoster(World.Culture.BasicTroop, 5);
            new MapEvent(MapEvent.BattleTypes.FieldBattle, MobileParty.MainParty.Party, enemy.Party);
            Mission battle = SelfSettlementMissionMethod.OpenBattleJustHero("battle_terrain_a", "1");
            var combatants = battle.GetMissionBehavior<MissionCombatantsLogic>();
            Assert.Equal(enemy.Party, combatants.DefenderLeaderBattleCombatant);
            Assert.Equal(PartyBase.MainParty, combatants.AttackerLeaderBattleCombatant);
            Assert.True(battle.GetMissionBehavior<AssignPlayerRoleInTeamMissionController>().IsPlayerGeneral);
            battle.EndMission();
        }

        [Fact]
        public void OnlySelfBuiltSettlementsCountAsSelfSettlements()
        {
            NewCampaignWithTemplate();
            Settlement own = BuildOwnSettlement();
            // Self-built settlements are told apart from the vanilla town, village and hideout;
            // two settlements with no component differ only in id, and only camp_1 counts.
            Assert.True(own.IsSelfSettlement());
            Assert.False(World.Town.IsSelfSettlement());
            Assert.False(World.Village.IsSelfSettlement());
            Assert.False(World.NewSettlement("hideout_1", new Hideout(), World.LordClan, new Vec2(0, 0)).IsSelfSettlement());
            Assert.False(World.NewSettlement("witch_hut", null, World.LordClan, new Vec2(0, 0)).IsSelfSettlement());
            Assert.True(World.NewSettlement("camp_1", null, World.LordClan, new Vec2(0, 0)).IsSelfSettlement());
        }
    }
}
