/*
 * Prepares the random bandit loadouts that hero creation draws from. PrependGetEquipmentSettings
 * clears the loadout pool and groups every merchandise item by item type into the shared
 * _itemTypes table. It also records weapon items, then calls SetupEquipment eight times with
 * different weapon-slot type combinations. Each SetupEquipment call appends 100 Equipment objects,
 * so one run adds 800 loadouts, four foot sets and four mounted sets. Mounted sets filter weapons
 * through NoCanMountWeaponUsage and also receive a horse and harness.
 */
using System;
using System.Linq;
using ZenneLin.NewBanditSystem.NewBanditGlobals;
using ZenneLin.NewBanditSystem.CreateNewBanditModule.Extends;
using TaleWorlds.Core;

namespace ZenneLin.NewBanditSystem.NewBanditGlobals.GetDataInAdvance.Equipments
{
    internal class EquipmentSettings
    {
        internal static void PrependGetEquipmentSettings()
        {
            // Empties the loadout pool before it is rebuilt below.
            BanditSystemDatas._banditEquipment.Clear();
            // Items flagged NotMerchandise are left out of every list built below.
            var allItems = TaleWorlds.CampaignSystem.Extensions.Items.All.Where(x => !x.NotMerchandise).ToList();
            foreach (ItemObject.ItemTypeEnum item in Enum.GetValues(typeof(ItemObject.ItemTypeEnum)))
            {
                // One list is passed for each ItemTypeEnum value, empty for types with no
                // merchandise items; SetupEquipment later reads these lists by type.
                BanditSystemDatas._itemTypes.ADD(item, allItems.Where(x => x.ItemType == item).ToList());
            }

            // Keeps every item with a weapon component, whatever its item type, and stores each
            // one as an EquipmentElement in _equipmentItems.
            var meleeWeapons = allItems.Where(x => x.HasWeaponComponent).ToList();
            
            foreach (var weapon in meleeWeapons)
            {
                BanditSystemDatas._equipmentItems.Add(new EquipmentElement(weapon));
            }

            // Arguments fill Weapon0 to Weapon3 in order; this call, for example, gives a
            // one-handed weapon, a polearm and two shields. The last four calls pass true for
            // mounted sets.
            SetupEquipment(ItemObject.ItemTypeEnum.OneHandedWeapon, ItemObject.ItemTypeEnum.Polearm, ItemObject.ItemTypeEnum.Shield, ItemObject.ItemTypeEnum.Shield);
            SetupEquipment(ItemObject.ItemTypeEnum.TwoHandedWeapon, ItemObject.ItemTypeEnum.Polearm, ItemObject.ItemTypeEnum.Shield, ItemObject.ItemTypeEnum.Shield);
            SetupEquipment(ItemObject.ItemTypeEnum.OneHandedWeapon, ItemObject.ItemTypeEnum.Bow, ItemObject.ItemTypeEnum.Arrows, ItemObject.ItemTypeEnum.Shield);
            SetupEquipment(ItemObject.ItemTypeEnum.OneHandedWeapon, ItemObject.ItemTypeEnum.Crossbow, ItemObject.ItemTypeEnum.Bolts, ItemObject.ItemTypeEnum.Shield);
            SetupEquipment(ItemObject.ItemTypeEnum.Polearm, ItemObject.ItemTypeEnum.OneHandedWeapon, ItemObject.ItemTypeEnum.Shield, ItemObject.ItemTypeEnum.Shield, true);
            SetupEquipment(ItemObject.ItemTypeEnum.Polearm, ItemObject.ItemTypeEnum.TwoHandedWeapon, ItemObject.ItemTypeEnum.Shield, ItemObject.ItemTypeEnum.Shield, true);
            SetupEquipment(ItemObject.ItemTypeEnum.OneHandedWeapon, ItemObject.ItemTypeEnum.Bow, ItemObject.ItemTypeEnum.Arrows, ItemObject.ItemTypeEnum.Arrows, true);
            SetupEquipment(ItemObject.ItemTypeEnum.OneHandedWeapon, ItemObject.ItemTypeEnum.Crossbow, ItemObject.ItemTypeEnum.Bolts, ItemObject.ItemTypeEnum.Bolts, true);
        }

        /// <summary>
        /// Each loadout draws its four weapon slots at random from the lists of the given types,
        /// plus random head, body, leg, hand and cape armor; IsCavalry adds a horse and harness and
        /// filters the weapons.
        /// </summary>
        public static void SetupEquipment(ItemObject.ItemTypeEnum WeaponItem1, ItemObject.ItemTypeEnum WeaponItem2, ItemObject.ItemTypeEnum WeaponItem3, ItemObject.ItemTypeEnum WeaponItem4,bool IsCavalry = false)
        {
            if (IsCavalry)
            {
                for (int i = 0; i < 100; i++)
                {
                     var equipment = new Equipment();
                    // An item qualifies if at least one of its weapon usages is not flagged by
                    // NoCanMountWeaponUsage, so an item with both a bracing usage and a plain one
                    // still passes. The filtered list is rebuilt for each slot on every iteration.
                    equipment[EquipmentIndex.Weapon0] = new EquipmentElement(BanditSystemDatas._itemTypes[WeaponItem1].Where(x =>{ foreach(WeaponComponentData weaponComponentData in x.Weapons) { if (!NoCanMountWeaponUsage(weaponComponentData)) { return true; } } return false; }).ToList().GetRandomElement());
                    equipment[EquipmentIndex.Weapon1] = new EquipmentElement(BanditSystemDatas._itemTypes[WeaponItem2].Where(x => { foreach (WeaponComponentData weaponComponentData in x.Weapons) { if (!NoCanMountWeaponUsage(weaponComponentData)) { return true; } } return false; }).ToList().GetRandomElement());
                    equipment[EquipmentIndex.Weapon2] = new EquipmentElement(BanditSystemDatas._itemTypes[WeaponItem3].Where(x => { foreach (WeaponComponentData weaponComponentData in x.Weapons) { if (!NoCanMountWeaponUsage(weaponComponentData)) { return true; } } return false; }).ToList().GetRandomElement());
                    equipment[EquipmentIndex.Weapon3] = new EquipmentElement(BanditSystemDatas._itemTypes[WeaponItem4].Where(x => { foreach (WeaponComponentData weaponComponentData in x.Weapons) { if (!NoCanMountWeaponUsage(weaponComponentData)) { return true; } } return false; }).ToList().GetRandomElement());
                    equipment[EquipmentIndex.Head] = new EquipmentElement(BanditSystemDatas._itemTypes[ItemObject.ItemTypeEnum.HeadArmor].GetRandomElement());
                    equipment[EquipmentIndex.Body] = new EquipmentElement(BanditSystemDatas._itemTypes[ItemObject.ItemTypeEnum.BodyArmor].GetRandomElement());
                    equipment[EquipmentIndex.Leg] = new EquipmentElement(BanditSystemDatas._itemTypes[ItemObject.ItemTypeEnum.LegArmor].GetRandomElement());
                    equipment[EquipmentIndex.Gloves] = new EquipmentElement(BanditSystemDatas._itemTypes[ItemObject.ItemTypeEnum.HandArmor].GetRandomElement());
                    equipment[EquipmentIndex.Cape] = new EquipmentElement(BanditSystemDatas._itemTypes[ItemObject.ItemTypeEnum.Cape].GetRandomElement());
                    // Horses and harnesses whose StringId contains camel are excluded.
                    equipment[EquipmentIndex.Horse] = new EquipmentElement(BanditSystemDatas._itemTypes[ItemObject.ItemTypeEnum.Horse].Where(x => !x.StringId.Contains("camel")).ToList().GetRandomElement());
                    equipment[EquipmentIndex.HorseHarness] = new EquipmentElement(BanditSystemDatas._itemTypes[ItemObject.ItemTypeEnum.HorseHarness].Where(x => !x.StringId.Contains("camel")).ToList().GetRandomElement());
                    BanditSystemDatas._banditEquipment.Add(equipment);

                }
                
            }
            else
            {
                // Foot sets take any item of each type and never set the horse slots.
                for (int i = 0; i < 100; i++)
                {
                    var equipment = new Equipment();
                    equipment[EquipmentIndex.Weapon0] = new EquipmentElement(BanditSystemDatas._itemTypes[WeaponItem1].GetRandomElement());
                    equipment[EquipmentIndex.Weapon1] = new EquipmentElement(BanditSystemDatas._itemTypes[WeaponItem2].GetRandomElement());
                    equipment[EquipmentIndex.Weapon2] = new EquipmentElement(BanditSystemDatas._itemTypes[WeaponItem3].GetRandomElement());
                    equipment[EquipmentIndex.Weapon3] = new EquipmentElement(BanditSystemDatas._itemTypes[WeaponItem4].GetRandomElement());
                    equipment[EquipmentIndex.Head] = new EquipmentElement(BanditSystemDatas._itemTypes[ItemObject.ItemTypeEnum.HeadArmor].GetRandomElement());
                    equipment[EquipmentIndex.Body] = new EquipmentElement(BanditSystemDatas._itemTypes[ItemObject.ItemTypeEnum.BodyArmor].GetRandomElement());
                    equipment[EquipmentIndex.Leg] = new EquipmentElement(BanditSystemDatas._itemTypes[ItemObject.ItemTypeEnum.LegArmor].GetRandomElement());
                    equipment[EquipmentIndex.Gloves] = new EquipmentElement(BanditSystemDatas._itemTypes[ItemObject.ItemTypeEnum.HandArmor].GetRandomElement());
                    equipment[EquipmentIndex.Cape] = new EquipmentElement(BanditSystemDatas._itemTypes[ItemObject.ItemTypeEnum.Cape].GetRandomElement());
                    BanditSystemDatas._banditEquipment.Add(equipment);

                }
            }
        }

        public static bool NoCanMountWeaponUsage(WeaponComponentData weaponComponentData)
        {
            // True when the usage name contains pike, bracing or long_bow as a substring; a usage
            // containing none of them returns false and counts as usable by a mounted bandit.
            var _ = weaponComponentData.ItemUsage.Contains("pike") || weaponComponentData.ItemUsage.Contains("bracing") || weaponComponentData.ItemUsage.Contains("long_bow");
            return _;
        }
    }
}
