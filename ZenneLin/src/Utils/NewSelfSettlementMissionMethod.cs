/*
 * Opens two custom missions on a given scene at night, each with its own list of mission
 * behaviors. Both methods build the same setup. Two combatants each get a random culture and
 * banner. The character with ID story_zaltavo_knight_leader goes on both sides and the player on
 * the defender side, with one-infantry troop suppliers indexed by side. Each method then opens a
 * mission named "SepcialMission" at hour 22 with a spring atmosphere from
 * CreateAtmosphereInfoForMission. The second method differs only in its behavior list.
 */
using System.Collections.Generic;
using ZenneLin.CameraMission;
using TaleWorlds.MountAndBlade;
using TaleWorlds.MountAndBlade.Source.Missions;
using TaleWorlds.Library;
using TaleWorlds.Core;
using SandBox.Missions.MissionLogics;
using SandBox.Conversation.MissionLogics;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;
using TaleWorlds.CampaignSystem;
using ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.MosnterPackage;
using ZenneLin.MistyForest.MissionLogics;


namespace ZenneLin.Utils
{
	/// <summary>
	/// These attributes mark the class and its methods for the game's mission manager.
	/// </summary>
	[MissionManager]
	public static class NewSelfSettlementMissionMethod
	{
		[MissionMethod]
		public static global::TaleWorlds.MountAndBlade.Mission OpenZaltavoFirstNight(string scene)
		{
			// The character is found by string ID; it is added once to each side and made general
			// of both.
			BasicCharacterObject Auror = CharacterObject.Find("story_zaltavo_knight_leader");
			
			// Culture and banner are picked at random on every call, so they vary between
			// openings.
			CustomBattleCombatant value = new CustomBattleCombatant(new TextObject("问问", null), MBObjectManager.Instance.GetObjectTypeList<BasicCultureObject>().GetRandomElement<BasicCultureObject>(), Banner.CreateRandomBanner());
			CustomBattleCombatant value2 = new CustomBattleCombatant(new TextObject("算是", null), MBObjectManager.Instance.GetObjectTypeList<BasicCultureObject>().GetRandomElement<BasicCultureObject>(), Banner.CreateRandomBanner());
			
			value.AddCharacter(Auror, 1);
			value.AddCharacter(CharacterObject.PlayerCharacter, 1);
			value2.AddCharacter(Auror, 1);
			value.SetGeneral(Auror);
			value2.SetGeneral(Auror);
			// The player was added to the first combatant, which takes the defender side.
			value.Side = BattleSideEnum.Defender;
			value2.Side = BattleSideEnum.Attacker;
			bool isPlayerSergeant = value.Side == BattleSideEnum.Defender;
			// Suppliers are stored at the index given by each combatant's side enum value; the
			// defender supplier gets both flags true, the attacker supplier both false.
			IMissionTroopSupplier[] troopSuppliers = new IMissionTroopSupplier[2];
			CustomBattleTroopSupplier.Limits limits = new CustomBattleTroopSupplier.Limits();
			// Each side is limited to one infantry troop.
			limits.AddTroopSizeLimitForFormation(FormationClass.Infantry, 1);
			CustomBattleTroopSupplier.Limits limits2 = new CustomBattleTroopSupplier.Limits();
			limits2.AddTroopSizeLimitForFormation(FormationClass.Infantry, 1);
			CustomBattleTroopSupplier value3 = new CustomBattleTroopSupplier(value, true, true, limits);
			troopSuppliers[(int)value.Side] = value3;
			CustomBattleTroopSupplier value4 = new CustomBattleTroopSupplier(value2, false, false, limits2);
			troopSuppliers[(int)value2.Side] = value4;

			string name = "SepcialMission";
			// The loading screen is shown, the mission runs outside campaign mode, and the clock
			// is set to 22, matching the hour passed for the atmosphere.
			MissionInitializerRecord rec = new MissionInitializerRecord(scene)
			{
				DoNotUseLoadingScreen = false,
				PlayingInCampaignMode = false,
				TimeOfDay = 22f,
				AtmosphereOnCampaign = NewSelfSettlementMissionMethod.CreateAtmosphereInfoForMission("spring", 22)
			};
			// The delegate builds a new behavior array each time it is called; SpawnAgent is
			// constructed with null.
			return MissionState.OpenNew(name, rec, (Mission missionController) => new MissionBehavior[]
			{
			new CampaignMissionComponent(),
			new MissionSettlementPrepareLogic(),
			new MissionOptionsComponent(),
			new MissionConversationLogic(),
			new EquipmentControllerLeaveLogic(),
			new SpawnAgent(null)
			
			}, true, false);
		}


		/// <summary>
		/// The setup matches OpenZaltavoFirstNight; only the behaviors after
		/// EquipmentControllerLeaveLogic differ.
		/// </summary>
		[MissionMethod]
		public static global::TaleWorlds.MountAndBlade.Mission OpenZaltavoFirstNight2(string scene)
		{
			BasicCharacterObject Auror = CharacterObject.Find("story_zaltavo_knight_leader");

			CustomBattleCombatant value = new CustomBattleCombatant(new TextObject("问问", null), MBObjectManager.Instance.GetObjectTypeList<BasicCultureObject>().GetRandomElement<BasicCultureObject>(), Banner.CreateRandomBanner());
			CustomBattleCombatant value2 = new CustomBattleCombatant(new TextObject("算是", null), MBObjectManager.Instance.GetObjectTypeList<BasicCultureObject>().GetRandomElement<BasicCultureObject>(), Banner.CreateRandomBanner());

			value.AddCharacter(Auror, 1);
			value.AddCharacter(CharacterObject.PlayerCharacter, 1);
			value2.AddCharacter(Auror, 1);
			value.SetGeneral(Auror);
			value2.SetGeneral(Auror);
			value.Side = BattleSideEnum.Defender;
			value2.Side = BattleSideEnum.Attacker;
			bool isPlayerSergeant = value.Side == BattleSideEnum.Defender;
			IMissionTroopSupplier[] troopSuppliers = new IMissionTroopSupplier[2];
			CustomBattleTroopSupplier.Limits limits = new CustomBattleTroopSupplier.Limits();
			limits.AddTroopSizeLimitForFormation(FormationClass.Infantry, 1);
			CustomBattleTroopSupplier.Limits limits2 = new CustomBattleTroopSupplier.Limits();
			limits2.AddTroopSizeLimitForFormation(FormationClass.Infantry, 1);
			CustomBattleTroopSupplier value3 = new CustomBattleTroopSupplier(value, true, true, limits);
			troopSuppliers[(int)value.Side] = value3;
			CustomBattleTroopSupplier value4 = new CustomBattleTroopSupplier(value2, false, false, limits2);
			troopSuppliers[(int)value2.Side] = value4;

			string name = "SepcialMission";
			MissionInitializerRecord rec = new MissionInitializerRecord(scene)
			{
				DoNotUseLoadingScreen = false,
				PlayingInCampaignMode = false,
				TimeOfDay = 22f,
				AtmosphereOnCampaign = NewSelfSettlementMissionMethod.CreateAtmosphereInfoForMission("spring", 22)
			};
			// InitializationMissionLogic is listed before SpawnAgent2 and
			// MonsterMissionController, and SpawnAgent2 receives null.
			return MissionState.OpenNew(name, rec, (Mission missionController) => new MissionBehavior[]
			{
			new CampaignMissionComponent(),
			new MissionSettlementPrepareLogic(),
			new MissionOptionsComponent(),
			new MissionConversationLogic(),
			new EquipmentControllerLeaveLogic(),
			new InitializationMissionLogic(),
			new SpawnAgent2(null),
			new MonsterMissionController()

			}, true, false);
		}

		/// <summary>
		/// Maps a season name and an hour to atmosphere settings: seasons spring, summer, fall and
		/// winter become 0 to 3, and only hours 6, 12, 15, 18 and 22 match an atmosphere name.
		/// </summary>
		private static AtmosphereInfo CreateAtmosphereInfoForMission(string seasonId, int timeOfDay)
		{
			Dictionary<string, int> dictionary = new Dictionary<string, int>
			{
				{
					"spring",
					0
				},
				{
					"summer",
					1
				},
				{
					"fall",
					2
				},
				{
					"winter",
					3
				}
			};
			int startingSeasonForCampaign = 0;
			// On a miss TryGetValue writes 0, so an unknown season such as "autumn" gives season
			// 0, the same as spring.
			dictionary.TryGetValue(seasonId, out startingSeasonForCampaign);

			
			Dictionary<int, string> strings = new Dictionary<int, string>
			{
				{
					6,
					"TOD_06_00_SemiCloudy"
				},
				{
					12,
					"TOD_12_00_SemiCloudy"
				},
				{
					15,
					"TOD_04_00_SemiCloudy"
				},
				{
					18,
					"TOD_03_00_SemiCloudy"
				},
				{
					22,
					"TOD_01_00_SemiCloudy"
				}
			};
			string atmosphereName = "field_battle";
			// On a miss TryGetValue writes null over the initial value, so hour 22 gives
			// "TOD_01_00_SemiCloudy" while hour 10 gives a null name.
			strings.TryGetValue(timeOfDay, out atmosphereName);
			
			// Only the atmosphere name and season are set; other time fields keep their defaults.
			AtmosphereInfo result = new AtmosphereInfo
			{
				AtmosphereName = atmosphereName,
				TimeInfo = new TimeInformation
				{
					Season = startingSeasonForCampaign
				}
			};
			return result;
		}
	}
}
