/*
 * Abstract contract for upgrading one equipment slot of a character, given a base price level per
 * item, a price multiplier and the warband view model. Implementations also expose these as
 * properties; no pricing rule is fixed here.
 */
using ZenneLin.NewCreateMyWarband.ViewModels;
using ZenneLin.NewCreateMyWarband.DataStructure;
using TaleWorlds.CampaignSystem;
using ZenneLin.NewCreateMyWarband.MyWarbandUnit;
using TaleWorlds.Core;
using TaleWorlds.Library;

namespace ZenneLin.NewCreateMyWarband.UpgradeGearMethods
{
    public abstract class UpgradeGearBase
    {
        public abstract EquipmentPriceMultiple EquipmentPriceMultiple { get; set; }
        public abstract int EquipmentPriceBase { get; set; }
        public abstract CreateMyWarbandBaseVM createMyWarbandBaseVM { get; set; }
        /// <param name="EquipmentPriceBase"> 每个物品多少级的基础 </param>
        public abstract void UpgradeGear(EquipmentIndex equipmentType, CharacterObject characterObject1, int EquipmentPriceBase,EquipmentPriceMultiple equipmentPriceMultiple ,CreateMyWarbandBaseVM createMyWarbandBaseVM);
    }
}
