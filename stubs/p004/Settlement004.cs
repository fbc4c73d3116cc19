// Stand-in for the host game's API (not the host itself): settlements from XML, towns, villages, buildings, workshops, common areas, the map scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using TaleWorlds.CampaignSystem.ComponentInterfaces;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Party.PartyComponents;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.CampaignSystem.Settlements.Buildings;
using TaleWorlds.CampaignSystem.Settlements.Locations;
using TaleWorlds.CampaignSystem.Settlements.Workshops;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;
using TaleWorlds.ScreenSystem;

namespace TaleWorlds.ObjectSystem
{
    public partial class MBObjectManager
    {
        public MBObjectManager()
        {
            RegisterType<Settlement>("Settlement", "Settlements", 7U);
            RegisterType<Town>("Town", "Towns", 8U);
            RegisterType<Village>("Village", "Villages", 9U);
            RegisterType<LocationComplexTemplate>("LocationComplexTemplate", "LocationComplexTemplates", 10U);
        }
    }
}

namespace TaleWorlds.CampaignSystem
{
    public partial interface IMapScene { }

    public partial interface IFaction
    {
        IEnumerable<Hero> Lords { get; }
    }

    public partial class Kingdom
    {
        public IEnumerable<Hero> Lords => Clans.SelectMany(c => c.Lords);
    }

    public partial class Campaign
    {
        private List<Town> _towns = new List<Town>();
        private List<Town> _castles = new List<Town>();
        private List<Village> _villages = new List<Village>();
        private List<Hideout> _hideouts = new List<Hideout>();
        private IMapScene _mapSceneWrapper;
        public IMapScene MapSceneWrapper => _mapSceneWrapper ?? (ScreenManager.ScreenStack.OfType<SandBox.View.Map.MapScreen>().Any() ? _mapSceneWrapper = new SandBox.MapScene() : null);
        public static float AverageDistanceBetweenTwoFortifications => 30f;
        public static float MapDiagonal => 1500f;
    }

    public static partial class CampaignData
    {
        public static Clan NeutralFaction => Clan.All.FirstOrDefault(c => c.StringId == "neutral");
    }

    public static partial class CampaignOptions
    {
        public static bool IsIronmanMode { get; set; }
    }

    public partial class Army { }

    public partial class NameGenerator
    {
        public static NameGenerator Current { get; } = new NameGenerator();
        /// <summary>
        /// This stub generates no name: both outputs are the hero's current first name and name,
        /// and useDeterministicValues is ignored, unlike the game, which builds new names for the
        /// hero.
        /// </summary>
        public void GenerateHeroNameAndHeroFullName(Hero hero, out TextObject firstName, out TextObject fullName, bool useDeterministicValues = true)
        {
            firstName = hero.FirstName;
            fullName = hero.Name;
        }
    }

    public partial class GameModels
    {
        private LocationModel _locationModel;
        private WorkshopModel _workshopModel;
        private NotableSpawnModel _notableSpawnModel;
        private VillageProductionCalculatorModel _villageProductionCalculatorModel;
        private MapWeatherModel _mapWeatherModel;
        public LocationModel LocationModel => All.OfType<LocationModel>().LastOrDefault() ?? (_locationModel ?? (_locationModel = new LocationModel()));
        public WorkshopModel WorkshopModel => All.OfType<WorkshopModel>().LastOrDefault() ?? (_workshopModel ?? (_workshopModel = new WorkshopModel()));
        public NotableSpawnModel NotableSpawnModel => All.OfType<NotableSpawnModel>().LastOrDefault() ?? (_notableSpawnModel ?? (_notableSpawnModel = new NotableSpawnModel()));
        public VillageProductionCalculatorModel VillageProductionCalculatorModel => All.OfType<VillageProductionCalculatorModel>().LastOrDefault() ?? (_villageProductionCalculatorModel ?? (_villageProductionCalculatorModel = new VillageProductionCalculatorModel()));
        public MapWeatherModel MapWeatherModel => All.OfType<MapWeatherModel>().LastOrDefault() ?? (_mapWeatherModel ?? (_mapWeatherModel = new MapWeatherModel()));
    }
}

namespace TaleWorlds.CampaignSystem.ComponentInterfaces
{
    public partial class LocationModel : GameModel
    {
        public virtual string GetCivilianUpgradeLevelTag(int upgradeLevel) => upgradeLevel == 0 ? "" : "civilian_upgrade_level_" + upgradeLevel;
    }

    public partial class WorkshopModel : GameModel
    {
        public virtual int GetInitialCapital(int level) => 10000 * level;
    }

    public partial class NotableSpawnModel : GameModel
    {
        public virtual int GetTargetNotableCountForSettlement(Settlement settlement, Occupation occupation) => settlement.IsTown ? (occupation == Occupation.Merchant || occupation == Occupation.GangLeader || occupation == Occupation.Artisan ? 1 : 0) : (settlement.IsVillage ? (occupation == Occupation.Headman || occupation == Occupation.RuralNotable ? 1 : 0) : 0);
    }

    public partial class VillageProductionCalculatorModel : GameModel
    {
        /// <summary>
        /// Every item category is produced at the same speed of 1 in this stub, unlike the game,
        /// which computes a speed per village and category.
        /// </summary>
        public virtual float CalculateProductionSpeedOfItemCategory(ItemCategory item) => 1f;
    }

    public partial class MapWeatherModel : GameModel
    {
        /// <summary>
        /// The atmosphere depends only on the hour of the day; the position is ignored and the
        /// weather is always the same semi-cloudy preset, unlike the game, whose weather varies
        /// over the map.
        /// </summary>
        public virtual AtmosphereInfo GetAtmosphereModel(CampaignTime timeInfo, Vec3 pos) => new AtmosphereInfo { AtmosphereName = "TOD_" + timeInfo.GetHourOfDay.ToString("00") + "_00_SemiCloudy" };
    }
}

namespace TaleWorlds.CampaignSystem.Actions
{
    public static partial class ChangeRelationAction
    {
        /// <summary>
        /// showQuickNotification is ignored in this stub, so no notification is shown; only the
        /// personal relation is changed by the amount given.
        /// </summary>
        public static void ApplyRelationChangeBetweenHeroes(Hero hero, Hero gainedRelationWith, int relationChange, bool showQuickNotification = true) => hero.SetPersonalRelation(gainedRelationWith, hero.GetRelation(gainedRelationWith) + relationChange);
    }
}

namespace TaleWorlds.CampaignSystem.Settlements
{
    public partial class Settlement
    {
        public ItemRoster ItemRoster => Party.ItemRoster;
        public List<CommonArea> CommonAreas { get; private set; } = new List<CommonArea>();
        public void OnGameCreated() => SettlementComponent?.OnInit();

        /// <summary>A settlement from its XML: owner, culture, position, its component(s), its locations and common areas.</summary>
        public override void Deserialize(MBObjectManager objectManager, XmlNode node)
        {
            base.Deserialize(objectManager, node);
            Name = new TextObject(node.Attributes["name"]?.Value ?? StringId);
            if (node.Attributes["owner"] != null) OwnerClan = objectManager.GetOrCreatePresumed<Clan>(node.Attributes["owner"].Value);
            if (node.Attributes["culture"] != null) Culture = objectManager.GetOrCreatePresumed<CultureObject>(node.Attributes["culture"].Value);
            Position2D = new Vec2(Float(node, "posX"), Float(node, "posY"));
            GatePosition = node.Attributes["gate_posX"] != null ? new Vec2(Float(node, "gate_posX"), Float(node, "gate_posY")) : Position2D;
            foreach (XmlNode c in node.SelectNodes("Components/*")) SetSettlementComponent(objectManager.CreateObjectFromXmlNode(c) as SettlementComponent);
            XmlNode locations = node.SelectSingleNode("Locations");
            if (locations?.Attributes["complex_template"] != null)
            {
                LocationComplex = new LocationComplex();
                foreach (XmlNode l in objectManager.GetOrCreatePresumed<LocationComplexTemplate>(locations.Attributes["complex_template"].Value).Locations.Concat(locations.SelectNodes("Location").Cast<XmlNode>()))
                {
                    LocationComplex.Locations.RemoveAll(x => x.StringId == l.Attributes["id"].Value);
                    LocationComplex.Locations.Add(new Location(l.Attributes["id"].Value, new[] { "scene_name", "scene_name_1", "scene_name_2", "scene_name_3" }.Select(a => l.Attributes[a]?.Value ?? l.Attributes["scene_name"]?.Value ?? "").ToArray()));
                }
            }
            CommonAreas = node.SelectNodes("CommonAreas/Area").Cast<XmlNode>().Select(a => new CommonArea(this, a.Attributes["type"]?.Value, new TextObject(a.Attributes["name"]?.Value ?? ""))).ToList();
            if (Campaign.Current != null && !Campaign.Current.SettlementsList.Contains(this)) Campaign.Current.SettlementsList.Add(this);
        }

        private static float Float(XmlNode node, string attribute) => float.Parse(node.Attributes[attribute]?.Value ?? "0", CultureInfo.InvariantCulture);
    }

    public partial class Town
    {
        public new Clan OwnerClan { get => Settlement?.OwnerClan; set => Settlement.OwnerClan = value; }
        public List<Building> Buildings { get; } = new List<Building>();
        public Queue<Building> BuildingsInProgress { get; } = new Queue<Building>();
        public Workshop[] Workshops { get; private set; } = new Workshop[0];
        public void InitializeWorkshops(int count) => Workshops = Enumerable.Range(0, count).Select(i => new Workshop(Settlement, "workshop_" + i)).ToArray();
        public override void Deserialize(MBObjectManager objectManager, XmlNode node)
        {
            base.Deserialize(objectManager, node);
            IsCastleComponent = node.Attributes["is_castle"]?.Value == "true";
        }
    }

    public partial class Village
    {
        public VillageType VillageType { get; set; }
        public override void Deserialize(MBObjectManager objectManager, XmlNode node)
        {
            base.Deserialize(objectManager, node);
            if (node.Attributes["village_type"] != null) VillageType = objectManager.GetOrCreatePresumed<VillageType>(node.Attributes["village_type"].Value);
            if (node.Attributes["hearth"] != null) Hearth = float.Parse(node.Attributes["hearth"].Value, CultureInfo.InvariantCulture);
            if (node.Attributes["bound"] != null) Bound = objectManager.GetOrCreatePresumed<Settlement>(node.Attributes["bound"].Value);
            if (node.Attributes["trade_bound"] != null) TradeBound = objectManager.GetOrCreatePresumed<Settlement>(node.Attributes["trade_bound"].Value);
        }
    }

    public partial class VillageType : MBObjectBase
    {
        public List<(ItemObject, float)> Productions { get; } = new List<(ItemObject, float)>();
    }

    public partial class CommonArea
    {
        public enum AreaState { Empty, Available, Occupied }
        public Settlement Settlement { get; }
        public string Type { get; }
        public TextObject Name { get; }
        public AreaState State { get; set; } = AreaState.Available;
        public CommonAreaPartyComponent CommonAreaPartyComponent { get; set; }
        public CommonArea(Settlement settlement, string type, TextObject name) { Settlement = settlement; Type = type; Name = name; }
    }
}

namespace TaleWorlds.CampaignSystem.Settlements.Locations
{
    /// <summary>The module's location complex templates: the locations (id, scene names) a settlement's complex starts with.</summary>
    public partial class LocationComplexTemplate : MBObjectBase
    {
        public List<XmlNode> Locations { get; } = new List<XmlNode>();
        public override void Deserialize(MBObjectManager objectManager, XmlNode node)
        {
            base.Deserialize(objectManager, node);
            Locations.Clear();
            Locations.AddRange(node.SelectNodes("Location").Cast<XmlNode>());
        }
    }
}

namespace TaleWorlds.CampaignSystem.Settlements.Buildings
{
    public enum BuildingLocation { Settlement, Castle, Daily }

    public partial class BuildingType : MBObjectBase
    {
        public static IEnumerable<BuildingType> All => MBObjectManager.Instance.GetObjectTypeList<BuildingType>();
        public BuildingLocation BuildingLocation { get; set; }
        public int StartLevel { get; set; }
    }

    public static partial class DefaultBuildingTypes
    {
        public static BuildingType Fortifications => MBObjectManager.Instance.GetObject<BuildingType>("building_fortifications");
        public static BuildingType Wall => MBObjectManager.Instance.GetObject<BuildingType>("building_castle_fortifications");
    }

    public partial class Building
    {
        public BuildingType BuildingType { get; }
        public Town Town { get; }
        public float BuildingProgress { get; set; }
        public int CurrentLevel { get; set; }
        public bool IsCurrentlyDefault { get; set; }
        public Building(BuildingType buildingType, Town town, float buildingProgress = 0f, int currentLevel = 0) { BuildingType = buildingType; Town = town; BuildingProgress = buildingProgress; CurrentLevel = currentLevel; }
    }
}

namespace TaleWorlds.CampaignSystem.Settlements.Workshops
{
    public partial class WorkshopType : MBObjectBase
    {
        public partial class Production
        {
            public float ConversionSpeed { get; set; } = 1f;
            public List<(ItemCategory, int)> Inputs { get; } = new List<(ItemCategory, int)>();
            public List<(ItemCategory, int)> Outputs { get; } = new List<(ItemCategory, int)>();
        }
        public static IEnumerable<WorkshopType> All => MBObjectManager.Instance.GetObjectTypeList<WorkshopType>();
        public static WorkshopType Find(string idString) => MBObjectManager.Instance.GetObject<WorkshopType>(idString);
        public bool IsHidden { get; set; }
        public int Frequency { get; set; } = 1;
        public List<Production> Productions { get; } = new List<Production>();
    }

    public partial class Workshop
    {
        public Settlement Settlement { get; }
        public string Tag { get; }
        public WorkshopType WorkshopType { get; private set; }
        public Hero Owner { get; private set; }
        public int Capital { get; set; }
        public int Level { get; private set; }
        public TextObject CustomName { get; private set; }
        public Workshop(Settlement settlement, string tag) { Settlement = settlement; Tag = tag; }
        public void SetWorkshop(Hero newOwner, WorkshopType type, int capital, bool upgradable, int initialProductionCost, int level, TextObject customName = null)
        {
            Owner = newOwner; WorkshopType = type; Capital = capital; Level = level; CustomName = customName;
        }
    }
}

namespace TaleWorlds.CampaignSystem.CampaignBehaviors
{
    public partial class WorkshopsCampaignBehavior : CampaignBehaviorBase
    {
        public override void RegisterEvents() { }
        public override void SyncData(IDataStore dataStore) { }
        /// <summary>
        /// Only the outputs of each production are added to the town's item roster, at their listed
        /// amounts; inputs are not consumed, ConversionSpeed and willBeSold are ignored, and no
        /// money changes hands, unlike the game's workshops, which turn bought inputs into sold
        /// outputs.
        /// </summary>
        private void RunTownWorkshop(Town townComponent, Workshop workshop, bool willBeSold = true)
        {
            if (workshop.WorkshopType == null) return;
            foreach (var production in workshop.WorkshopType.Productions)
                foreach (var (category, amount) in production.Outputs)
                    if (MBObjectManager.Instance.GetObject<ItemObject>(i => i.ItemCategory == category) is ItemObject item) townComponent.Settlement.ItemRoster.AddToCounts(item, amount);
        }
    }
}

namespace TaleWorlds.CampaignSystem.Party
{
    public partial class PartyVisual
    {
        public PartyBase Party { get; private set; }
        public void OnStartup(PartyBase party) => Party = party;
    }

    public partial class PartyBase
    {
        public PartyVisual Visuals { get; } = new PartyVisual();
        public Hero Owner => CustomOwner ?? MobileParty?.ActualClan?.Leader ?? Settlement?.OwnerClan?.Leader;
        public Hero CustomOwner { get; private set; }
        public void SetCustomOwner(Hero customOwner) => CustomOwner = customOwner;
        public void OnGameInitialized() { }
        /// <summary>
        /// The body is empty, so no party visibility or inspection state is updated, unlike the
        /// game, which recomputes it from the main party's seeing range.
        /// </summary>
        public void UpdateVisibilityAndInspected(float mainPartySeeingRange = 0f, bool forceUpdate = false) { }
    }
}

namespace TaleWorlds.CampaignSystem.Party.PartyComponents
{
    public partial class CommonAreaPartyComponent : PartyComponent
    {
        public CommonArea CommonArea { get; private set; }
        public Hero Owner { get; private set; }
        public static MobileParty CreateCommonAreaParty(string stringId, Settlement settlement, Hero owner, CommonArea commonArea, float troopPower)
        {
            var component = new CommonAreaPartyComponent { CommonArea = commonArea, Owner = owner };
            commonArea.CommonAreaPartyComponent = component;
            return MobileParty.CreateParty(stringId, component, p => { p.ActualClan = owner.Clan; p.CurrentSettlement = settlement; });
        }
    }
}

namespace Helpers
{
    public static partial class HeroHelper
    {
        public static int NPCPersonalityClashWithNPC(Hero hero1, Hero hero2) => hero1.Traits.Sum(t => Math.Abs(t.Value - hero2.GetTraitLevel(t.Key))) * 10;
        public static List<string> OrderHeroesOnPlayerSideByPriority() => (MobileParty.MainParty?.MapEvent?.AttackerSide.Parties.Contains(PartyBase.MainParty) == true ? MobileParty.MainParty.MapEvent.AttackerSide : MobileParty.MainParty?.MapEvent?.DefenderSide)?.Parties.Select(p => p.LeaderHero).Where(h => h != null).Select(h => h.StringId).ToList() ?? new List<string>();
    }
}

namespace TaleWorlds.Core
{
    public static partial class DefaultItemCategories
    {
        public static ItemCategory Cow => Category("cow");
        public static ItemCategory Sheep => Category("sheep");
        public static ItemCategory Hog => Category("hog");
        public static ItemCategory Hides => Category("hides");
        private static ItemCategory Category(string id) => MBObjectManager.Instance.GetObject<ItemCategory>(id) ?? MBObjectManager.Instance.RegisterObject(new ItemCategory { StringId = id });
    }

    public static partial class DefaultItems
    {
        public static ItemObject IronOre => MBObjectManager.Instance.GetObject<ItemObject>("iron") ?? MBObjectManager.Instance.RegisterObject(new ItemObject { StringId = "iron", Name = new TextObject("Iron Ore") });
        public static ItemObject Tools => MBObjectManager.Instance.GetObject<ItemObject>("tools") ?? MBObjectManager.Instance.RegisterObject(new ItemObject { StringId = "tools", Name = new TextObject("Tools") });
    }
}

namespace SandBox
{
    /// <summary>The campaign map's scene: one entity per settlement, by the settlement's id.</summary>
    public partial class MapScene : TaleWorlds.CampaignSystem.IMapScene
    {
        public Scene Scene { get; } = new Scene("Main_map");
    }
}

namespace TaleWorlds.Engine
{
    public partial class Scene
    {
        /// <summary>
        /// The height is always 0 in this stub, for any position, unlike the engine, which reads
        /// the terrain of the scene.
        /// </summary>
        public float GetTerrainHeight(Vec2 position, bool checkHoles = true) => 0f;
        public GameEntity GetCampaignEntityWithName(string name) => FindEntityWithName(name) ?? (Settlement.Find(name) is Settlement s ? CampaignEntity(s) : null);
        private GameEntity CampaignEntity(Settlement settlement)
        {
            GameEntity entity = GameEntity.CreateEmpty(this);
            entity.Name = settlement.StringId;
            entity.SetGlobalFrame(new MatrixFrame(Mat3.Identity, settlement.Position2D.ToVec3()));
            return entity;
        }
    }
}
