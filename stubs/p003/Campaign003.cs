// Stand-in for the host game's API (not the host itself): party movement and templates, settlement links, encounters, menus' encounter helpers, campaign missions, dialog-line overloads.
using System;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.CampaignSystem.Settlements.Locations;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;

namespace TaleWorlds.Library
{
    public partial struct Mat3
    {
        public Mat3(float sx, float sy, float sz, float fx, float fy, float fz, float ux, float uy, float uz) : this(new Vec3(sx, sy, sz), new Vec3(fx, fy, fz), new Vec3(ux, uy, uz)) { }
    }
}

namespace TaleWorlds.MountAndBlade
{
    public partial class Agent
    {
        public void HandleStopUsingAction() => StopUsingGameObject();
    }

    public partial class UsableMissionObject
    {
        public bool IsDisabledForPlayers { get; set; }
    }
}

namespace TaleWorlds.Localization
{
    public partial class TextObject
    {
        public static TextObject operator +(TextObject a, TextObject b) => new TextObject(a.ToString() + b.ToString());
    }
}

namespace TaleWorlds.CampaignSystem
{
    public partial class CultureObject
    {
        public PartyTemplateObject DefaultPartyTemplate { get; set; }
    }

    public partial class Clan
    {
        public PartyTemplateObject DefaultPartyTemplate { get; set; }
    }

    public partial class CampaignGameStarter
    {
        /// <summary>
        /// The persuasion delegate is dropped, and the line is added as if it had none. The game
        /// keeps it on the sentence.
        /// </summary>
        public ConversationSentence AddDialogLine(string id, string inputToken, string outputToken, string text, ConversationSentence.OnConditionDelegate conditionDelegate, ConversationSentence.OnConsequenceDelegate consequenceDelegate, int priority, ConversationSentence.OnClickableConditionDelegate clickableConditionDelegate, ConversationSentence.OnPersuasionOptionDelegate persuasionOptionDelegate)
            => AddDialogLine(id, inputToken, outputToken, text, conditionDelegate, consequenceDelegate, priority, clickableConditionDelegate);
    }

    /// <summary>Opens the campaign's own missions in the current settlement's scenes.</summary>
    public static partial class CampaignMission
    {
        /// <summary>
        /// The game builds these missions with many mission logics and uses the upgrade level and
        /// conversation partner. Here only one agent handler is added, and the upgrade level and
        /// conversation partner are ignored.
        /// </summary>
        public static IMission OpenIndoorMission(string scene, int upgradeLevel, Location location, CharacterObject talkToChar) => Mission.StartMission(scene, Mission.MissionCombatType.NoCombat, new SandBox.Missions.MissionLogics.MissionAgentHandler(location));
        public static IMission OpenAlleyFightMission(string scene, int upgradeLevel) => Mission.StartMission(scene, Mission.MissionCombatType.Combat, new SandBox.Missions.MissionLogics.MissionAgentHandler());
    }
}

namespace TaleWorlds.CampaignSystem.Actions
{
    public static partial class AddHeroToPartyAction
    {
        public static void Apply(Hero hero, MobileParty party, bool showNotification = true)
        {
            if (!party.MemberRoster.Contains(hero.CharacterObject)) party.MemberRoster.AddToCounts(hero.CharacterObject, 1);
            hero.PartyBelongedTo = party;
        }
    }

    public static partial class DestroyPartyAction
    {
        public static void Apply(PartyBase destroyerParty, MobileParty destroyedParty)
        {
            destroyedParty.RemoveParty();
            CampaignEvents.MobilePartyDestroyed.Invoke(destroyedParty, destroyerParty);
        }
    }
}

namespace TaleWorlds.CampaignSystem.Conversation
{
    public partial class ConversationCharacterData
    {
        public ConversationCharacterData(CharacterObject character, PartyBase party, bool noHorse, bool noWeapon, bool noArmor, bool noBodyMesh, bool noHairMesh) : this(character, party, noHorse, noWeapon) { NoArmor = noArmor; NoBodyMesh = noBodyMesh; NoHairMesh = noHairMesh; }
    }
}

namespace TaleWorlds.CampaignSystem.Party
{
    public partial class PartyTemplateObject : MBObjectBase { }

    public partial class PartyBase
    {
        public MapEvent MapEvent => MobileParty?.MapEvent;
    }

    public partial class MobileParty
    {
        public bool IsPartyUsedByQuest { get; private set; }
        public bool IsHolding { get; private set; }
        public Vec2 TargetPosition { get; private set; }
        /// <summary>
        /// The game fills the party from the template up to the troop limit. Here the template and
        /// the limit are ignored, so the party starts with empty member and prisoner rosters.
        /// </summary>
        public void InitializeMobilePartyAroundPosition(PartyTemplateObject pt, Vec2 position, float spawnRadius, float minSpawnRadius = 0f, int troopNumberLimit = -1) => InitializeMobilePartyAroundPosition(new TroopRoster(), new TroopRoster(), position, spawnRadius, minSpawnRadius);
        /// <summary>
        /// Only the position is set; the template and troop limit are ignored, so no troops are
        /// added.
        /// </summary>
        public void InitializeMobilePartyAtPosition(PartyTemplateObject pt, Vec2 position, int troopNumberLimit = -1) => Position2D = position;
        public void SetMoveModeHold() { IsHolding = true; TargetParty = null; TargetSettlement = null; }
        public void SetMoveEngageParty(MobileParty party) { IsHolding = false; TargetParty = party; TargetSettlement = null; }
        public void SetMoveGoToPoint(Vec2 point) { IsHolding = false; TargetPosition = point; TargetParty = null; TargetSettlement = null; }
        public void SetPartyUsedByQuest(bool isActivelyUsed) => IsPartyUsedByQuest = isActivelyUsed;
        public float GetTrackDistanceToMainAgent() => Position2D.Distance(MainParty.Position2D);
    }
}

namespace TaleWorlds.CampaignSystem.Roster
{
    public partial class TroopRoster
    {
        public int TotalHealthyCount => TotalManCount - TotalWounded;
    }
}

namespace TaleWorlds.CampaignSystem.MapEvents
{
    public partial class MapEvent
    {
        public BattleSideEnum PlayerSide => AttackerSide.Parties.Contains(PartyBase.MainParty) ? BattleSideEnum.Attacker : BattleSideEnum.Defender;
    }
}

namespace TaleWorlds.CampaignSystem.Settlements
{
    public partial class Settlement
    {
        public bool IsActive { get; set; } = true;
        public bool IsVisible { get; set; } = true;
        public Vec2 GetPosition2D => Position2D;
        public TextObject EncyclopediaLinkWithName => Name;
        public float GetTrackDistanceToMainAgent() => Position2D.Distance(MobileParty.MainParty.Position2D);
    }

    public partial class Hideout
    {
        public static MBReadOnlyList<Hideout> All => new MBReadOnlyList<Hideout>(Settlement.All.Where(s => s.IsHideout).Select(s => s.Hideout));
    }
}

namespace TaleWorlds.CampaignSystem.Settlements.Locations
{
    public partial class LocationComplex
    {
        public readonly System.Collections.Generic.List<Hero> CharactersInLocations = new System.Collections.Generic.List<Hero>();
        public void RemoveCharacterIfExists(Hero hero) => CharactersInLocations.Remove(hero);
    }
}

namespace TaleWorlds.CampaignSystem.Encounters
{
    public partial class PlayerEncounter
    {
        public bool ForceAlleyFight { get; set; }
        public void FinalizeBattle() { _mapEvent?.FinalizeEvent(); _mapEvent = null; }
    }

    public static partial class EncounterManager
    {
        /// <summary>The main party enters a settlement: the encounter menu model names the menu that opens.</summary>
        public static void StartSettlementEncounter(MobileParty attackerParty, Settlement settlement)
        {
            PlayerEncounter.Start();
            PlayerEncounter.Current.Init(attackerParty.Party, settlement.Party, settlement);
            attackerParty.CurrentSettlement = settlement;
            GameMenu.ActivateGameMenu(Campaign.Current.Models.EncounterGameMenuModel.GetEncounterMenu(attackerParty.Party, settlement.Party, out bool startBattle, out bool joinBattle));
        }
    }
}

namespace Helpers
{
    public static partial class MenuHelper
    {
        public static bool EncounterAttackCondition(MenuCallbackArgs args) => MobileParty.MainParty.MapEvent != null || PlayerEncounter.EncounteredParty != null;
        public static void EncounterAttackConsequence(MenuCallbackArgs args)
        {
            if (PlayerEncounter.Battle == null) PlayerEncounter.StartBattle();
            // The game picks the battle scene from the terrain under the map position. Here the
            // scene name is fixed, whatever the encounter.
            Mission.StartMission("battle_terrain", Mission.MissionCombatType.Combat);
        }
        public static void EncounterLeaveConsequence(MenuCallbackArgs args)
        {
            PlayerEncounter.Finish(true);
            Campaign.Current.GameMenuManager.ExitToLast();
        }
    }

    public static partial class SettlementHelper
    {
        public static Settlement FindNearestSettlementToPoint(Vec2 point, Func<Settlement, bool> condition = null) => Settlement.All.Where(s => condition == null || condition(s)).OrderBy(s => s.Position2D.Distance(point)).FirstOrDefault();
    }
}
