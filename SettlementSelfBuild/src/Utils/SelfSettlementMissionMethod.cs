/*
 * Opens custom missions from a scene name: each public method builds a MissionInitializerRecord,
 * then calls MissionState.OpenNew with a mission type name and a delegate that creates the
 * mission's behavior list when the mission is set up. The MissionManager and MissionMethod
 * attributes register the class and its tagged openers with the game's mission system. The
 * walkable-scene opener takes an optional location and conversation partner. The camp, special
 * battle and normal battle openers build two small custom combatants around one looked-up
 * character. The hero battle opener reads the player's current map event, so that event must
 * exist.
 */
using Helpers;
using SandBox;
using SandBox.Conversation.MissionLogics;
using SandBox.Missions.AgentBehaviors;
using SandBox.Missions.MissionLogics;
using SettlementSelfBuild.SettlementMissionLogic;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using TaleWorlds.MountAndBlade.Source.Missions;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.ObjectSystem;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.CampaignSystem.Settlements.Locations;

namespace SettlementSelfBuild.Utils
{
    [MissionManager]
    public static class SelfSettlementMissionMethod
    {
		/// <summary>
		/// Opens a scene with agent, conversation, fight, crime and boundary handling. location
		/// goes to MissionAgentHandler and talkToChar goes to MissionConversationLogic, and both
		/// may stay null. sceneLevels passes through to the initializer record unchanged.
		/// </summary>
		[MissionMethod]
		public static Mission OpenSelfSettlementCenterMission(string scene, Location location = null, CharacterObject talkToChar = null, string sceneLevels = null)
		{
            // The behaviors are created inside the delegate, so each opened mission gets fresh
            // instances that capture location and talkToChar as given at call time.
            return MissionState.OpenNew("SelfSettlementCenter", SandBoxMissions.CreateSandBoxMissionInitializerRecord(scene, sceneLevels, false, TaleWorlds.Engine.DecalAtlasGroup.All), (Mission mission) => new MissionBehavior[]
            {

                new MissionOptionsComponent(),
                new CampaignMissionComponent(),
                new MissionBasicTeamLogic(),
                new NotableSpawnPointHandler(),
                new BasicLeaveMissionLogic(),
                new LeaveMissionLogic(),
                new MissionAgentLookHandler(),
                new SandBoxMissionHandler(),
                new MissionConversationLogic(talkToChar),
                new MissionFightHandler(),
                new MissionAgentHandler(location),
                new MissionAlleyHandler(),
                new HeroSkillHandler(),
                new MissionFacialAnimationHandler(),
                new MissionAgentPanicHandler(),
                new BattleAgentLogic(),
                new MountAgentLogic(),
                new MissionCrimeHandler(),
                new MissionDebugHandler(),
                new MissionHardBorderPlacer(),
                new MissionBoundaryPlacer(),
                new EquipmentControllerLeaveLogic(),
                new MissionBoundaryCrossingHandler(),
                new VisualTrackerMissionBehavior()
            }, true, true);
        }

		/// <summary>
		/// Opens the given scene with the scene level string "1". The first combatant holds one
		/// looked-up character and one player character, and the second holds one copy of the
		/// looked-up character. Both sides use that same character as general.
		/// </summary>
		[MissionMethod]
		public static Mission OpenZaltavoCampMission(string scene)
		{
            BasicCharacterObject basicCharacterObject = Game.Current.ObjectManager.GetObject<BasicCharacterObject>("story_zaltavo_knight_leader");
            // GetRandomElement picks from all registered cultures, so the two sides may get
            // different cultures on each call, and each banner is random as well.
            CustomBattleCombatant customBattleCombatant = new CustomBattleCombatant(new TextObject("问问"), MBObjectManager.Instance.GetObjectTypeList<BasicCultureObject>().GetRandomElement<BasicCultureObject>(), Banner.CreateRandomBanner());
            CustomBattleCombatant customBattleCombatant2 = new CustomBattleCombatant(new TextObject("算是"), MBObjectManager.Instance.GetObjectTypeList<BasicCultureObject>().GetRandomElement<BasicCultureObject>(), Banner.CreateRandomBanner());
            customBattleCombatant.AddCharacter(basicCharacterObject, 1);
            customBattleCombatant.AddCharacter(CharacterObject.PlayerCharacter, 1);
            customBattleCombatant2.AddCharacter(basicCharacterObject, 1);
            customBattleCombatant.SetGeneral(basicCharacterObject);
            customBattleCombatant2.SetGeneral(basicCharacterObject);
            customBattleCombatant.Side = BattleSideEnum.Attacker;
            customBattleCombatant2.Side = BattleSideEnum.Defender;
            bool isPlayerAttacker = customBattleCombatant.Side == BattleSideEnum.Attacker;
            IMissionTroopSupplier[] array = new IMissionTroopSupplier[2];
            // Each side's limit object sets a limit of 1 for the infantry formation.
            CustomBattleTroopSupplier.Limits playerLimits = new CustomBattleTroopSupplier.Limits();
            playerLimits.AddTroopSizeLimitForFormation(FormationClass.Infantry, 1);
            CustomBattleTroopSupplier.Limits enemyLimits = new CustomBattleTroopSupplier.Limits();
            enemyLimits.AddTroopSizeLimitForFormation(FormationClass.Infantry, 1);

            // Each supplier is stored at the index of its combatant's side value, so the attacker
            // and defender suppliers never share a slot.
            array[(int)customBattleCombatant.Side] = new CustomBattleTroopSupplier(customBattleCombatant, true, true, playerLimits);
            array[(int)customBattleCombatant2.Side] = new CustomBattleTroopSupplier(customBattleCombatant2, false, false, enemyLimits);
            // Unlike the walkable-scene opener, no agent, fight or boundary handlers are added,
            // and newMissionController is constructed with null.
            return MissionState.OpenNew("SepcialMission", SandBoxMissions.CreateSandBoxMissionInitializerRecord(scene, "1", false, TaleWorlds.Engine.DecalAtlasGroup.All), (Mission mission) => new MissionBehavior[]
            {
                new CampaignMissionComponent(),
                new MissionSettlementPrepareLogic(),
                new MissionOptionsComponent(),
                new MissionConversationLogic(),
                new EquipmentControllerLeaveLogic(),
                new newMissionController(null)

            }, true, false);

        }

        /// <summary>
        /// Uses the same combatant setup as the camp opener. The mission opens as type "battle",
        /// has no conversation logic and is driven by SpecialBattleMissionController.
        /// </summary>
        [MissionMethod]
        public static Mission OpenZaltavoSpecialBattleMission(string scene)
        {
            BasicCharacterObject basicCharacterObject = Game.Current.ObjectManager.GetObject<BasicCharacterObject>("story_zaltavo_knight_leader");
            CustomBattleCombatant customBattleCombatant = new CustomBattleCombatant(new TextObject("问问"), MBObjectManager.Instance.GetObjectTypeList<BasicCultureObject>().GetRandomElement<BasicCultureObject>(), Banner.CreateRandomBanner());
            CustomBattleCombatant customBattleCombatant2 = new CustomBattleCombatant(new TextObject("算是"), MBObjectManager.Instance.GetObjectTypeList<BasicCultureObject>().GetRandomElement<BasicCultureObject>(), Banner.CreateRandomBanner());
            customBattleCombatant.AddCharacter(basicCharacterObject, 1);
            customBattleCombatant.AddCharacter(CharacterObject.PlayerCharacter, 1);
            customBattleCombatant2.AddCharacter(basicCharacterObject, 1);
            customBattleCombatant.SetGeneral(basicCharacterObject);
            customBattleCombatant2.SetGeneral(basicCharacterObject);
            customBattleCombatant.Side = BattleSideEnum.Attacker;
            customBattleCombatant2.Side = BattleSideEnum.Defender;
            bool isPlayerAttacker = customBattleCombatant.Side == BattleSideEnum.Attacker;
            IMissionTroopSupplier[] array = new IMissionTroopSupplier[2];
            CustomBattleTroopSupplier.Limits playerLimits = new CustomBattleTroopSupplier.Limits();
            playerLimits.AddTroopSizeLimitForFormation(FormationClass.Infantry, 1);
            CustomBattleTroopSupplier.Limits enemyLimits = new CustomBattleTroopSupplier.Limits();
            enemyLimits.AddTroopSizeLimitForFormation(FormationClass.Infantry, 1);

            array[(int)customBattleCombatant.Side] = new CustomBattleTroopSupplier(customBattleCombatant, true, true, playerLimits);
            array[(int)customBattleCombatant2.Side] = new CustomBattleTroopSupplier(customBattleCombatant2, false, false, enemyLimits);
            return MissionState.OpenNew("battle", SandBoxMissions.CreateSandBoxMissionInitializerRecord(scene, "1", false, TaleWorlds.Engine.DecalAtlasGroup.All), (Mission mission) => new MissionBehavior[]
            {
                new CampaignMissionComponent(),
                new MissionSettlementPrepareLogic(),
                new MissionOptionsComponent(),
                new EquipmentControllerLeaveLogic(),
                new SpecialBattleMissionController()

            }, true, false);

        }

        /// <summary>
        /// Builds an AtmosphereInfo from a season id and an hour. Season ids map to 0 through 3,
        /// and timeOfDay must equal one of the five listed hours exactly or the atmosphere name
        /// falls back to "field_battle". Example: ("winter", 12) gives season 3 with
        /// "TOD_12_00_SemiCloudy", while ("winter", 13) gives season 3 with "field_battle".
        /// </summary>
        private static AtmosphereInfo CreateAtmosphereInfoForMission(string seasonId, int timeOfDay)
        {
            Dictionary<string, int> strDictIsFestival = new Dictionary<string, int>
            {
                { "spring", 0 },
                { "summer", 1 },
                { "fall", 2 },
                { "winter", 3 }
            };
            int season = 0;
            // TryGetValue writes 0 on a miss, so an unknown or differently cased id such as
            // "Winter" gives season 0, the same as "spring". A null seasonId makes TryGetValue
            // throw.
            strDictIsFestival.TryGetValue(seasonId, out season);
            Dictionary<int, string> todToTodString = new Dictionary<int, string>
            {
                { 6, "TOD_06_00_SemiCloudy" },
                { 12, "TOD_12_00_SemiCloudy" },
                { 15, "TOD_04_00_SemiCloudy" },
                { 18, "TOD_03_00_SemiCloudy" },
                { 22, "TOD_01_00_SemiCloudy" }
            };
            string atmosphereTimeOfDay = "field_battle";
            // On a miss TryGetValue sets atmosphereTimeOfDay to null, so this reassignment is what
            // restores the "field_battle" fallback. The initial value alone would be overwritten.
            if (!todToTodString.TryGetValue(timeOfDay, out atmosphereTimeOfDay))
                atmosphereTimeOfDay = "field_battle";
            return new AtmosphereInfo
            {
                AtmosphereName = atmosphereTimeOfDay,
                TimeInfo = new TimeInformation
                {
                    Season = season
                }
            };
        }
        /// <summary>
        /// Opens a field battle for the player's current map event. The involved parties and both
        /// side leaders come from MobileParty.MainParty.MapEvent, so an active map event is
        /// required. upgradeLevel is used as the scene levels string.
        /// </summary>
        public static Mission OpenBattleJustHero(string scene, string upgradeLevel)
        {
            // In campaign mode the atmosphere comes from the weather model for the current time at
            // the main party's position. In any other mode PlayingInCampaignMode is false and no
            // atmosphere is set.
            MissionInitializerRecord rec = new MissionInitializerRecord(scene)
            {
                PlayingInCampaignMode = (Campaign.Current.GameMode == CampaignGameMode.Campaign),
                AtmosphereOnCampaign = ((Campaign.Current.GameMode == CampaignGameMode.Campaign) ? Campaign.Current.Models.MapWeatherModel.GetAtmosphereModel(CampaignTime.Now, MobileParty.MainParty.GetLogicalPosition()) : null),
                SceneLevels = upgradeLevel
            };
            
            // These three values are read once before the mission opens and captured by the
            // delegate, so the behaviors see the state at call time.
            bool isPlayerSergeant = MobileParty.MainParty.MapEvent.IsPlayerSergeant();
            bool isPlayerInArmy = MobileParty.MainParty.Army != null;
            List<string> heroesOnPlayerSideByPriority = HeroHelper.OrderHeroesOnPlayerSideByPriority();
            return MissionState.OpenNew("Battle", rec, delegate (Mission mission)
            {
                List<MissionBehavior> list = new List<MissionBehavior>();
                list.Add(new MissionOptionsComponent());
                list.Add(new CampaignMissionComponent());
                list.Add(new BattleEndLogic());
                // The defender leader party is passed before the attacker leader party, and the
                // player's own side is PartyBase.MainParty.
                list.Add(new MissionCombatantsLogic(MobileParty.MainParty.MapEvent.InvolvedParties, PartyBase.MainParty, MobileParty.MainParty.MapEvent.GetLeaderParty(BattleSideEnum.Defender), MobileParty.MainParty.MapEvent.GetLeaderParty(BattleSideEnum.Attacker), Mission.MissionTeamAITypeEnum.FieldBattle, isPlayerSergeant));
                list.Add(new BattleMissionStarterLogic());
                list.Add(new BattleSpawnLogic("battle_set"));
                list.Add(new MissionAgentPanicHandler());
                list.Add(new BattleObserverMissionLogic());
                

                list.Add(new MissionFightHandler());
                list.Add(new MountAgentLogic());
                list.Add(new BattleAgentLogic());
                list.Add(new AgentVictoryLogic());
                list.Add(new MissionDebugHandler());
                list.Add(new MissionHardBorderPlacer());
                list.Add(new MissionBoundaryPlacer());
                list.Add(new MissionBoundaryCrossingHandler());
                list.Add(new BattleMissionAgentInteractionLogic());
                list.Add(new HighlightsController());
                list.Add(new BattleHighlightsController());
                // The first two arguments are always opposite: a sergeant player gives false then
                // true, and any other player gives true then false.
                list.Add(new AssignPlayerRoleInTeamMissionController(!isPlayerSergeant, isPlayerSergeant, isPlayerInArmy, heroesOnPlayerSideByPriority));
                string text = MapEvent.PlayerMapEvent.AttackerSide.LeaderParty.LeaderHero?.Name.ToString();
                string text2 = MapEvent.PlayerMapEvent.DefenderSide.LeaderParty.LeaderHero?.Name.ToString();

                return list.ToArray();
            }, true, true);
        }
        /// <summary>
        /// Opens a field battle between two custom combatants that each hold one copy of the
        /// looked-up character. Unlike the camp opener, the player character is added to neither
        /// side and no troop limits are set.
        /// </summary>
        public static Mission OpenBattleNormal(string scene, string sceneLevels)
        {
            BasicCharacterObject basicCharacterObject = Game.Current.ObjectManager.GetObject<BasicCharacterObject>("story_zaltavo_knight_leader");
            CustomBattleCombatant playerParty = new CustomBattleCombatant(new TextObject("问问"), MBObjectManager.Instance.GetObjectTypeList<BasicCultureObject>().GetRandomElement<BasicCultureObject>(), Banner.CreateRandomBanner());
            CustomBattleCombatant enemyParty = new CustomBattleCombatant(new TextObject("算是"), MBObjectManager.Instance.GetObjectTypeList<BasicCultureObject>().GetRandomElement<BasicCultureObject>(), Banner.CreateRandomBanner());
            playerParty.AddCharacter(basicCharacterObject, 1);
            enemyParty.AddCharacter(basicCharacterObject, 1);
            playerParty.SetGeneral(basicCharacterObject);
            enemyParty.SetGeneral(basicCharacterObject);
            playerParty.Side = BattleSideEnum.Attacker;
            enemyParty.Side = BattleSideEnum.Defender;
            bool isPlayerAttacker = playerParty.Side == BattleSideEnum.Attacker;
            IMissionTroopSupplier[] array = new IMissionTroopSupplier[2];

            array[(int)playerParty.Side] = new CustomBattleTroopSupplier(playerParty, true, true);
            array[(int)enemyParty.Side] = new CustomBattleTroopSupplier(enemyParty, false, false);
            // isPlayerSergeant is fixed to true, so the role controller always receives false and
            // true for its first two arguments, and only isPlayerInArmy depends on the main party.
            bool isPlayerSergeant = true;
            bool isPlayerInArmy = MobileParty.MainParty.Army != null;
            MissionInitializerRecord rec = SandBoxMissions.CreateSandBoxMissionInitializerRecord(scene, sceneLevels, false, TaleWorlds.Engine.DecalAtlasGroup.All);
            return MissionState.OpenNew("Battle", rec, delegate (Mission mission)
            {
                MissionBehavior[] obj = new MissionBehavior[26];
                obj[0] = new MissionOptionsComponent();
                obj[1] = new CampaignMissionComponent();
                obj[2] = new BattleEndLogic();
                // With playerParty set as attacker, isPlayerAttacker is true, so the defender
                // argument is enemyParty and the attacker argument is playerParty. Null is passed
                // for the involved parties.
                obj[3] = new MissionCombatantsLogic(null, playerParty, !isPlayerAttacker ? playerParty : enemyParty, isPlayerAttacker ? playerParty : enemyParty, Mission.MissionTeamAITypeEnum.FieldBattle, true);
                obj[5] = new BattleMissionStarterLogic();
                obj[6] = new BattleSpawnLogic("battle_set");
                obj[9] = new BaseMissionTroopSpawnHandler();
                obj[11] = new BattleObserverMissionLogic();

                obj[12] = new BattleAgentLogic();
                obj[13] = new AgentVictoryLogic();
                obj[14] = new MissionDebugHandler();
                obj[15] = new MissionAgentPanicHandler();
                obj[16] = new MissionHardBorderPlacer();
                obj[17] = new MissionBoundaryPlacer();
                obj[18] = new MissionBoundaryCrossingHandler();
                obj[19] = new BattleMissionAgentInteractionLogic();
                obj[21] = new AgentMoraleInteractionLogic();
                obj[22] = new HighlightsController();
                obj[23] = new BattleHighlightsController();
                obj[24] = new AssignPlayerRoleInTeamMissionController(!isPlayerSergeant, isPlayerSergeant, isPlayerInArmy);
                // The last slot, index 25, holds the bodyguard behavior, which receives
                // bodyguardPartyName and a second text object.
                int num = 25;
                TextObject bodyguardPartyName = new TextObject("2");
                obj[num] = new CreateBodyguardMissionBehavior(bodyguardPartyName, new TextObject("3"));
                return obj.Where(b => b != null).ToArray();
            }, true, true);
        }
    }
}
