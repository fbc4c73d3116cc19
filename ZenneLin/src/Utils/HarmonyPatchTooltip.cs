/*
 * Adds extra rows to the inventory item tooltip by running after two ItemMenuVM methods. After the
 * weapon tooltip is built, a Resistance row with the BodyArmor value is appended whenever the
 * target or compared usage is a shield. After an item is set, the compared item is read from the
 * view model's private _comparedItem field. For horse harness, charge, speed and control rows are
 * then taken from each item's ArmorComponent. Rows are added by calling the non-public
 * AddIntProperty by name through the Invoke helper, passing null as the compared value when
 * nothing is compared.
 */
using HarmonyLib;
using TaleWorlds.Core;
using TaleWorlds.Localization;

namespace ZenneLin.Utils
{
    [HarmonyPatch(typeof(TaleWorlds.CampaignSystem.ViewModelCollection.Inventory.ItemMenuVM), "SetWeaponComponentTooltip")]
    public class SetWeaponComponentTooltips
    {
        public static void Postfix(TaleWorlds.CampaignSystem.ViewModelCollection.Inventory.ItemMenuVM __instance, ref EquipmentElement targetWeapon, ref int targetWeaponUsageIndex, ref EquipmentElement comparedWeapon, ref int comparedWeaponUsageIndex, ref bool isInit)
        {
            EquipmentElement equipmentElement = targetWeapon;
            WeaponComponentData weaponWithUsageIndex = equipmentElement.Item.GetWeaponWithUsageIndex(targetWeaponUsageIndex);
            ItemObject.ItemTypeEnum itemTypeFromWeaponClass = WeaponComponentData.GetItemTypeFromWeaponClass(weaponWithUsageIndex.WeaponClass);
            // An empty compared slot maps to Invalid, so then only the target's own type can
            // trigger the shield row.
            ItemObject.ItemTypeEnum itemTypeFromWeaponClass2 = comparedWeapon.IsEmpty ? ItemObject.ItemTypeEnum.Invalid : WeaponComponentData.GetItemTypeFromWeaponClass(comparedWeapon.Item.GetWeaponWithUsageIndex(comparedWeaponUsageIndex).WeaponClass);
            // Either side being a shield is enough: a sword compared against a shield still gets
            // the row, filled with the sword usage's BodyArmor.
            if (itemTypeFromWeaponClass == ItemObject.ItemTypeEnum.Shield || itemTypeFromWeaponClass2 == ItemObject.ItemTypeEnum.Shield)
            {
                // The braced id is the localization key; the text after it is the fallback.
                TextObject attributeName = new TextObject("{=strZenneLinOthersText1001}Resistance: ", null);
                Invoke.InvokeNonPublicMethod(__instance, "AddIntProperty", new object[]
                {
                        attributeName,
                        targetWeapon.Item.GetWeaponWithUsageIndex(targetWeaponUsageIndex).BodyArmor,
                        comparedWeapon.IsEmpty ? null : new int?(comparedWeapon.Item.GetWeaponWithUsageIndex(comparedWeaponUsageIndex).BodyArmor)
                });
            }
        }
    }

    [HarmonyPatch(typeof(TaleWorlds.CampaignSystem.ViewModelCollection.Inventory.ItemMenuVM), "SetItem")]
    public class SetItems
    {
        public static void Postfix(TaleWorlds.CampaignSystem.ViewModelCollection.Inventory.ItemMenuVM __instance, ref TaleWorlds.CampaignSystem.ViewModelCollection.Inventory.SPItemVM item, TaleWorlds.Core.ViewModelCollection.ItemVM comparedItem = null, BasicCharacterObject character = null, int alternativeUsageIndex = 0)
        {
            // Private field read by name; the ?. and ?? below turn a null field into a default
            // EquipmentElement.
            TaleWorlds.Core.ViewModelCollection.ItemVM _comparedItem = (TaleWorlds.Core.ViewModelCollection.ItemVM)Invoke.GetFieldNotPublicPro(__instance, "_comparedItem");
            SetHasArmorComponentTooltip(__instance, item.ItemRosterElement.EquipmentElement, alternativeUsageIndex, _comparedItem?.ItemRosterElement.EquipmentElement ?? default, -1, true);
        }
        public static void SetHasArmorComponentTooltip(TaleWorlds.CampaignSystem.ViewModelCollection.Inventory.ItemMenuVM __instance, EquipmentElement targetWeapon, int targetWeaponUsageIndex, EquipmentElement comparedWeapon, int comparedWeaponUsageIndex, bool isInit)
        {

            ItemObject.ItemTypeEnum type = targetWeapon.Item.ItemType;

            // Only horse harness gets rows; other item types leave the tooltip as the original
            // method built it.
            if (type == ItemObject.ItemTypeEnum.HorseHarness)
            {
                TextObject attributeName = new TextObject("{=strZenneLinOthersText1002}Charge Damage: ", null);
                Invoke.InvokeNonPublicMethod(__instance, "AddIntProperty", new object[]
                {
                    attributeName,
                    targetWeapon.Item.ArmorComponent.ChargeBonus,
                    comparedWeapon.IsEmpty ? null : new int?(comparedWeapon.Item.ArmorComponent.ChargeBonus)
                });
                // Same pattern as the charge row, reading SpeedBonus from both items.
                attributeName = new TextObject("{=strZenneLinOthersText1003}Speed: ", null);
                Invoke.InvokeNonPublicMethod(__instance, "AddIntProperty", new object[]
                {
                        attributeName,
                        targetWeapon.Item.ArmorComponent.SpeedBonus,
                        comparedWeapon.IsEmpty ? null : new int?(comparedWeapon.Item.ArmorComponent.SpeedBonus)
                });
                // Control is shown from the ArmorComponent's ManeuverBonus.
                attributeName = new TextObject("{=strZenneLinOthersText1004}Control: ", null);
                Invoke.InvokeNonPublicMethod(__instance, "AddIntProperty", new object[]
                {
                        attributeName,
                        targetWeapon.Item.ArmorComponent.ManeuverBonus,
                        comparedWeapon.IsEmpty ? null : new int?(comparedWeapon.Item.ArmorComponent.ManeuverBonus)
                });
            }
        }
    }


}
