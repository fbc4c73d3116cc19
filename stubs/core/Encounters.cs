// Stand-in for the host game's API (not the host itself): map events and the player's encounter.
using System;
using System.Collections.Generic;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;

namespace TaleWorlds.Core
{
    public partial interface IMission { }
    public enum BattleSideEnum { None = -1, Defender, Attacker, NumSides }
}

namespace TaleWorlds.CampaignSystem.MapEvents
{
    public partial class MapEventSide
    {
        public BattleSideEnum MissionSide { get; }
        public readonly List<PartyBase> Parties = new List<PartyBase>();
        public PartyBase LeaderParty => Parties.Count > 0 ? Parties[0] : null;
        public MapEventSide(BattleSideEnum side) { MissionSide = side; }
    }

    /// <summary>A battle on the map between two sides; the player's is MobileParty.MainParty.MapEvent.</summary>
    public partial class MapEvent
    {
        public enum BattleTypes { None, FieldBattle, Raid, IsForcingVolunteers, IsForcingSupplies, Siege, Hideout, SallyOut, SiegeOutside }
        public static MapEvent PlayerMapEvent => MobileParty.MainParty?.MapEvent;
        public BattleTypes EventType { get; }
        public MapEventSide AttackerSide { get; } = new MapEventSide(BattleSideEnum.Attacker);
        public MapEventSide DefenderSide { get; } = new MapEventSide(BattleSideEnum.Defender);
        public Settlement MapEventSettlement { get; set; }
        public bool IsFieldBattle => EventType == BattleTypes.FieldBattle;
        public bool IsSiegeAssault => EventType == BattleTypes.Siege;
        public bool IsHideoutBattle => EventType == BattleTypes.Hideout;
        public bool IsRaid => EventType == BattleTypes.Raid;
        public bool HasWinner { get; private set; }
        public BattleSideEnum WinningSide { get; private set; } = BattleSideEnum.None;
        public MapEvent(BattleTypes type, PartyBase attacker, PartyBase defender)
        {
            EventType = type;
            AttackerSide.Parties.Add(attacker); DefenderSide.Parties.Add(defender);
            if (attacker?.MobileParty != null) attacker.MobileParty.MapEvent = this;
            if (defender?.MobileParty != null) defender.MobileParty.MapEvent = this;
        }
        public void SetOverrideWinner(BattleSideEnum side) { WinningSide = side; HasWinner = side != BattleSideEnum.None; }
        public void FinalizeEvent()
        {
            foreach (var p in AttackerSide.Parties) if (p?.MobileParty != null) p.MobileParty.MapEvent = null;
            foreach (var p in DefenderSide.Parties) if (p?.MobileParty != null) p.MobileParty.MapEvent = null;
            CampaignEvents.MapEventEnded.Invoke(this);
        }
    }
}

namespace TaleWorlds.CampaignSystem.Party
{
    public partial class MobileParty
    {
        public MapEvent MapEvent { get; set; }
    }
}

namespace TaleWorlds.CampaignSystem.Encounters
{
    public partial class LocationEncounter
    {
        public Settlement Settlement { get; }
        public LocationEncounter(Settlement settlement) { Settlement = settlement; }
    }

    /// <summary>The player's current encounter with a party or settlement; one at a time.</summary>
    public partial class PlayerEncounter
    {
        public static PlayerEncounter Current { get; private set; }
        public static bool LeaveEncounter { get; set; }
        public static PartyBase EncounteredParty => Current?._encounteredParty;
        public static Settlement EncounterSettlement => Current?._encounteredParty?.Settlement;
        public static MapEvent Battle => Current?._mapEvent ?? MapEvent.PlayerMapEvent;
        public static LocationEncounter LocationEncounter { get => Current?._locationEncounter; set { if (Current != null) Current._locationEncounter = value; } }
        public static bool InsideSettlement => MobileParty.MainParty?.CurrentSettlement != null;
        private PartyBase _encounteredParty;
        private PartyBase _attackerParty;
        private MapEvent _mapEvent;
        private LocationEncounter _locationEncounter;

        public static void Start() { Current = new PlayerEncounter(); LeaveEncounter = false; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Init(PartyBase attackerParty, PartyBase defenderParty, Settlement settlement = null)
        {
            _attackerParty = attackerParty;
            _encounteredParty = settlement != null ? settlement.Party : (attackerParty == PartyBase.MainParty ? defenderParty : attackerParty);
        }
        public static void Init() { if (Current == null) Start(); }
        public static void RestartPlayerEncounter(PartyBase defenderParty, PartyBase attackerParty, bool forcePlayerOutFromSettlement = true)
        {
            Finish(forcePlayerOutFromSettlement);
            Start();
            Current.Init(attackerParty, defenderParty);
        }
        /// <summary>The side the attacker met: the main party when the encountered party attacked, else the encountered party.</summary>
        private PartyBase DefenderParty => _attackerParty == _encounteredParty ? PartyBase.MainParty : _encounteredParty;
        public static MapEvent StartBattle()
        {
            if (Current == null) return null;
            // Every battle this stub starts is a FieldBattle, whatever was encountered, so
            // IsSiegeAssault, IsRaid and IsHideoutBattle are false for it. The game can start
            // other battle types from an encounter.
            return Current._mapEvent = new MapEvent(MapEvent.BattleTypes.FieldBattle, Current._attackerParty ?? PartyBase.MainParty, Current.DefenderParty);
        }
        public static void Update() { if (LeaveEncounter) Finish(); }
        public static void LeaveSettlement()
        {
            var party = MobileParty.MainParty;
            var settlement = party?.CurrentSettlement;
            if (party == null || settlement == null) return;
            party.CurrentSettlement = null;
            CampaignEvents.OnSettlementLeftEvent.Invoke(party, settlement);
        }
        public static void Finish(bool forcePlayerOutFromSettlement = true)
        {
            if (Current == null) return;
            Current._mapEvent?.FinalizeEvent();
            if (forcePlayerOutFromSettlement) LeaveSettlement();
            Current = null;
        }
    }
}
