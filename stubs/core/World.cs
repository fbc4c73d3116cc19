// Stand-in for the host game's API (not the host itself): heroes, clans, kingdoms, characters, cultures, settlements, parties, rosters.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.CampaignSystem.Settlements.Locations;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;

namespace TaleWorlds.CampaignSystem
{
    /// <summary>
    /// Models campaign objects as plain in-memory classes. Their lookups (All, Find, Heroes,
    /// Settlements, Parties) filter the lists held by Campaign.Current, so those lists must be
    /// filled before most static members are used. Hero.ChangeState moves a hero between the alive
    /// and the dead-or-disabled lists, and relations, skills and gold are stored directly on Hero.
    /// Settlements and mobile parties each create their own PartyBase, whose TroopRoster and
    /// ItemRoster merge entries by character or by item and, by default, drop an entry once its
    /// count reaches zero or below.
    /// </summary>
    public enum Occupation { NotAssigned, Wanderer, Lord, Soldier, Bandit, Merchant, Artisan, Gangster, Preacher, RuralNotable, Headman, Townsfolk, Villager, Mercenary, Tavernkeeper, TavernGameHost, Blacksmith, Guard, Prisoner, Special, PrisonGuard, ArenaMaster, CaravanGuard, GoodsTrader, HorseTrader, Armorer, Weaponsmith, ShopWorker, Musician, ShopKeeper, RansomBroker, GangLeader, Retainer, BannerBearer, NumberOfOccupations }

    public partial interface IFaction
    {
        TextObject Name { get; }
        string StringId { get; }
        bool IsKingdomFaction { get; }
        bool IsBanditFaction { get; }
        Hero Leader { get; }
        CultureObject Culture { get; }
    }

    public partial class CultureObject : BasicCultureObject
    {
        public CharacterObject BasicTroop { get; set; }
        public CharacterObject EliteBasicTroop { get; set; }
        public List<CharacterObject> NotableAndWandererTemplates { get; set; } = new List<CharacterObject>();
        public bool IsBandit { get; set; }
        public bool IsMainCulture { get; set; } = true;
        /// <summary>
        /// Only the name, basic_troop, elite_basic_troop and is_bandit attributes are read here,
        /// while the game's CultureObject.Deserialize also reads many other culture attributes and
        /// child nodes.
        /// </summary>
        public override void Deserialize(MBObjectManager objectManager, XmlNode node)
        {
            base.Deserialize(objectManager, node);
            Name = new TextObject(node.Attributes?["name"]?.Value ?? StringId);
            if (node.Attributes?["basic_troop"] != null) BasicTroop = objectManager.GetOrCreatePresumed<CharacterObject>(node.Attributes["basic_troop"].Value);
            if (node.Attributes?["elite_basic_troop"] != null) EliteBasicTroop = objectManager.GetOrCreatePresumed<CharacterObject>(node.Attributes["elite_basic_troop"].Value);
            IsBandit = node.Attributes?["is_bandit"]?.Value == "true";
        }
    }

    public partial class CharacterObject : BasicCharacterObject
    {
        public static CharacterObject PlayerCharacter => Hero.MainHero?.CharacterObject;
        public static CharacterObject OneToOneConversationCharacter => Campaign.Current?.ConversationManager.OneToOneConversationCharacter;
        public static MBReadOnlyList<CharacterObject> All => MBObjectManager.Instance.GetObjectTypeList<CharacterObject>();
        public static CharacterObject Find(string idString) => MBObjectManager.Instance.GetObject<CharacterObject>(idString);
        public static CharacterObject FindFirst(Predicate<CharacterObject> predicate) => All.FirstOrDefault(c => predicate(c));
        public Hero HeroObject { get; set; }
        public override bool IsHero => HeroObject != null || base.IsHero;
        public override bool IsPlayerCharacter => HeroObject != null && HeroObject == Hero.MainHero;
        public override TextObject Name => HeroObject?.Name ?? base.Name;
        public new CultureObject Culture { get => base.Culture as CultureObject; set => base.Culture = value; }
        public Occupation Occupation { get; set; }
        public CharacterObject[] UpgradeTargets { get; set; } = new CharacterObject[0];
        public int Tier => Math.Max(0, Math.Min(6, (Level - 1) / 5));
        /// <summary>
        /// This stub fixes the wage at 2 plus the level, so a level-5 troop costs 7, while the game
        /// takes the wage from the campaign's party wage model.
        /// </summary>
        public int TroopWage { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get => 2 + Level; }
        public bool IsRegular => HeroObject == null;
        public override int GetSkillValue(SkillObject skill) => HeroObject != null ? HeroObject.GetSkillValue(skill) : base.GetSkillValue(skill);
        public override void Deserialize(MBObjectManager objectManager, XmlNode node)
        {
            base.Deserialize(objectManager, node);
            if (node.Attributes?["culture"] != null) Culture = objectManager.GetOrCreatePresumed<CultureObject>(node.Attributes["culture"].Value);
            if (Enum.TryParse(node.Attributes?["occupation"]?.Value ?? "", out Occupation o)) Occupation = o;
            var targets = new List<CharacterObject>();
            foreach (XmlNode t in node.SelectNodes("upgrade_targets/upgrade_target")) targets.Add(objectManager.GetOrCreatePresumed<CharacterObject>(t.Attributes["id"].Value));
            UpgradeTargets = targets.ToArray();
            foreach (XmlNode s in node.SelectNodes("skills/skill")) CharacterSkills.Skills.SetPropertyValue(objectManager.GetOrCreatePresumed<SkillObject>(s.Attributes["id"].Value), int.Parse(s.Attributes["value"].Value));
        }
    }

    public partial class Hero : MBObjectBase
    {
        public enum CharacterStates { NotSpawned, Active, Fugitive, Prisoner, Released, Dead, Disabled, Traveling }
        public static Hero MainHero => Campaign.Current?.MainHero;
        public static Hero OneToOneConversationHero => Campaign.Current?.ConversationManager.OneToOneConversationHero;
        public static MBReadOnlyList<Hero> AllAliveHeroes => Campaign.Current.AliveHeroes;
        public static MBReadOnlyList<Hero> DeadOrDisabledHeroes => Campaign.Current.DeadOrDisabledHeroes;
        public static Hero Find(string stringId) => Campaign.Current.AliveHeroesList.Concat(Campaign.Current.DeadOrDisabledHeroesList).FirstOrDefault(h => h.StringId == stringId);
        public static Hero FindFirst(Func<Hero, bool> predicate) => Campaign.Current.AliveHeroesList.FirstOrDefault(predicate);
        public TextObject Name { get; private set; } = new TextObject("");
        public TextObject FirstName { get; private set; } = new TextObject("");
        public void SetName(TextObject fullName, TextObject firstName) { Name = fullName; FirstName = firstName; }
        public CharacterObject CharacterObject { get; set; }
        public Clan Clan { get; set; }
        public IFaction MapFaction => (IFaction)Clan?.Kingdom ?? Clan;
        public CultureObject Culture { get; set; }
        public bool IsFemale { get => CharacterObject?.IsFemale ?? false; set { if (CharacterObject != null) CharacterObject.IsFemale = value; } }
        public float Age { get; set; } = 25f;
        public int Level { get; set; } = 1;
        public int Gold { get; set; }
        public void ChangeHeroGold(int changeAmount) => Gold = Math.Max(0, Gold + changeAmount);
        public int HitPoints { get; set; } = 100;
        /// <summary>
        /// This stub fixes the value at 100, while in the game a hero's maximum hit points depend
        /// on the character.
        /// </summary>
        public int MaxHitPoints => 100;
        /// <summary>
        /// This stub uses a fixed threshold of 20 hit points, while the game takes the wounded
        /// limit from the campaign's character stats model.
        /// </summary>
        public bool IsWounded => HitPoints <= 20;
        public float Power { get; private set; }
        public void AddPower(float value) => Power += value;
        public CharacterStates HeroState { get; private set; } = CharacterStates.Active;
        public void ChangeState(CharacterStates newState) { HeroState = newState; if (newState == CharacterStates.Dead || newState == CharacterStates.Disabled) { Campaign.Current.AliveHeroesList.Remove(this); if (!Campaign.Current.DeadOrDisabledHeroesList.Contains(this)) Campaign.Current.DeadOrDisabledHeroesList.Add(this); } else if (!Campaign.Current.AliveHeroesList.Contains(this)) { Campaign.Current.DeadOrDisabledHeroesList.Remove(this); Campaign.Current.AliveHeroesList.Add(this); } }
        public bool IsAlive => HeroState != CharacterStates.Dead;
        public bool IsDead => HeroState == CharacterStates.Dead;
        public bool IsActive => HeroState == CharacterStates.Active;
        public bool IsPrisoner => HeroState == CharacterStates.Prisoner;
        public bool IsDisabled => HeroState == CharacterStates.Disabled;
        public Occupation Occupation => CharacterObject?.Occupation ?? Occupation.NotAssigned;
        public void SetNewOccupation(Occupation occupation) { if (CharacterObject != null) CharacterObject.Occupation = occupation; }
        public bool IsWanderer => Occupation == Occupation.Wanderer;
        public bool IsLord => Occupation == Occupation.Lord;
        public bool IsMerchant => Occupation == Occupation.Merchant;
        public bool IsGangLeader => Occupation == Occupation.GangLeader;
        public bool IsPreacher => Occupation == Occupation.Preacher;
        public bool IsArtisan => Occupation == Occupation.Artisan;
        public bool IsHeadman => Occupation == Occupation.Headman;
        public bool IsRuralNotable => Occupation == Occupation.RuralNotable;
        public bool IsNotable => IsMerchant || IsGangLeader || IsPreacher || IsArtisan || IsHeadman || IsRuralNotable;
        public bool IsHumanPlayerCharacter => this == MainHero;
        public bool IsFactionLeader => MapFaction?.Leader == this;
        public bool IsPlayerCompanion => CompanionOf == Clan.PlayerClan && this != MainHero;
        public Clan CompanionOf { get; set; }
        public Clan SupporterOf { get; set; }
        public bool IsNoncombatant { get; set; }
        public CharacterObject Template { get; set; }
        public TextObject EncyclopediaText { get; set; }
        public Settlement HomeSettlement { get; set; }
        public Settlement BornSettlement { get; set; }
        public Settlement StayingInSettlement { get; set; }
        private Settlement _currentSettlement;
        public Settlement CurrentSettlement { get => PartyBelongedTo != null ? PartyBelongedTo.CurrentSettlement : _currentSettlement; set => _currentSettlement = value; }
        public MobileParty PartyBelongedTo { get; set; }
        public PartyBase PartyBelongedToAsPrisoner { get; set; }
        public Hero Father { get; set; }
        public Hero Mother { get; set; }
        public Hero Spouse { get; set; }
        public readonly List<Hero> ChildrenList = new List<Hero>();
        public MBReadOnlyList<Hero> Children => new MBReadOnlyList<Hero>(ChildrenList);
        public IEnumerable<Hero> Siblings => (Father ?? Mother) == null ? Enumerable.Empty<Hero>() : (Father ?? Mother).ChildrenList.Where(h => h != this);
        public IEnumerable<Hero> CompanionsInParty => PartyBelongedTo == null ? Enumerable.Empty<Hero>() : PartyBelongedTo.MemberRoster.GetTroopRoster().Where(e => e.Character.HeroObject != null && e.Character.HeroObject != this && e.Character.HeroObject.CompanionOf == Clan).Select(e => e.Character.HeroObject).ToList();
        public Equipment BattleEquipment => CharacterObject?.FirstBattleEquipment;
        public Equipment CivilianEquipment => CharacterObject?.FirstCivilianEquipment ?? BattleEquipment;
        public readonly Dictionary<SkillObject, int> SkillValues = new Dictionary<SkillObject, int>();
        public int GetSkillValue(SkillObject skill) => skill != null && SkillValues.TryGetValue(skill, out int v) ? v : 0;
        public void SetSkillValue(SkillObject skill, int value) => SkillValues[skill] = value;
        public readonly Dictionary<Hero, int> Relations = new Dictionary<Hero, int>();
        public void SetPersonalRelation(Hero otherHero, int value) { Relations[otherHero] = value; otherHero.Relations[this] = value; }
        public int GetRelation(Hero otherHero) => Relations.TryGetValue(otherHero, out int v) ? v : 0;
        public int GetRelationWithPlayer() => GetRelation(MainHero);
        public override string ToString() => Name.ToString();
    }

    public partial class Clan : MBObjectBase, IFaction
    {
        public static Clan PlayerClan => Campaign.Current?.PlayerDefaultFaction;
        public static MBReadOnlyList<Clan> All => Campaign.Current.Clans;
        public static IEnumerable<Clan> BanditFactions => All.Where(c => c.IsBanditFaction);
        public static IEnumerable<Clan> NonBanditFactions => All.Where(c => !c.IsBanditFaction);
        public static Clan FindFirst(Predicate<Clan> predicate) => All.FirstOrDefault(c => predicate(c));
        public TextObject Name { get; set; } = new TextObject("");
        public Hero Leader { get; set; }
        public CultureObject Culture { get; set; }
        public Kingdom Kingdom { get; set; }
        public float Influence { get; set; }
        public float Renown { get; set; }
        public int Tier { get; set; } = 1;
        public int Gold => Leader?.Gold ?? 0;
        public bool IsMinorFaction { get; set; }
        public bool IsBanditFaction { get; set; }
        public bool IsKingdomFaction => false;
        public bool IsEliminated { get; set; }
        public Banner Banner { get; set; } = new Banner();
        public uint Color { get; set; }
        public IFaction MapFaction => (IFaction)Kingdom ?? this;
        public IEnumerable<Hero> Heroes => Campaign.Current.AliveHeroesList.Where(h => h.Clan == this);
        public IEnumerable<Settlement> Settlements => Campaign.Current.SettlementsList.Where(s => s.OwnerClan == this);
        public IEnumerable<WarPartyComponent> WarPartyComponents => Campaign.Current.MobilePartiesList.Where(p => p.ActualClan == this).Select(p => p.PartyComponent).OfType<WarPartyComponent>();
        public override string ToString() => Name.ToString();
    }

    public partial class Kingdom : MBObjectBase, IFaction
    {
        public static MBReadOnlyList<Kingdom> All => Campaign.Current.Kingdoms;
        public TextObject Name { get; set; } = new TextObject("");
        public Clan RulingClan { get; set; }
        public Hero Leader => RulingClan?.Leader;
        public CultureObject Culture { get; set; }
        public bool IsEliminated { get; set; }
        public bool IsKingdomFaction => true;
        public bool IsBanditFaction => false;
        public IEnumerable<Clan> Clans => Campaign.Current.ClansList.Where(c => c.Kingdom == this);
        public IEnumerable<Settlement> Settlements => Campaign.Current.SettlementsList.Where(s => s.OwnerClan?.Kingdom == this);
        public override string ToString() => Name.ToString();
    }
}

namespace TaleWorlds.CampaignSystem.Settlements
{
    public abstract partial class SettlementComponent : MBObjectBase
    {
        public Settlement Settlement { get; set; }
        public virtual Clan OwnerClan => Settlement?.OwnerClan;
        public TextObject Name => Settlement?.Name;
        public virtual bool IsTown => false;
        public virtual bool IsCastle => false;
        public virtual void OnInit() { }
        protected virtual void OnInventoryUpdated(ItemRosterElement item, int count) { }
    }

    public partial class Town : SettlementComponent
    {
        public bool IsCastleComponent { get; set; }
        public override bool IsTown => !IsCastleComponent;
        public override bool IsCastle => IsCastleComponent;
        public float Prosperity { get; set; } = 1000f;
        public float Loyalty { get; set; } = 50f;
        public float Security { get; set; } = 50f;
        public float FoodStocks { get; set; } = 100f;
        public Hero Governor { get; set; }
        /// <summary>
        /// This stub always returns 1, while the game returns the current level of the town's wall
        /// building.
        /// </summary>
        public int GetWallLevel() => 1;
    }

    public partial class Village : SettlementComponent
    {
        public Settlement Bound { get; set; }
        public Settlement TradeBound { get; set; }
        public float Hearth { get; set; } = 300f;
    }

    public partial class Hideout : SettlementComponent
    {
        public bool IsInfested => Settlement != null && Settlement.Parties.Any(p => p.IsBandit);
    }

    public partial class Settlement : MBObjectBase
    {
        public static Settlement CurrentSettlement => Hero.MainHero?.CurrentSettlement ?? MobileParty.MainParty?.CurrentSettlement;
        public static MBReadOnlyList<Settlement> All => Campaign.Current.Settlements;
        public static Settlement Find(string idString) => All.FirstOrDefault(s => s.StringId == idString);
        public static Settlement FindFirst(Func<Settlement, bool> predicate) => All.FirstOrDefault(predicate);
        public static IEnumerable<Settlement> FindAll(Func<Settlement, bool> predicate) => All.Where(predicate);
        public TextObject Name { get; set; } = new TextObject("");
        public CultureObject Culture { get; set; }
        public Clan OwnerClan { get; set; }
        public IFaction MapFaction => OwnerClan?.MapFaction;
        public Vec2 Position2D { get; set; }
        public Vec2 GatePosition { get; set; }
        public Vec3 GetPosition() => Position2D.ToVec3();
        public SettlementComponent SettlementComponent { get; private set; }
        public void SetSettlementComponent(SettlementComponent component) { SettlementComponent = component; if (component != null) component.Settlement = this; }
        public Town Town => SettlementComponent as Town;
        public Village Village => SettlementComponent as Village;
        public Hideout Hideout => SettlementComponent as Hideout;
        public bool IsTown => Town != null && Town.IsTown;
        public bool IsCastle => Town != null && Town.IsCastle;
        public bool IsFortification => Town != null;
        public bool IsVillage => Village != null;
        public bool IsHideout => Hideout != null;
        public PartyBase Party { get; }
        public Settlement() { Party = new PartyBase(this); }
        public readonly List<Hero> HeroesWithoutPartyList = new List<Hero>();
        public IEnumerable<Hero> HeroesWithoutParty => HeroesWithoutPartyList;
        public MBReadOnlyList<Hero> Notables => new MBReadOnlyList<Hero>(Campaign.Current.AliveHeroesList.Where(h => h.CurrentSettlement == this && h.IsNotable));
        public IEnumerable<MobileParty> Parties => Campaign.Current.MobilePartiesList.Where(p => p.CurrentSettlement == this);
        public LocationComplex LocationComplex { get; set; }
        public override string ToString() => Name.ToString();
    }
}

namespace TaleWorlds.CampaignSystem.Settlements.Locations
{
    public partial class Location
    {
        public string StringId { get; }
        private readonly string[] _sceneNames;
        public Location(string stringId, params string[] sceneNamesByLevel) { StringId = stringId; _sceneNames = sceneNamesByLevel; }
        public string GetSceneName(int upgradeLevel) => _sceneNames.Length == 0 ? "" : _sceneNames[Math.Min(Math.Max(upgradeLevel, 0), _sceneNames.Length - 1)];
    }

    public partial class LocationComplex
    {
        public static LocationComplex Current => Settlement.CurrentSettlement?.LocationComplex;
        public readonly List<Location> Locations = new List<Location>();
        public Location GetLocationWithId(string id) => Locations.FirstOrDefault(l => l.StringId == id);
    }
}

namespace TaleWorlds.CampaignSystem.Party
{
    public abstract partial class PartyComponent
    {
        public MobileParty MobileParty { get; internal set; }
        public PartyBase Party => MobileParty?.Party;
        public virtual TextObject Name => MobileParty?.CustomName ?? new TextObject("");
        public virtual Hero PartyOwner => MobileParty?.ActualClan?.Leader;
        public virtual Settlement HomeSettlement => null;
        public virtual Hero Leader => null;
        protected virtual void OnInitialize() { }
        internal void Attach(MobileParty party) { MobileParty = party; OnInitialize(); }
    }

    public partial class WarPartyComponent : PartyComponent { }

    public partial class PartyBase
    {
        public static PartyBase MainParty => MobileParty.MainParty?.Party;
        public MobileParty MobileParty { get; }
        public Settlement Settlement { get; }
        public TroopRoster MemberRoster { get; } = new TroopRoster();
        public TroopRoster PrisonRoster { get; } = new TroopRoster();
        public ItemRoster ItemRoster { get; } = new ItemRoster();
        public PartyBase(MobileParty party) { MobileParty = party; }
        public PartyBase(Settlement settlement) { Settlement = settlement; }
        public bool IsMobile => MobileParty != null;
        public bool IsSettlement => Settlement != null;
        public TextObject Name => MobileParty?.Name ?? Settlement?.Name;
        public Hero LeaderHero => MobileParty?.LeaderHero;
        public CultureObject Culture => MobileParty?.ActualClan?.Culture ?? Settlement?.Culture;
        public IFaction MapFaction => MobileParty?.MapFaction ?? Settlement?.MapFaction;
        public int NumberOfAllMembers => MemberRoster.TotalManCount;
        public int NumberOfHealthyMembers => MemberRoster.TotalManCount - MemberRoster.TotalWounded;
        public int AddMember(CharacterObject element, int numberToAdd, int numberToAddAsWounded = 0) => MemberRoster.AddToCounts(element, numberToAdd, false, numberToAddAsWounded);
        public int AddPrisoner(CharacterObject element, int numberToAdd) => PrisonRoster.AddToCounts(element, numberToAdd);
        public override string ToString() => Name?.ToString();
    }

    public partial class MobileParty : MBObjectBase
    {
        public static MobileParty MainParty => Campaign.Current?.MainParty;
        public static MBReadOnlyList<MobileParty> All => Campaign.Current.MobileParties;
        public PartyBase Party { get; }
        public MobileParty() { Party = new PartyBase(this); }
        public TextObject CustomName { get; private set; }
        public TextObject Name => CustomName ?? LeaderHero?.Name ?? new TextObject(StringId ?? "");
        public void SetCustomName(TextObject name) => CustomName = name;
        public PartyComponent PartyComponent { get; private set; }
        public void SetPartyComponent(PartyComponent component) { PartyComponent = component; component?.Attach(this); }
        public Clan ActualClan { get; set; }
        public IFaction MapFaction => ActualClan?.MapFaction;
        public Hero LeaderHero => MemberRoster.GetTroopRoster().Select(e => e.Character.HeroObject).FirstOrDefault(h => h != null);
        public TroopRoster MemberRoster => Party.MemberRoster;
        public TroopRoster PrisonRoster => Party.PrisonRoster;
        public ItemRoster ItemRoster => Party.ItemRoster;
        public Settlement CurrentSettlement { get; set; }
        public Vec2 Position2D { get; set; }
        public Vec2 GetPosition2D => Position2D;
        public Vec3 GetPosition() => Position2D.ToVec3();
        public bool IsActive { get; set; } = true;
        public bool IsVisible { get; set; } = true;
        public bool IsMainParty => this == MainParty;
        public bool IsBandit => ActualClan?.IsBanditFaction ?? false;
        public float Morale { get; set; } = 50f;
        /// <summary>
        /// This stub fixes the value at 100, while the game computes a party's size limit from the
        /// campaign's party size model.
        /// </summary>
        public int LimitedPartySize => 100;
        public void AddElementToMemberRoster(CharacterObject element, int numberToAdd, bool insertAtFront = false) => MemberRoster.AddToCounts(element, numberToAdd, insertAtFront);
        public static MobileParty CreateParty(string stringId, PartyComponent component, Action<MobileParty> delegateFunction = null)
        {
            var party = new MobileParty { StringId = stringId };
            party.SetPartyComponent(component);
            delegateFunction?.Invoke(party);
            Campaign.Current.MobilePartiesList.Add(party);
            MBObjectManager.Instance?.RegisterObject(party);
            return party;
        }
        public void RemoveParty() { IsActive = false; Campaign.Current.MobilePartiesList.Remove(this); MBObjectManager.Instance?.UnregisterObject(this); }
        public override string ToString() => Name.ToString();
    }
}

namespace TaleWorlds.CampaignSystem.Roster
{
    public partial struct TroopRosterElement
    {
        public CharacterObject Character;
        public int Number;
        public int WoundedNumber;
        public int Xp;
        public TroopRosterElement(CharacterObject character) { Character = character; Number = 0; WoundedNumber = 0; Xp = 0; }
    }

    /// <summary>Troops by character, with counts, wounded and experience.</summary>
    public partial class TroopRoster
    {
        private readonly List<TroopRosterElement> _data = new List<TroopRosterElement>();
        public static TroopRoster CreateDummyTroopRoster() => new TroopRoster();
        public int Count => _data.Count;
        public int TotalManCount => _data.Sum(e => e.Number);
        public int TotalWounded => _data.Sum(e => e.WoundedNumber);
        public int TotalHeroes => _data.Where(e => e.Character.IsHero).Sum(e => e.Number);
        public int TotalRegulars => TotalManCount - TotalHeroes;
        public List<TroopRosterElement> GetTroopRoster() => new List<TroopRosterElement>(_data);
        public TroopRosterElement GetElementCopyAtIndex(int index) => _data[index];
        public CharacterObject GetCharacterAtIndex(int index) => _data[index].Character;
        public int GetElementNumber(int index) => _data[index].Number;
        public int FindIndexOfTroop(CharacterObject character) => _data.FindIndex(e => e.Character == character);
        public int GetTroopCount(CharacterObject troop) { int i = FindIndexOfTroop(troop); return i < 0 ? 0 : _data[i].Number; }
        public bool Contains(CharacterObject character) => FindIndexOfTroop(character) >= 0;
        public int AddToCounts(CharacterObject character, int count, bool insertAtFront = false, int woundedCount = 0, int xpChange = 0, bool removeDepleted = true, int index = -1)
        {
            int i = FindIndexOfTroop(character);
            if (i < 0)
            {
                if (count <= 0 && removeDepleted) return -1;
                var e = new TroopRosterElement(character);
                if (insertAtFront) { _data.Insert(0, e); i = 0; } else if (index >= 0 && index <= _data.Count) { _data.Insert(index, e); i = index; } else { _data.Add(e); i = _data.Count - 1; }
            }
            var el = _data[i];
            el.Number += count; el.WoundedNumber += woundedCount; el.Xp += xpChange;
            _data[i] = el;
            if (el.Number <= 0 && removeDepleted) { _data.RemoveAt(i); return -1; }
            return i;
        }
        public void AddTroopTempXp(CharacterObject character, int xp) => AddToCounts(character, 0, false, 0, xp);
        public void RemoveTroop(CharacterObject troop, int numberToRemove = 1, UniqueTroopDescriptor troopSeed = default(UniqueTroopDescriptor), int xp = 0) => AddToCounts(troop, -numberToRemove);
        public void RemoveIf(Predicate<TroopRosterElement> match) => _data.RemoveAll(match);
        public void Clear() => _data.Clear();
        public void Add(TroopRoster roster) { foreach (var e in roster._data) AddToCounts(e.Character, e.Number, false, e.WoundedNumber, e.Xp); }
        public void Add(TroopRosterElement e) => AddToCounts(e.Character, e.Number, false, e.WoundedNumber, e.Xp);
        public List<CharacterObject> ToFlattenedRoster() => _data.SelectMany(e => Enumerable.Repeat(e.Character, e.Number)).ToList();
    }


    /// <summary>Items by kind, with amounts.</summary>
    public partial class ItemRoster : List<ItemRosterElement>
    {
        public int AddToCounts(ItemObject item, int number) => AddToCounts(new EquipmentElement(item), number);
        public int AddToCounts(EquipmentElement element, int number)
        {
            int i = FindIndex(e => e.EquipmentElement.Item == element.Item && e.EquipmentElement.ItemModifier == element.ItemModifier);
            if (i < 0) { if (number <= 0) return -1; Add(new ItemRosterElement(element, number)); return Count - 1; }
            var el = this[i]; el.Amount += number; this[i] = el;
            if (el.Amount <= 0) { RemoveAt(i); return -1; }
            return i;
        }
        public int GetItemNumber(ItemObject item) => this.Where(e => e.EquipmentElement.Item == item).Sum(e => e.Amount);
        public int FindIndexOfItem(ItemObject item) => FindIndex(e => e.EquipmentElement.Item == item);
        public ItemObject GetItemAtIndex(int index) => this[index].EquipmentElement.Item;
        public int GetElementNumber(int index) => this[index].Amount;
        public ItemRosterElement GetElementCopyAtIndex(int index) => this[index];
        public int TotalFood => this.Where(e => e.EquipmentElement.Item.IsFood).Sum(e => e.Amount);
    }
}

namespace TaleWorlds.Core
{
    public partial struct UniqueTroopDescriptor
    {
        private int _uniqueSeed;
        public UniqueTroopDescriptor(int uniqueSeed) : this() { _uniqueSeed = uniqueSeed; }
        public int UniqueSeed => _uniqueSeed;
        public bool IsValid => _uniqueSeed != 0;
    }

    public partial class SkillObject : MBObjectBase
    {
        public TextObject Name { get; set; } = new TextObject("");
        public SkillObject() { }
        public SkillObject(string stringId) : base(stringId) { Name = new TextObject(stringId); }
        public override string ToString() => Name.ToString();
    }

    public partial struct ItemRosterElement
    {
        public EquipmentElement EquipmentElement { get; private set; }
        public int Amount { get; set; }
        public ItemRosterElement(ItemObject item, int amount, ItemModifier modifier = null) { EquipmentElement = new EquipmentElement(item, modifier); Amount = amount; }
        public ItemRosterElement(EquipmentElement element, int amount) { EquipmentElement = element; Amount = amount; }
        public bool IsEmpty => EquipmentElement.IsEmpty || Amount == 0;
    }
}
