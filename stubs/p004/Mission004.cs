// Stand-in for the host game's API (not the host itself): location encounters, sandbox mission openers, battle logics, mission views and their creator scan.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SandBox.Conversation.MissionLogics;
using SandBox.Missions.MissionLogics;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.CampaignSystem.Settlements.Locations;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using TaleWorlds.MountAndBlade.View.MissionViews;

namespace TaleWorlds.CampaignSystem.Encounters
{
    public partial class LocationEncounter
    {
        /// <summary>
        /// In this stub the method always returns null and opens no mission, whatever location is
        /// passed, whereas the game's encounters open the mission for the next location.
        /// </summary>
        public virtual IMission CreateAndOpenMissionController(Location nextLocation, Location previousLocation = null, CharacterObject talkToChar = null, string playerSpecialSpawnTag = null) => null;
    }
}

namespace TaleWorlds.CampaignSystem.MapEvents
{
    public partial class MapEvent
    {
        public IEnumerable<PartyBase> InvolvedParties => AttackerSide.Parties.Concat(DefenderSide.Parties);
        public PartyBase GetLeaderParty(BattleSideEnum side) => side == BattleSideEnum.Attacker ? AttackerSide.LeaderParty : DefenderSide.LeaderParty;
        public bool IsPlayerSergeant() => MobileParty.MainParty.Army != null && MobileParty.MainParty.Army.LeaderParty != MobileParty.MainParty;
    }
}

namespace TaleWorlds.CampaignSystem
{
    public partial class Army
    {
        public MobileParty LeaderParty { get; set; }
    }
}

namespace TaleWorlds.CampaignSystem.Party
{
    public partial class MobileParty
    {
        public Army Army { get; set; }
        public Vec3 GetLogicalPosition() => GetPosition();
    }

    public partial class PartyBase : IBattleCombatant
    {
        public Banner Banner => (MapFaction as Clan)?.Banner ?? (MapFaction as Kingdom)?.RulingClan?.Banner;
        public BasicCultureObject BasicCulture => Culture;
    }
}

namespace TaleWorlds.Engine
{
    public enum DecalAtlasGroup { All, Battle, Town, Village, Interior, Multiplayer }
}

namespace SandBox
{
    public static partial class SandBoxMissions
    {
        /// <summary>
        /// The decalAtlas argument is ignored in this stub: the record's decal atlas group is never
        /// set, unlike the game, which writes it into the record.
        /// </summary>
        public static MissionInitializerRecord CreateSandBoxMissionInitializerRecord(string sceneName, string sceneLevels = "", bool doNotUseLoadingScreen = false, DecalAtlasGroup decalAtlas = DecalAtlasGroup.All)
            => new MissionInitializerRecord(sceneName) { SceneLevels = sceneLevels, DoNotUseLoadingScreen = doNotUseLoadingScreen, PlayingInCampaignMode = Campaign.Current?.GameMode == CampaignGameMode.Campaign };
        /// <summary>
        /// This stub opens the village mission with only three behaviors, a campaign component, an
        /// agent handler for the location and a conversation logic, far fewer than the game
        /// attaches to a village mission.
        /// </summary>
        public static Mission OpenVillageMission(string scene, Location location, CharacterObject talkToChar = null, string sceneLevels = null)
            => MissionState.OpenNew("VillageMission", CreateSandBoxMissionInitializerRecord(scene, sceneLevels), m => new MissionBehavior[] { new CampaignMissionComponent(), new MissionAgentHandler(location), new MissionConversationLogic(talkToChar) });
        /// <summary>
        /// As with the village opener, this indoor mission gets only the same three behaviors,
        /// while the game adds many more.
        /// </summary>
        public static Mission OpenIndoorMission(string scene, Location location, CharacterObject talkToChar = null, string sceneLevels = null)
            => MissionState.OpenNew("IndoorMission", CreateSandBoxMissionInitializerRecord(scene, sceneLevels), m => new MissionBehavior[] { new CampaignMissionComponent(), new MissionAgentHandler(location), new MissionConversationLogic(talkToChar) });
    }
}

namespace SandBox.Missions.MissionLogics
{
    public partial class MissionAgentHandler
    {
        public Location CurrentLocation { get; }
        public MissionAgentHandler(Location location = null) { CurrentLocation = location; }
    }

    public partial class NotableSpawnPointHandler : MissionLogic { }
    public partial class MissionAgentLookHandler : MissionLogic { }
    public partial class SandBoxMissionHandler : MissionLogic { }
    public partial class MissionFightHandler : MissionLogic { }
    public partial class MissionAlleyHandler : MissionLogic { }
    public partial class HeroSkillHandler : MissionLogic { }
    public partial class MissionCrimeHandler : MissionLogic { }

    public partial class CreateBodyguardMissionBehavior : MissionLogic
    {
        public TextObject AttackerPartyName { get; }
        public TextObject DefenderPartyName { get; }
        public CreateBodyguardMissionBehavior(TextObject attackerPartyName, TextObject defenderPartyName) { AttackerPartyName = attackerPartyName; DefenderPartyName = defenderPartyName; }
    }
}

namespace TaleWorlds.MountAndBlade
{
    public partial class Mission
    {
        public enum MissionTeamAITypeEnum { NoTeamAI, FieldBattle, Siege, SallyOut }
    }

    public partial struct MissionInitializerRecord
    {
        public string SceneLevels;
    }

    public partial class CustomBattleTroopSupplier
    {
        public CustomBattleTroopSupplier(CustomBattleCombatant customBattleCombatant, bool isPlayerSide, bool isPlayerGeneral) : this(customBattleCombatant, isPlayerSide, isPlayerGeneral, null) { }
    }

    public partial class MissionBasicTeamLogic : MissionLogic { }
    public partial class BasicLeaveMissionLogic : MissionLogic { }
    public partial class LeaveMissionLogic : MissionLogic { }
    public partial class MissionFacialAnimationHandler : MissionLogic { }
    public partial class MissionAgentPanicHandler : MissionLogic { }
    public partial class BattleAgentLogic : MissionLogic { }
    public partial class MountAgentLogic : MissionLogic { }
    public partial class MissionDebugHandler : MissionLogic { }
    public partial class MissionHardBorderPlacer : MissionLogic { }
    public partial class MissionBoundaryPlacer : MissionLogic { }
    public partial class MissionBoundaryCrossingHandler : MissionLogic { }
    public partial class VisualTrackerMissionBehavior : MissionLogic { }
    public partial class BattleEndLogic : MissionLogic { }
    public partial class BattleMissionStarterLogic : MissionLogic { }
    public partial class BattleObserverMissionLogic : MissionLogic { }
    public partial class AgentVictoryLogic : MissionLogic { }
    public partial class BattleMissionAgentInteractionLogic : MissionLogic { }
    public partial class HighlightsController : MissionLogic { }
    public partial class BattleHighlightsController : MissionLogic { }
    public partial class BaseMissionTroopSpawnHandler : MissionLogic { }
    public partial class AgentMoraleInteractionLogic : MissionLogic { }

    public partial class BattleSpawnLogic : MissionLogic
    {
        public string SpawnTag { get; }
        public BattleSpawnLogic(string selectedSpawnPointSetTag) { SpawnTag = selectedSpawnPointSetTag; }
    }

    public partial class MissionCombatantsLogic : MissionLogic
    {
        public IBattleCombatant PlayerBattleCombatant { get; }
        public IBattleCombatant DefenderLeaderBattleCombatant { get; }
        public IBattleCombatant AttackerLeaderBattleCombatant { get; }
        public List<IBattleCombatant> BattleCombatants { get; }
        public Mission.MissionTeamAITypeEnum TeamAIType { get; }
        public bool IsPlayerSergeant { get; }
        public MissionCombatantsLogic(IEnumerable<IBattleCombatant> battleCombatants, IBattleCombatant playerBattleCombatant, IBattleCombatant defenderLeaderBattleCombatant, IBattleCombatant attackerLeaderBattleCombatant, Mission.MissionTeamAITypeEnum teamAIType, bool isPlayerSergeant)
        {
            BattleCombatants = battleCombatants?.ToList() ?? new List<IBattleCombatant> { defenderLeaderBattleCombatant, attackerLeaderBattleCombatant };
            PlayerBattleCombatant = playerBattleCombatant; DefenderLeaderBattleCombatant = defenderLeaderBattleCombatant; AttackerLeaderBattleCombatant = attackerLeaderBattleCombatant;
            TeamAIType = teamAIType; IsPlayerSergeant = isPlayerSergeant;
        }
    }

    public partial class AssignPlayerRoleInTeamMissionController : MissionLogic
    {
        public bool IsPlayerGeneral { get; }
        public bool IsPlayerSergeant { get; }
        public bool IsPlayerInArmy { get; }
        public List<string> CharactersInPlayerSideByPriority { get; }
        public AssignPlayerRoleInTeamMissionController(bool isPlayerGeneral, bool isPlayerSergeant, bool isPlayerInArmy, List<string> charactersInPlayerSideByPriority = null)
        {
            IsPlayerGeneral = isPlayerGeneral; IsPlayerSergeant = isPlayerSergeant; IsPlayerInArmy = isPlayerInArmy; CharactersInPlayerSideByPriority = charactersInPlayerSideByPriority;
        }
    }
}

namespace TaleWorlds.MountAndBlade.View
{
    [AttributeUsage(AttributeTargets.Class)] public partial class ViewCreatorModuleAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public partial class ViewMethodAttribute : Attribute
    {
        public string Name { get; }
        public ViewMethodAttribute(string name) { Name = name; }
    }

    public static partial class ViewCreatorManager
    {
        /// <summary>The views of a mission opened under a name: every [ViewCreatorModule] class's [ViewMethod(name)] in the module's assemblies.</summary>
        public static MissionView[] CreateMissionViews(string missionType, Mission mission)
            => (TaleWorlds.MountAndBlade.Module.CurrentModule?.SubModules.Select(s => s.GetType().Assembly).Distinct() ?? Enumerable.Empty<Assembly>()).SelectMany(a => a.GetTypes())
                .Where(t => t.GetCustomAttribute<ViewCreatorModuleAttribute>() != null)
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(m => m.GetCustomAttribute<ViewMethodAttribute>()?.Name == missionType)
                .SelectMany(m => (MissionView[])m.Invoke(null, new object[] { mission })).ToArray();
    }

    public static partial class ViewCreator
    {
        public static MissionView CreateMissionSingleplayerEscapeMenu(bool isIronmanMode) => new MissionSingleplayerEscapeMenu(isIronmanMode);
        public static MissionView CreateOptionsUIHandler() => new MissionOptionsUIHandler();
        public static MissionView CreateMissionMainAgentEquipDropView(Mission mission) => new MissionMainAgentEquipDropView();
        public static MissionView CreateMissionAgentStatusUIHandler(Mission mission) => new MissionAgentStatusUIHandler();
        public static MissionView CreateMissionMainAgentEquipmentController(Mission mission) => new MissionMainAgentEquipmentControllerView();
        public static MissionView CreateMissionAgentLockVisualizerView(Mission mission) => new MissionAgentLockVisualizerView();
        public static MissionView CreateMissionLeaveView() => new MissionLeaveView();
        public static MissionView CreatePhotoModeView() => new PhotoModeView();
        public static MissionView CreateSingleplayerMissionKillNotificationUIHandler() => new MissionKillNotificationUIHandler();
    }
}

namespace TaleWorlds.MountAndBlade.View.MissionViews
{
    public partial class MissionSingleplayerEscapeMenu : MissionView
    {
        public bool IsIronmanMode { get; }
        public MissionSingleplayerEscapeMenu(bool isIronmanMode) { IsIronmanMode = isIronmanMode; }
    }
    public partial class MissionOptionsUIHandler : MissionView { }
    public partial class MissionMainAgentEquipDropView : MissionView { }
    public partial class MissionAgentStatusUIHandler : MissionView { }
    public partial class MissionMainAgentEquipmentControllerView : MissionView { }
    public partial class MissionAgentLockVisualizerView : MissionView { }
    public partial class MissionLeaveView : MissionView { }
    public partial class PhotoModeView : MissionView { }
    public partial class MissionKillNotificationUIHandler : MissionView { }
    public partial class MissionSingleplayerViewHandler : MissionView { }
    public partial class MissionBoundaryWallView : MissionView { }
    public partial class MissionItemContourControllerView : MissionView { }
    public partial class MissionAgentContourControllerView : MissionView { }
}

namespace TaleWorlds.MountAndBlade.View.MissionViews.Sound.Components
{
    public abstract partial class MusicBaseComponent { }
}

namespace TaleWorlds.MountAndBlade.View.MissionViews.Sound
{
    public partial class MusicMissionView : MissionView
    {
        public TaleWorlds.MountAndBlade.View.MissionViews.Sound.Components.MusicBaseComponent[] MusicComponents { get; }
        public MusicMissionView(TaleWorlds.MountAndBlade.View.MissionViews.Sound.Components.MusicBaseComponent[] musicComponents) { MusicComponents = musicComponents; }
    }
}

namespace SandBox.View.Missions.Sound.Components
{
    public partial class MusicMissionSettlementComponent : TaleWorlds.MountAndBlade.View.MissionViews.Sound.Components.MusicBaseComponent { }
    public partial class MusicMissionAlleyFightComponent : TaleWorlds.MountAndBlade.View.MissionViews.Sound.Components.MusicBaseComponent { }
}

namespace SandBox.View.Missions
{
    public partial class MissionCampaignView : MissionView { }
    public partial class MissionConversationCameraView : MissionView { }
    public partial class MissionCampaignBattleSpectatorView : MissionView { }
    public partial class MissionConversationView : MissionView { }
    public partial class MissionBarterView : MissionView { }
    public partial class MissionNameMarkerUIHandler : MissionView { }
}

namespace SandBox.View
{
    public static partial class SandBoxViewCreator
    {
        public static MissionView CreateMissionConversationView(Mission mission) => new SandBox.View.Missions.MissionConversationView();
        public static MissionView CreateMissionBarterView() => new SandBox.View.Missions.MissionBarterView();
        public static MissionView CreateMissionNameMarkerUIHandler(Mission mission) => new SandBox.View.Missions.MissionNameMarkerUIHandler();
    }
}
