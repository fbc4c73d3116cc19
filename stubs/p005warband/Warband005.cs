// Stand-in for the host game's API (not the host itself): troop skills, equipment rosters, item components, troop-builder view models, wage model.
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;
using TaleWorlds.ScreenSystem;

namespace TaleWorlds.Core
{
    public static partial class DefaultSkills
    {
        private static SkillObject Get(string id) => MBObjectManager.Instance.GetOrCreatePresumed<SkillObject>(id);
        public static SkillObject OneHanded => Get("OneHanded");
        public static SkillObject TwoHanded => Get("TwoHanded");
        public static SkillObject Polearm => Get("Polearm");
        public static SkillObject Bow => Get("Bow");
        public static SkillObject Crossbow => Get("Crossbow");
        public static SkillObject Throwing => Get("Throwing");
        public static SkillObject Riding => Get("Riding");
        public static SkillObject Athletics => Get("Athletics");
        public static SkillObject Medicine => Get("Medicine");
    }

    public partial class MBBodyProperty : MBObjectBase { }

    public partial class CharacterCode
    {
        public string Code { get; private set; }
        /// <summary>
        /// Keeps only the string id. The game's character code also encodes body properties,
        /// equipment and other appearance data.
        /// </summary>
        public static CharacterCode CreateFrom(BasicCharacterObject character) => new CharacterCode { Code = character.StringId };
    }

    public partial class ImageIdentifierVM : ViewModel
    {
        public string Id { get; }
        public ImageIdentifierVM(CharacterCode characterCode) { Id = characterCode.Code; }
    }

    public partial class GameStateManager
    {
        private readonly List<object> _activeStateDisableRequests = new List<object>();
        public void RegisterActiveStateDisableRequest(object requestingInstance) => _activeStateDisableRequests.Add(requestingInstance);
        public void UnregisterActiveStateDisableRequest(object requestingInstance) => _activeStateDisableRequests.Remove(requestingInstance);
    }

    public partial class BasicCharacterObject
    {
        public MBBodyProperty BodyPropertyRange { get; set; }
        public override TextObject GetName() => Name;
        private bool _isMounted;
        private bool _isRanged;
        public bool IsMounted => _isMounted;
        public bool IsRanged => _isRanged;
        public FormationClass DefaultFormationClass { get; set; }
        public int DefaultFormationGroup { get; set; }
        public void InitializeEquipmentsOnLoad(BasicCharacterObject character) { }
    }

    public partial class ArmorComponent
    {
        public int HeadArmor { get; set; }
        public int BodyArmor { get; set; }
        public int ArmArmor { get; set; }
        public int LegArmor { get; set; }
    }

    public partial class HorseComponent
    {
        public bool IsMount { get; set; }
        public int ChargeDamage { get; set; }
        public int Speed { get; set; }
        public int Maneuver { get; set; }
        public int HitPoints { get; set; }
    }

    public partial class WeaponComponent
    {
        public ItemObject Item { get; }
        public WeaponComponent(ItemObject item) { Item = item; }
        public List<WeaponComponentData> Weapons => Item.Weapons;
    }

    public partial class ItemObject
    {
        public ItemTypeEnum ItemType => Type;
        public bool NotMerchandise { get; set; }
        public bool IsCraftedByPlayer { get; set; }
        public ArmorComponent ArmorComponent { get; set; }
        public HorseComponent HorseComponent { get; set; }
        public bool HasHorseComponent => HorseComponent != null;
        public bool HasArmorComponent => ArmorComponent != null;
        public WeaponComponent WeaponComponent => Weapons.Count > 0 ? new WeaponComponent(this) : null;
    }

    public partial class WeaponComponentData
    {
        public DamageTypes SwingDamageType { get; set; } = DamageTypes.Invalid;
        public DamageTypes ThrustDamageType { get; set; } = DamageTypes.Invalid;
        public int SwingSpeed { get; set; }
        public int SwingDamage { get; set; }
        public int ThrustSpeed { get; set; }
        public int ThrustDamage { get; set; }
        public int MissileDamage { get; set; }
        public int MissileSpeed { get; set; }
        public int Accuracy { get; set; }
        public short MaxDataValue { get; set; }
        public bool IsAmmo => WeaponClass == WeaponClass.Arrow || WeaponClass == WeaponClass.Bolt;
        /// <summary>
        /// Both ignore the modifier and return the stored maximum. In the game a modifier can
        /// change stack count and hit points.
        /// </summary>
        public short GetModifiedStackCount(ItemModifier itemModifier) => MaxDataValue;
        public short GetModifiedMaximumHitPoints(ItemModifier itemModifier) => MaxDataValue;
        public static ItemObject.ItemTypeEnum GetItemTypeFromWeaponClass(WeaponClass weaponClass)
        {
            switch (weaponClass)
            {
                case WeaponClass.Dagger: case WeaponClass.OneHandedSword: case WeaponClass.OneHandedAxe: case WeaponClass.Mace: return ItemObject.ItemTypeEnum.OneHandedWeapon;
                case WeaponClass.TwoHandedSword: case WeaponClass.TwoHandedAxe: case WeaponClass.Pick: case WeaponClass.TwoHandedMace: return ItemObject.ItemTypeEnum.TwoHandedWeapon;
                case WeaponClass.OneHandedPolearm: case WeaponClass.TwoHandedPolearm: case WeaponClass.LowGripPolearm: return ItemObject.ItemTypeEnum.Polearm;
                case WeaponClass.Arrow: return ItemObject.ItemTypeEnum.Arrows;
                case WeaponClass.Bolt: return ItemObject.ItemTypeEnum.Bolts;
                case WeaponClass.Bow: return ItemObject.ItemTypeEnum.Bow;
                case WeaponClass.Crossbow: return ItemObject.ItemTypeEnum.Crossbow;
                case WeaponClass.Stone: case WeaponClass.ThrowingAxe: case WeaponClass.ThrowingKnife: case WeaponClass.Javelin: return ItemObject.ItemTypeEnum.Thrown;
                case WeaponClass.SmallShield: case WeaponClass.LargeShield: return ItemObject.ItemTypeEnum.Shield;
                default: return ItemObject.ItemTypeEnum.Invalid;
            }
        }
    }
}

namespace TaleWorlds.Core.ViewModelCollection
{
    public partial class CharacterViewModel : ViewModel
    {
        public enum StanceTypes { None, EmphasizeFace, SideView, CelebrateVictory, OnMount }
        public StanceTypes StanceIndex { get; }
        public string CharStringId { get; private set; }
        public CharacterViewModel(StanceTypes stance) { StanceIndex = stance; }
        /// <summary>
        /// Keeps only the character's id and ignores the seed. The game copies appearance and
        /// equipment into the view model.
        /// </summary>
        public void FillFrom(BasicCharacterObject character, int seed = -1) => CharStringId = character.StringId;
    }

    public partial class CharacterEquipmentItemVM : ViewModel
    {
        public ItemObject Item { get; }
        public CharacterEquipmentItemVM(ItemObject item) { Item = item; }
    }
}

namespace TaleWorlds.Core.ViewModelCollection.Generic
{
    public partial class BindingListStringItem : ViewModel
    {
        public string Value { get; set; }
        public BindingListStringItem(string value) { Value = value; }
    }
}

namespace TaleWorlds.CampaignSystem.ViewModelCollection.Encyclopedia.Items
{
    public partial class EncyclopediaSkillVM : ViewModel
    {
        public SkillObject Skill { get; }
        public int SkillValue { get; }
        public EncyclopediaSkillVM(SkillObject skill, int skillValue) { Skill = skill; SkillValue = skillValue; }
    }
}

namespace TaleWorlds.ObjectSystem
{
    public partial class MBObjectBase
    {
        public virtual TextObject GetName() => new TextObject(StringId ?? "");
    }
}

namespace TaleWorlds.CampaignSystem
{
    public partial struct ExplainedNumber { }

    public partial class CharacterObject
    {
        private new void SetName(TextObject name) => base.SetName(name);
        public ItemCategory UpgradeRequiresItemFromCategory { get; set; }
        public static CharacterObject CreateFrom(CharacterObject character) => (CharacterObject)character.MemberwiseClone();
    }

    public abstract partial class PartyWageModel : GameModel
    {
        public abstract int GetCharacterWage(int tier);
    }

    public partial class GameModels
    {
        public PartyWageModel PartyWageModel => All.OfType<PartyWageModel>().LastOrDefault();
    }
}

namespace TaleWorlds.MountAndBlade.View
{
    public static partial class ViewCreatorManager
    {
        /// <summary>
        /// Constructs T directly. The game first looks up a registered override type for the view.
        /// </summary>
        public static T CreateScreenView<T>() where T : ScreenBase, new() => new T();
    }
}

namespace TaleWorlds.Engine
{
    public partial class Screen
    {
        /// <summary>
        /// A settable fixed default here, where the game reports the actual desktop size.
        /// </summary>
        public static Vec2 DesktopResolution { get; set; } = new Vec2(1920f, 1080f);
    }

    public static partial class LoadingWindow
    {
        private static bool _enabled;
        /// <summary>
        /// The flag starts false and nothing here sets it true, so it always reads disabled. In the
        /// game it reflects whether the loading window is shown.
        /// </summary>
        public static bool GetGlobalLoadingWindowState() => _enabled;
        public static void DisableGlobalLoadingWindow() => _enabled = false;
    }
}

namespace TaleWorlds.SaveSystem
{
    public abstract partial class SaveableTypeDefiner
    {
        protected virtual void DefineGenericClassDefinitions() { }
    }
}
