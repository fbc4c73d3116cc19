// Part 001 (BaseOverhaul): each job through the module as the example starts it.
using System.Linq;
using BaseOverhaul.GameData;
using Example;
using SandBox.Missions.MissionLogics;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.CampaignBehaviors;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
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
    /// Every test starts a new campaign through Host.NewCampaign, directly or through a helper.
    /// Static objects such as CustomGameSetting.customGameSetting and GameResourcesData.instance
    /// still outlive a test, so tests that change them put them back.
    /// </summary>
    public class BaseOverhaulTests
    {
        [Fact]
        public void ModuleLoadAppliesThePatchesOfScenesSkinsAndActionSets()
        {
            Host.NewCampaign();
            // Loading the module must add this scene to the battle list, point the base skins at
            // the module's file, and leave processed skin and action-set XML on the host.
            Assert.Contains("zaltavo_battle_plain_a", GameSceneDataManager.Instance.SingleplayerBattleScenes);
            Assert.EndsWith("zaltavo_skins.xml", Host.Module.BaseSkinsXmlPath);
            Assert.Contains("<skin id=\"human\"", Host.Module.ProcessedSkinsXml);
            // The processed action-set XML must hold exactly one action_set with exactly two
            // action elements.
            var actionSets = System.Xml.Linq.XDocument.Parse(Host.Module.ProcessedActionSetsXml).Descendants("action_set").ToList();
            Assert.Single(actionSets);
            Assert.Equal(2, actionSets[0].Elements("action").Count());
        }

        [Fact]
        public void CampaignStartSetsTheSandboxFlagAndRegistersTheBehaviour()
        {
            Campaign campaign = Host.NewCampaign();
            // Starting the campaign turns on the static sandbox flag and adds BaseBehaviour to the
            // campaign.
            Assert.True(BaseOverhaul.SubModule.ZaltavoSandBoxMode);
            Assert.NotNull(campaign.GetCampaignBehavior<BaseOverhaul.BehaviorBases.BaseBehaviour>());
        }

        [Fact]
        public void NightFieldBattleGetsTorchesBannersAndFireArrowsEveryTenthAndFifteenthSoldier()
        {
            Host.NewCampaign();
            // The first argument separates night from day: 22f here, 12f in the daytime test. The
            // second argument is the soldier count.
            Mission mission = World.StartFieldBattle(22f, 40);
            var names = mission.MissionBehaviors.Select(b => b.GetType().Name).ToList();
            // The test also fixes the order in which the four behaviours are added.
            Assert.Equal(new[] { "AgentHealthLimitLogic", "TorchLogic", "FlagLogic", "FirArrowLogic" }, names);
            var extra = mission.Agents.Select(a => a.Equipment[EquipmentIndex.ExtraWeaponSlot].Item?.StringId).ToList();
            // With 40 agents, agent 0 gets no extra weapon, and exactly four agents each get a
            // torch or a banner.
            Assert.Null(extra[0]);
            Assert.Equal(4, extra.Count(id => id == "mod_torch_2"));
            Assert.Equal(4, extra.Count(id => id == "mod_banner_2"));
            // A torch's weapon entity must carry a light, not just the item.
            Assert.NotNull(mission.Agents.First(a => a.Equipment[EquipmentIndex.ExtraWeaponSlot].Item?.StringId == "mod_torch_2").GetWeaponEntityFromEquipmentSlot(EquipmentIndex.ExtraWeaponSlot).GetLight());
        }

        [Fact]
        public void DaytimeBattleHasNoTorchesButBannersAndNoCombatMissionGetsNothing()
        {
            Host.NewCampaign();
            Mission battle = World.StartFieldBattle(12f, 40);
            // In daylight there is no TorchLogic, yet the same four banners are handed out.
            Assert.DoesNotContain(battle.MissionBehaviors, b => b.GetType().Name == "TorchLogic");
            Assert.Equal(4, battle.Agents.Count(a => a.Equipment[EquipmentIndex.ExtraWeaponSlot].Item?.StringId == "mod_banner_2"));
            // The battle is ended before the next mission starts.
            battle.EndMission();
            Mission quiet = Mission.StartMission("empire_house", Mission.MissionCombatType.NoCombat);
            // A NoCombat mission gets none of the module's behaviours.
            Assert.Empty(quiet.MissionBehaviors);
        }

        [Fact]
        public void TownVisitSpawnsThePlayersHorse()
        {
            Host.NewCampaign();
            // The party must be in the town before the mission starts, so the town controller is
            // added and the player's horse is spawned.
            MobileParty.MainParty.CurrentSettlement = World.Town;
            Mission mission = Mission.StartMission("empire_town_l", Mission.MissionCombatType.Combat, new MissionAgentHandler());
            Assert.Contains(mission.MissionBehaviors, b => b.GetType().Name == "FixedTownCenterMissionController");
            Assert.Contains(mission.Agents, a => a.SpawnEquipment[EquipmentIndex.Horse].Item?.StringId == "empire_horse");
        }

        [Fact]
        public void GatheringPlaceTreesAndRocksGiveWoodAndStoneByToolAndAreUsedUpWithTheirBonus()
        {
            // Starts from the helper's settlement menu. The menu option below opens the gathering
            // mission that becomes Mission.Current.
            Campaign campaign = QuestSystemTests.AtThePresettlementMenu();
            Equipment gear = Hero.MainHero.CharacterObject.Equipment;
            // The axe goes in Weapon1 and the pickaxe in Weapon2, so each can be wielded by slot
            // below.
            gear[EquipmentIndex.Weapon1] = new EquipmentElement(MBObjectManager.Instance.GetObject<ItemObject>("fct_gather_axe"));
            gear[EquipmentIndex.Weapon2] = new EquipmentElement(MBObjectManager.Instance.GetObject<ItemObject>("fct_gather_pickaxe"));
            campaign.GameMenuManager.ChooseOption("player_settlement_resource");
            Mission mission = Mission.Current;
            GameResourcesData data = GameResourcesData.instance;
            // Baseline counts, so every assertion is relative to what the campaign already held.
            int wood = data.PlayerTree, stone = data.PlayerRock;
            var trees = mission.Scene.FindEntitiesWithTag("Zaltavo_tree_000").ToList();
            GameEntity rock = mission.Scene.FindEntityWithTag("Zaltavo_rock_000");
            Assert.Equal(2, trees.Count);

            Agent.Main.TryToWieldWeaponInSlot(EquipmentIndex.Weapon1, Agent.WeaponWieldActionType.Instant, false);
            mission.HitEntity(Agent.Main, trees[0]);
            // One axe hit on a tree gives 3 wood.
            Assert.Equal(wood + 3, data.PlayerTree);
            for (int i = 0; i < 3; i++) mission.HitEntity(Agent.Main, trees[0]);
            // Four hits and the bonus on removal give 3+3+3+1+5 = 15 per tree, and the tree entity
            // is removed.
            Assert.Equal(wood + 3 + 3 + 3 + 1 + 5, data.PlayerTree);
            Assert.True(trees[0].IsRemoved);
            for (int i = 0; i < 4; i++) mission.HitEntity(Agent.Main, trees[1]);
            // The second tree also gives 15 over four hits, so wood + 30 in total. Afterwards no
            // entity with the tag is left.
            Assert.Equal(wood + 30, data.PlayerTree);
            Assert.Empty(mission.Scene.FindEntitiesWithTag("Zaltavo_tree_000"));

            Agent.Main.TryToWieldWeaponInSlot(EquipmentIndex.Weapon2, Agent.WeaponWieldActionType.Instant, false);
            mission.HitEntity(Agent.Main, rock);
            // One pickaxe hit on the rock gives 3 stone.
            Assert.Equal(stone + 3, data.PlayerRock);
            Agent.Main.TryToSheathWeaponInHand(Agent.HandIndex.MainHand, Agent.WeaponWieldActionType.Instant);
            // With the weapon sheathed, the hit gives nothing and posts the bare-hands message.
            mission.HitEntity(Agent.Main, rock);
            Assert.Equal(stone + 3, data.PlayerRock);
            Assert.Equal("You can't acquire resource with you bare hands!", InformationManager.Messages.Last().Information);
            Agent.Main.TryToWieldWeaponInSlot(EquipmentIndex.Weapon2, Agent.WeaponWieldActionType.Instant, false);
            for (int i = 0; i < 3; i++) mission.HitEntity(Agent.Main, rock);
            // Three more pickaxe hits bring the rock to the same 15 total as a tree, and then it
            // is removed.
            Assert.Equal(stone + 15, data.PlayerRock);
            Assert.True(rock.IsRemoved);
        }

        [Fact]
        public void RumourExchangeAnswersWithOneOfTheFortyOneRumours()
        {
            Host.NewCampaign();
            var conversation = Campaign.Current.ConversationManager;
            conversation.StartConversation(World.LordClan.Leader.CharacterObject, "hero_main_options");
            var heard = new System.Collections.Generic.HashSet<int>();
            // Draws 400 answers. If each draw is uniform over 41 rumours, one given rumour is
            // missed with chance (40/41)^400, about 0.00006, so about 0.002 that any is missed.
            for (int i = 0; i < 400; i++)
            {
                conversation.ChoosePlayerOption("add_tavernkeeperDialog_first");
                string line = conversation.SpokenLines.Last();
                // The rumour number is the suffix after the token prefix; for example,
                // "add_tavernkeeperDialog_first_17" gives 17.
                heard.Add(int.Parse(line.Substring("add_tavernkeeperDialog_first_".Length)));
                // Each answer must return to the main options, or the next ChoosePlayerOption
                // would not find the option.
                Assert.Equal("hero_main_options", conversation.CurrentToken);
            }
            // Every number from 1 to 41 must have been heard, and no other number.
            Assert.Equal(Enumerable.Range(1, 41), heard.OrderBy(n => n));
        }

        [Fact]
        public void TownBarracksRecruitsForInfluenceOnlyInTheKingdomsTowns()
        {
            Campaign campaign = Host.NewCampaign();
            var menus = campaign.GameMenuManager;
            MobileParty.MainParty.CurrentSettlement = World.Town;
            menus.OpenMenu("town");
            // The entry option is available in a town of the player's kingdom and switches to the
            // decision menu.
            Assert.True(menus.ChooseOption("town_twoc_addoption1"));
            Assert.Equal("town_menu_decisionfunction", menus.CurrentMenuId);
            // Option 1 is hidden in that menu.
            Assert.DoesNotContain(menus.GetVisibleOptions(), o => o.IdString == "town_test_menu_option1");

            menus.ChooseOption("town_test_menu_option2");
            InformationManager.AnswerInquiry(true);
            // Influence starts at 30. Recruiting the basic troop costs 2, leaving 28.
            Assert.Equal(28f, Clan.PlayerClan.Influence);
            Assert.Equal(1, MobileParty.MainParty.MemberRoster.GetTroopCount(World.Culture.BasicTroop));
            Assert.Contains(InformationManager.Messages, m => m.Information == "You spend 2 influence and imperial_recruitjoined your party.");

            menus.ChooseOption("town_test_menu_option3");
            InformationManager.AnswerInquiry(true);
            // The legionary costs 20, so 28 - 20 = 8 remain.
            Assert.Equal(8f, Clan.PlayerClan.Influence);
            Assert.Equal(1, MobileParty.MainParty.MemberRoster.GetTroopCount(CharacterObject.Find("imperial_legionary")));

            menus.ChooseOption("town_test_menu_option4");
            // Option 4 returns to the town menu.
            Assert.Equal("town", menus.CurrentMenuId);

            // Giving the town to a clan of another kingdom hides the entry option.
            World.Town.OwnerClan = new Clan { StringId = "other_clan", Kingdom = new Kingdom() };
            Assert.DoesNotContain(menus.GetVisibleOptions(), o => o.IdString == "town_twoc_addoption1");
        }

        [Fact]
        public void RecruitingRefusesWhenInfluenceIsBelowTheCost()
        {
            Campaign campaign = Host.NewCampaign();
            MobileParty.MainParty.CurrentSettlement = World.Town;
            campaign.GameMenuManager.OpenMenu("town_menu_decisionfunction");
            // 1.5 is below the cost of 2, so an inquiry titled Not Enough Influence opens instead
            // of a recruit.
            Clan.PlayerClan.Influence = 1.5f;
            campaign.GameMenuManager.ChooseOption("town_test_menu_option2");
            Assert.Equal("Not Enough Influence", ((InquiryData)InformationManager.ActiveInquiry).TitleText);
            InformationManager.AnswerInquiry(true);
            // 19.5 is below the cost of 20 and is refused the same way.
            Clan.PlayerClan.Influence = 19.5f;
            campaign.GameMenuManager.ChooseOption("town_test_menu_option3");
            Assert.Equal("Not Enough Influence", ((InquiryData)InformationManager.ActiveInquiry).TitleText);
            InformationManager.AnswerInquiry(true);
            // After both refusals the influence is unchanged and the roster has no regulars.
            Assert.Equal(19.5f, Clan.PlayerClan.Influence);
            Assert.Equal(0, MobileParty.MainParty.MemberRoster.TotalRegulars);
        }

        [Fact]
        public void HourlyTickRegeneratesCraftingStaminaUpToTheMaximum()
        {
            Campaign campaign = Host.NewCampaign();
            var crafting = campaign.GetCampaignBehavior<CraftingCampaignBehavior>();
            crafting.SetHeroCraftingStamina(Hero.MainHero, 50);
            // One hourly tick adds 2 stamina: 50 becomes 52.
            campaign.Tick(1f);
            Assert.Equal(52, crafting.GetHeroCraftingStamina(Hero.MainHero));
            crafting.SetHeroCraftingStamina(Hero.MainHero, 99);
            campaign.Tick(1f);
            // From 99 the tick stops at the maximum of 100 rather than reaching 101.
            Assert.Equal(100, crafting.GetHeroCraftingStamina(Hero.MainHero));
        }

        [Fact]
        public void SaveAndLoadGiveBackTheSharedDataObjects()
        {
            Host.NewCampaign();
            CustomGameSetting.customGameSetting.IsTorch = false;
            GameResourcesData.instance.PlayerRock = 7;
            var save = Host.Module.SaveCampaign();
            // Both shared objects are replaced or zeroed before loading, so the assertions prove
            // the values came from the save.
            CustomGameSetting.customGameSetting = new CustomGameSetting();
            GameResourcesData.instance.PlayerRock = 0;
            Host.Module.LoadCampaign(save);
            Assert.False(CustomGameSetting.customGameSetting.IsTorch);
            Assert.Equal(7, GameResourcesData.instance.PlayerRock);
            // IsTorch is static and outlives this test. It is set back to true so later tests in
            // the process don't see the loaded false.
            CustomGameSetting.customGameSetting.IsTorch = true;
        }

        [Fact]
        public void TroopsCutAndCopyBackKeepThePlayerAlone()
        {
            Host.NewCampaign();
            MobileParty.MainParty.AddElementToMemberRoster(World.Culture.BasicTroop, 5);
            // A fresh instance, so the cut starts with no data left from another test.
            ZaltavoExtensionDataMethod.instance = new ZaltavoExtensionDataMethod();
            ZaltavoExtensionDataMethod.ZaltavoTroopsCutCopy();
            // After the cut, the five troops are gone and only the player remains, a man count of
            // 1.
            Assert.Equal(1, MobileParty.MainParty.MemberRoster.TotalManCount);
            ZaltavoExtensionDataMethod.ZaltavoTroopsCopyBack();
            // Copying back restores all five basic troops.
            Assert.Equal(5, MobileParty.MainParty.MemberRoster.GetTroopCount(World.Culture.BasicTroop));
        }
    }
}
