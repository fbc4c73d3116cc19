// Stand-in for the host game's API (not the host itself): heir clan choice, map distances and bounds, clan mid settlements, item stats and the inventory item tooltip view model.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.ComponentInterfaces;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.Core.ViewModelCollection;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;

namespace Helpers
{
    public static partial class FactionHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Clan ChooseHeirClanForFiefs(Clan oldClan) => oldClan.Kingdom != null && !oldClan.Kingdom.IsEliminated && oldClan.Kingdom.RulingClan != oldClan ? oldClan.Kingdom.RulingClan : Clan.PlayerClan;
    }
}

namespace TaleWorlds.CampaignSystem.ComponentInterfaces
{
    public partial class MapDistanceModel : GameModel
    {
        public virtual float GetDistance(Settlement fromSettlement, Settlement toSettlement) => fromSettlement.Position2D.Distance(toSettlement.Position2D);
    }
}

namespace TaleWorlds.CampaignSystem
{
    public partial class Campaign
    {
        public static Vec2 MapMinimumPosition => Current == null ? Vec2.Zero : new Vec2(Current.MinSettlementX, Current.MinSettlementY);
        public static Vec2 MapMaximumPosition => Current == null ? Vec2.Zero : new Vec2(Current.MaxSettlementX, Current.MaxSettlementY);
    }

    public partial class GameModels
    {
        private MapDistanceModel _mapDistanceModel;
        public MapDistanceModel MapDistanceModel => All.OfType<MapDistanceModel>().LastOrDefault() ?? (_mapDistanceModel ?? (_mapDistanceModel = new MapDistanceModel()));
    }

    public partial class Clan
    {
        public Settlement FactionMidSettlement => Settlements.FirstOrDefault() ?? Leader?.HomeSettlement;
    }

    public partial class Hero
    {
        public bool IsChild => Age < 18f;
    }
}

namespace TaleWorlds.Core
{
    public static partial class Extensions
    {
        public static bool IsEmpty<T>(this IEnumerable<T> enumerable) => !enumerable.Any();
    }

    public partial class ArmorComponent
    {
        public int ChargeBonus { get; set; }
        public int SpeedBonus { get; set; }
        public int ManeuverBonus { get; set; }
    }

    public partial class WeaponComponentData
    {
        public SkillObject RelevantSkill { get; set; }
        public int BodyArmor { get; set; }
    }

    public partial class ItemObject
    {
        public SkillObject RelevantSkill { [MethodImpl(MethodImplOptions.NoInlining)] get => PrimaryWeapon?.RelevantSkill; }
        public WeaponComponentData GetWeaponWithUsageIndex(int usageIndex) => Weapons[usageIndex];
    }
}

namespace TaleWorlds.Core.ViewModelCollection
{
    public partial class ItemVM : ViewModel
    {
        public ItemRosterElement ItemRosterElement { get; set; }
    }
}

namespace TaleWorlds.CampaignSystem.ViewModelCollection.Inventory
{
    public partial class SPItemVM : ItemVM
    {
        public SPItemVM(ItemRosterElement itemRosterElement) { ItemRosterElement = itemRosterElement; }
    }

    public partial class ItemMenuVM : ViewModel
    {
        private ItemVM _comparedItem;
        public readonly List<Tuple<string, int, int?>> TargetItemProperties = new List<Tuple<string, int, int?>>();

        /// <summary>
        /// Only a single length line is added, and only when the target item has a primary weapon.
        /// The game's item menu builds the full list of item properties and comparisons.
        /// </summary>
        public void SetItem(SPItemVM item, ItemVM comparedItem = null, BasicCharacterObject character = null, int alternativeUsageIndex = 0)
        {
            _comparedItem = comparedItem;
            TargetItemProperties.Clear();
            EquipmentElement target = item.ItemRosterElement.EquipmentElement;
            EquipmentElement compared = comparedItem?.ItemRosterElement.EquipmentElement ?? default(EquipmentElement);
            if (target.Item?.PrimaryWeapon != null) SetWeaponComponentTooltip(target, alternativeUsageIndex, compared, compared.Item?.PrimaryWeapon != null ? 0 : -1, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetWeaponComponentTooltip(EquipmentElement targetWeapon, int targetWeaponUsageIndex, EquipmentElement comparedWeapon, int comparedWeaponUsageIndex, bool isInit)
        {
            WeaponComponentData weapon = targetWeapon.Item.GetWeaponWithUsageIndex(targetWeaponUsageIndex);
            AddIntProperty(new TextObject("Length: "), weapon.WeaponLength, comparedWeaponUsageIndex >= 0 ? new int?(comparedWeapon.Item.GetWeaponWithUsageIndex(comparedWeaponUsageIndex).WeaponLength) : null);
        }

        private void AddIntProperty(TextObject description, int targetValue, int? comparedValue) => TargetItemProperties.Add(Tuple.Create(description.ToString(), targetValue, comparedValue));
    }
}
