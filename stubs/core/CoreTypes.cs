// Stand-in for the host game's API (not the host itself): TaleWorlds.Core games, objects, items, characters, equipment.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;

namespace TaleWorlds.Core
{
    public partial interface IGameStarter
    {
        IEnumerable<GameModel> Models { get; }
        void AddModel(GameModel model);
    }

    public abstract partial class GameModel { }

    public abstract partial class GameType
    {
        public Game CurrentGame { get; internal set; }
    }

    public partial class Monster : MBObjectBase
    {
        public sbyte MainHandItemBoneIndex { get; set; } = 27;
        public sbyte OffHandItemBoneIndex { get; set; } = 20;
    }

    /// <summary>One running game: its type (a campaign), its object manager and its registered game-state manager.</summary>
    public partial class Game
    {
        public static Game Current { get; internal set; }
        public GameType GameType { get; }
        public MBObjectManager ObjectManager { get; }
        public Monster DefaultMonster { get; } = new Monster { StringId = "human" };
        public GameStateManager GameStateManager { get; } = new GameStateManager();
        private int _nextSeed = 1;
        public int NextUniqueTroopSeed => _nextSeed++;
        public Game(GameType gameType, MBObjectManager objectManager) { GameType = gameType; ObjectManager = objectManager; gameType.CurrentGame = this; Current = this; }
    }

    public partial class GameStateManager
    {
        public readonly List<GameState> States = new List<GameState>();
        public GameState ActiveState => States.LastOrDefault();
        public void PushState(GameState state, int level = 0) { States.Add(state); state.OnActivate(); }
        public void PopState(int level = 0) { if (States.Count > 0) States.RemoveAt(States.Count - 1); }
        public void CleanAndPushState(GameState state, int level = 0) { States.Clear(); PushState(state); }
        public T CreateState<T>(params object[] args) where T : GameState => (T)Activator.CreateInstance(typeof(T), args);
    }

    public abstract partial class GameState
    {
        protected internal virtual void OnActivate() { }
        protected virtual void OnInitialize() { }
        protected virtual void OnTick(float dt) { }
    }

    public static partial class MBRandom
    {
        public static Random Random = new Random();
        public static float RandomFloat => (float)Random.NextDouble();
        public static int RandomInt() => Random.Next();
        public static int RandomInt(int maxValue) => Random.Next(maxValue);
        public static int RandomInt(int minValue, int maxValue) => Random.Next(minValue, maxValue);
        public static float RandomFloatRanged(float maxVal) => RandomFloat * maxVal;
        public static float RandomFloatRanged(float minVal, float maxVal) => minVal + RandomFloat * (maxVal - minVal);
        public static float RandomFloatNormal => (float)(Math.Sqrt(-2 * Math.Log(1 - Random.NextDouble())) * Math.Cos(2 * Math.PI * Random.NextDouble()));
    }

    public static partial class Extensions
    {
        public static T GetRandomElement<T>(this IReadOnlyList<T> list) => list.Count == 0 ? default(T) : list[MBRandom.RandomInt(list.Count)];
        public static T GetRandomElement<T>(this T[] list) => list.Length == 0 ? default(T) : list[MBRandom.RandomInt(list.Length)];
        public static T GetRandomElement<T>(this List<T> list) => list.Count == 0 ? default(T) : list[MBRandom.RandomInt(list.Count)];
        public static T GetRandomElement<T>(this MBList<T> list) => list.Count == 0 ? default(T) : list[MBRandom.RandomInt(list.Count)];
        public static T GetRandomElement<T>(this MBReadOnlyList<T> list) => list.Count == 0 ? default(T) : list[MBRandom.RandomInt(list.Count)];
        public static T GetRandomElementInefficiently<T>(this IEnumerable<T> e) => e.ToList().GetRandomElement();
        public static T GetRandomElementWithPredicate<T>(this IEnumerable<T> e, Func<T, bool> predicate) => e.Where(predicate).ToList().GetRandomElement();
    }

    public partial class Banner
    {
        public string Code { get; set; } = "";
        public Banner() { }
        public Banner(string code) { Code = code; }
        public Banner(Banner banner) { Code = banner?.Code ?? ""; }
        /// <summary>
        /// The seed is ignored, and the code is only the word "random" followed by a number below
        /// 1000. The game builds an actual random banner code from the seed.
        /// </summary>
        public static Banner CreateRandomBanner(int seed = -1) => new Banner("random" + MBRandom.RandomInt(1000));
        public string Serialize() => Code;
    }

    public enum EquipmentIndex
    {
        None = -1, WeaponItemBeginSlot = 0, Weapon0 = 0, Weapon1, Weapon2, Weapon3, ExtraWeaponSlot, NumAllWeaponSlots = 5, NumPrimaryWeaponSlots = 4,
        ArmorItemBeginSlot = 5, Head = 5, Body, Leg, Gloves, Cape, ArmorItemEndSlot = 10, Horse = 10, HorseHarness, NumEquipmentSetSlots
    }

    public partial class ItemModifier : MBObjectBase { }

    public partial class ItemCategory : MBObjectBase { }

    public partial class ItemObject : MBObjectBase
    {
        public enum ItemTypeEnum { Invalid, Horse, OneHandedWeapon, TwoHandedWeapon, Polearm, Arrows, Bolts, Shield, Bow, Crossbow, Thrown, Goods, HeadArmor, BodyArmor, LegArmor, HandArmor, Pistol, Musket, Bullets, Animal, Book, ChestArmor, Cape, HorseHarness, Banner }
        public TextObject Name { get; set; } = new TextObject("");
        public ItemTypeEnum Type { get; set; }
        public int Value { get; set; }
        public float Weight { get; set; }
        public int Tier { get; set; }
        public ItemCategory ItemCategory { get; set; }
        public bool IsFood { get; set; }
        public bool IsMountable => Type == ItemTypeEnum.Horse;
        public override string ToString() => Name.ToString();
        public override void Deserialize(MBObjectManager objectManager, XmlNode node)
        {
            base.Deserialize(objectManager, node);
            Name = new TextObject(node.Attributes?["name"]?.Value ?? StringId);
            if (Enum.TryParse(node.Attributes?["Type"]?.Value ?? node.Attributes?["type"]?.Value ?? "", out ItemTypeEnum t)) Type = t;
            if (int.TryParse(node.Attributes?["value"]?.Value, out int v)) Value = v;
            if (float.TryParse(node.Attributes?["weight"]?.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float w)) Weight = w;
            IsFood = node.Attributes?["is_food"]?.Value == "true";
        }
    }

    public partial struct EquipmentElement
    {
        public ItemObject Item { get; private set; }
        public ItemModifier ItemModifier { get; private set; }
        /// <summary>
        /// Only the item and its modifier are kept. The cosmeticItem and isQuestItem arguments are
        /// dropped, while the game's equipment element keeps both.
        /// </summary>
        public EquipmentElement(ItemObject item, ItemModifier itemModifier = null, ItemObject cosmeticItem = null, bool isQuestItem = false) { Item = item; ItemModifier = itemModifier; }
        public EquipmentElement(EquipmentElement other) { Item = other.Item; ItemModifier = other.ItemModifier; }
        public bool IsEmpty => Item == null;
        public static EquipmentElement Invalid => default(EquipmentElement);
    }

    public partial class Equipment
    {
        public enum EquipmentType { Battle, Civilian }
        private readonly EquipmentElement[] _itemSlots = new EquipmentElement[(int)EquipmentIndex.NumEquipmentSetSlots];
        public Equipment() { }
        public Equipment(bool isCivilian) { IsCivilian = isCivilian; }
        public Equipment(Equipment equipment) { for (int i = 0; i < _itemSlots.Length; i++) _itemSlots[i] = equipment._itemSlots[i]; IsCivilian = equipment.IsCivilian; }
        public bool IsCivilian { get; set; }
        public EquipmentElement this[EquipmentIndex index] { get => _itemSlots[(int)index]; set => _itemSlots[(int)index] = value; }
        public EquipmentElement this[int index] { get => _itemSlots[index]; set => _itemSlots[index] = value; }
        public EquipmentElement Horse => this[EquipmentIndex.Horse];
        public EquipmentElement GetEquipmentFromSlot(EquipmentIndex slot) => this[slot];
        public void AddEquipmentToSlotWithoutAgent(EquipmentIndex slot, EquipmentElement element) => this[slot] = element;
        public Equipment Clone(bool cloneWithoutWeapons = false) { var e = new Equipment(this); if (cloneWithoutWeapons) for (int i = 0; i < 5; i++) e._itemSlots[i] = default(EquipmentElement); return e; }
        /// <summary>
        /// The useSourceEquipmentType argument is ignored and IsCivilian is never copied, so the
        /// target keeps its own civilian flag whatever is passed. In the game, passing true also
        /// takes the source's equipment type.
        /// </summary>
        public void FillFrom(Equipment source, bool useSourceEquipmentType = true) { for (int i = 0; i < _itemSlots.Length; i++) _itemSlots[i] = source._itemSlots[i]; }
        public bool IsEmpty() => _itemSlots.All(x => x.IsEmpty);
        /// <summary>
        /// This stub always answers true, so any item fits any slot, for example a sword in the
        /// Horse slot. The game checks the item's type against the slot and refuses mismatches.
        /// </summary>
        public static bool IsItemFitsToSlot(EquipmentIndex slotIndex, ItemObject item) => true;
    }

    public partial class CharacterSkills
    {
        private readonly Dictionary<SkillObject, int> _values = new Dictionary<SkillObject, int>();
        public int GetPropertyValue(SkillObject skill) => skill != null && _values.TryGetValue(skill, out int v) ? v : 0;
        public void SetPropertyValue(SkillObject skill, int value) => _values[skill] = value;
    }

    public partial class MBCharacterSkills : MBObjectBase
    {
        public CharacterSkills Skills { get; private set; } = new CharacterSkills();
    }

    /// <summary>A character's equipment sets.</summary>
    public partial class MBEquipmentRoster : MBObjectBase
    {
        private List<Equipment> _equipments = new List<Equipment> { new Equipment() };
        internal List<Equipment> EquipmentList { get => _equipments; set => _equipments = value; }
    }

    public partial class BasicCultureObject : MBObjectBase
    {
        public TextObject Name { get; set; } = new TextObject("");
        public override string ToString() => Name.ToString();
    }

    public partial class BasicCharacterObject : MBObjectBase
    {
        protected TextObject _basicName;
        public virtual TextObject Name => _basicName ?? new TextObject(StringId ?? "");
        public virtual bool IsHero { get; set; }
        public virtual bool IsFemale { get; set; }
        public virtual int Level { get; set; } = 1;
        public virtual bool IsSoldier { get; set; }
        public virtual bool IsPlayerCharacter { get; set; }
        public BasicCultureObject Culture { get; set; }
        public float Age { get; set; } = 25f;
        protected MBEquipmentRoster _equipmentRoster = new MBEquipmentRoster();
        protected MBCharacterSkills CharacterSkills = new MBCharacterSkills();
        public virtual int GetSkillValue(SkillObject skill) => CharacterSkills.Skills.GetPropertyValue(skill);
        private List<Equipment> Equipments => _equipmentRoster.EquipmentList;
        public virtual Equipment Equipment => Equipments.Count > 0 ? Equipments[0] : null;
        public IEnumerable<Equipment> AllEquipments => Equipments;
        public IEnumerable<Equipment> BattleEquipments => Equipments.Where(e => !e.IsCivilian);
        public Equipment FirstBattleEquipment => BattleEquipments.FirstOrDefault();
        public Equipment FirstCivilianEquipment => Equipments.FirstOrDefault(e => e.IsCivilian);
        public void SetName(TextObject name) => _basicName = name;
        public override string ToString() => Name.ToString();
        public override void Deserialize(MBObjectManager objectManager, XmlNode node)
        {
            base.Deserialize(objectManager, node);
            if (node.Attributes?["name"] != null) _basicName = new TextObject(node.Attributes["name"].Value);
            if (int.TryParse(node.Attributes?["level"]?.Value, out int lv)) Level = lv;
            IsHero = node.Attributes?["is_hero"]?.Value == "true";
            IsFemale = node.Attributes?["is_female"]?.Value == "true";
            IsSoldier = node.Attributes?["occupation"]?.Value == "Soldier";
            var eqs = new List<Equipment>();
            foreach (XmlNode er in node.SelectNodes("Equipments/EquipmentRoster|Equipments/EquipmentSet|equipmentSet|EquipmentRoster"))
            {
                var e = new Equipment(er.Attributes?["civilian"]?.Value == "true");
                foreach (XmlNode slot in er.SelectNodes("equipment"))
                    if (Enum.TryParse(slot.Attributes["slot"].Value.Replace("Item", "Weapon"), out EquipmentIndex idx))
                        e[idx] = new EquipmentElement(objectManager.GetOrCreatePresumed<ItemObject>(slot.Attributes["id"].Value));
                eqs.Add(e);
            }
            if (eqs.Count > 0) _equipmentRoster.EquipmentList = eqs;
        }
    }
}
