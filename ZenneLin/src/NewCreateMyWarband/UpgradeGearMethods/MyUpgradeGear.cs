/*
 * Runs a chain of in-game dialogs that swap the item in one equipment slot across chosen battle
 * sets of a troop type, charges the player for the change, and then reclassifies the troop's
 * formation. UpgradeGear lists the non-civilian sets and records the picked indexes in
 * updateSlots. EquipmentClassification then asks for an item type, and UpgradeGear2 offers the
 * matching items under a price cap and prices the swap. Each step starts the next through
 * SubModule.ExecuteActionOnNextTick. UpgradeGearFinalize writes the item into every recorded set
 * by rebuilding the character's equipment roster through reflection, then calls SetDefaultGroup
 * and the view model's Updata.
 */
using ZenneLin.NewCreateMyWarband.DataStructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;
using TaleWorlds.Library;
using TaleWorlds.CampaignSystem.Party;
using ZenneLin.NewCreateMyWarband.ViewModels;

namespace ZenneLin.NewCreateMyWarband.UpgradeGearMethods
{
    /// <summary>
    /// Holds the state that the dialog steps share: the price settings and view model stored by
    /// UpgradeGear, and the list and updateSlots fields. The later steps index into list with
    /// updateSlots, so UpgradeGear has to run first and list must not be rebuilt between steps.
    /// </summary>
    public class MyUpgradeGear : UpgradeGearBase
    {
        /// <summary>
        /// Choice entries for the set-selection dialog; UpgradeGear replaces this list on every
        /// call, so entries from an earlier run never carry over.
        /// </summary>
        public List<InquiryElement> inquiryElements = new List<InquiryElement>();

        public override EquipmentPriceMultiple EquipmentPriceMultiple { get; set; }
        public override int EquipmentPriceBase { get; set; }
        public override CreateMyWarbandBaseVM createMyWarbandBaseVM { get; set; }
        /// <summary>
        /// Positions in list picked in the first dialog, not equipment slot numbers. The cost loop
        /// in UpgradeGear2 and UpgradeGearFinalize both walk these positions.
        /// </summary>
        public List<int> updateSlots;
        /// <summary>
        /// Set by UpgradeGear to the slot being edited; the later steps get the slot as a
        /// parameter.
        /// </summary>
        public EquipmentIndex equipmentType;
        /// <summary>
        /// Snapshot of the character's non-civilian equipment sets, in AllEquipments order.
        /// Position n here matches position n in the battle list that ChangeUnitEquipment builds,
        /// which is why an updateSlots entry can be passed there as the set index.
        /// </summary>
        public List<Equipment> list;

        /// <summary>
        /// First step: stores the price base, price multipliers and view model used by later steps,
        /// then shows every battle set with its current item in the given slot so the player can
        /// pick any number of them.
        /// </summary>
        public override void UpgradeGear(EquipmentIndex equipmentType, CharacterObject characterObject1, int EquipmentPriceBase, EquipmentPriceMultiple equipmentPriceMultiple, CreateMyWarbandBaseVM createMyWarbandBaseVM)
        {
            // The "Nothing" text labels a set whose slot is empty; the other two are the dialog's
            // prompt and its confirm button.
            var strCustomTroopSystemVM034 = new TextObject("{=strCustomTroopSystemVM034}Nothing");
            var strCustomTroopSystemVM035 = new TextObject("{=strCustomTroopSystemVM035}Please select the equipment to be changed.");
            var strCustomTroopSystemVM036 = new TextObject("{=strCustomTroopSystemVM036}Next Step");

            this.EquipmentPriceMultiple = equipmentPriceMultiple;
            this.EquipmentPriceBase = EquipmentPriceBase;
            this.createMyWarbandBaseVM = createMyWarbandBaseVM;

            // Reset before filling, so a second call does not append to the entries of the first.
            inquiryElements = new List<InquiryElement>();
            var character = characterObject1;
            // Civilian sets are filtered out here and again in ChangeUnitEquipment, so both
            // produce the same order of battle sets.
            list = character.AllEquipments.Where(x => !x.IsCivilian).ToList();
            this.equipmentType = equipmentType;
            for (var i = 0; i < list.Count; i++)
            {
                // Each entry's identifier is the boxed position i, and its label is one-based. For
                // example, the third set with an empty slot shows as "3 : Nothing" with a null
                // image, and its identifier is 2.
                inquiryElements.Add(new InquiryElement((object)i, (i + 1).ToString() + " : " +
                    ((object)list[i][equipmentType].Item == null ? strCustomTroopSystemVM034.ToString() : list[i][equipmentType].Item.Name.ToString())
                    , (object)list[i][equipmentType].Item == null ? new ImageIdentifier(ImageIdentifierType.Null) : new ImageIdentifier(list[i][equipmentType].Item, "")));
            }
            // The selection limit is list.Count, so every battle set can be picked in one go.
            MBInformationManager.ShowMultiSelectionInquiry(new MultiSelectionInquiryData(strCustomTroopSystemVM035.ToString(), "", inquiryElements, true, list.Count, strCustomTroopSystemVM036.ToString(), null, delegate (List<InquiryElement> args)
            {
                // flag is true only for a non-null, empty selection, and in that case nothing
                // further happens.
                var flag = args != null && !args.Any<InquiryElement>();
                if (!flag)
                {
                    // The inquiry is hidden before the next dialog is queued.
                    InformationManager.HideInquiry();
                    updateSlots = new List<int>();
                    foreach (InquiryElement p in args)
                    {
                        // Unboxes the position stored as the identifier when the entry was built.
                        updateSlots.Add((int)p.Identifier);
                    }
                    // The type dialog is handed to SubModule.ExecuteActionOnNextTick instead of
                    // being opened inside this callback. It receives the slot and character
                    // captured from UpgradeGear's arguments.
                    SubModule.ExecuteActionOnNextTick(new Action(() =>
                    {
                        this.EquipmentClassification(equipmentType, character);
                    }));
                }
            }, null, ""), false);
        }

        /// <summary>
        /// Second step: asks which item type should fill the slot. Weapon slots offer nine types
        /// and each armor or mount slot offers its single type. The chosen type is passed on to
        /// UpgradeGear2.
        /// </summary>
        public void EquipmentClassification(EquipmentIndex equipmentType, CharacterObject characterObject1)
        {


            var strCustomTroopSystemVM037 = new TextObject("{=baHmYsx3}Two Handed Weapon");
            var strCustomTroopSystemVM038 = new TextObject("{=iFg5N7r3}One Handed Weapon");
            var strCustomTroopSystemVM039 = new TextObject("{=haax8kMa}Polearm");
            var strCustomTroopSystemVM040 = new TextObject("{=MW8rlyfL}Thrown");
            var strCustomTroopSystemVM041 = new TextObject("{=Jd0Kq9lD}Shield");
            var strCustomTroopSystemVM042 = new TextObject("{=5rj7xQE4}Bow");
            var strCustomTroopSystemVM043 = new TextObject("{=TTWL7RLe}Crossbow");
            var strCustomTroopSystemVM044 = new TextObject("{=gFtu0j4T}Arrows");
            var strCustomTroopSystemVM045 = new TextObject("{=wrbea2oa}Bolts");
            var strCustomTroopSystemVM046 = new TextObject("{=bg6x6Hbv}Helm");
            var strCustomTroopSystemVM047 = new TextObject("{=ahiBhAqU}Armor");
            var strCustomTroopSystemVM048 = new TextObject("{=Xx9EbSwG}Boot");
            var strCustomTroopSystemVM049 = new TextObject("{=3ZRTekjS}Glove");
            var strCustomTroopSystemVM050 = new TextObject("{=QAv3upYr}Cloak");
            var strCustomTroopSystemVM051 = new TextObject("{=mountnoun}Mount");
            var strCustomTroopSystemVM052 = new TextObject("{=0GZ19XHb}Harness");
            var strCustomTroopSystemVM053 = new TextObject("{=strCustomTroopSystemVM053}Select Type Of Equipment");
            var strCustomTroopSystemVM036 = new TextObject("{=strCustomTroopSystemVM036}Next Step");
            List<InquiryElement> list123 = new List<InquiryElement>();
            var character = characterObject1;
            // Any slot not named in these cases leaves list123 empty, so the dialog opens with no
            // choices.
            switch (equipmentType)
            {
                // The four weapon slots share the same nine choices. Each identifier is an
                // ItemTypeEnum value, which UpgradeGear2 later compares with the item types.
                case EquipmentIndex.WeaponItemBeginSlot:
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.TwoHandedWeapon, strCustomTroopSystemVM037.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.OneHandedWeapon, strCustomTroopSystemVM038.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Polearm, strCustomTroopSystemVM039.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Thrown, strCustomTroopSystemVM040.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Shield, strCustomTroopSystemVM041.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Bow, strCustomTroopSystemVM042.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Crossbow, strCustomTroopSystemVM043.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Arrows, strCustomTroopSystemVM044.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Bolts, strCustomTroopSystemVM045.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    break;
                case EquipmentIndex.Weapon1:
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.TwoHandedWeapon, strCustomTroopSystemVM037.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.OneHandedWeapon, strCustomTroopSystemVM038.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Polearm, strCustomTroopSystemVM039.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Thrown, strCustomTroopSystemVM040.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Shield, strCustomTroopSystemVM041.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Bow, strCustomTroopSystemVM042.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Crossbow, strCustomTroopSystemVM043.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Arrows, strCustomTroopSystemVM044.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Bolts, strCustomTroopSystemVM045.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    break;
                case EquipmentIndex.Weapon2:
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.TwoHandedWeapon, strCustomTroopSystemVM037.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.OneHandedWeapon, strCustomTroopSystemVM038.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Polearm, strCustomTroopSystemVM039.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Thrown, strCustomTroopSystemVM040.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Shield, strCustomTroopSystemVM041.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Bow, strCustomTroopSystemVM042.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Crossbow, strCustomTroopSystemVM043.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Arrows, strCustomTroopSystemVM044.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Bolts, strCustomTroopSystemVM045.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    break;
                case EquipmentIndex.Weapon3:
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.TwoHandedWeapon, strCustomTroopSystemVM037.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.OneHandedWeapon, strCustomTroopSystemVM038.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Polearm, strCustomTroopSystemVM039.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Thrown, strCustomTroopSystemVM040.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Shield, strCustomTroopSystemVM041.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Bow, strCustomTroopSystemVM042.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Crossbow, strCustomTroopSystemVM043.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Arrows, strCustomTroopSystemVM044.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Bolts, strCustomTroopSystemVM045.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    break;
                // Armor, cape, mount and harness slots each offer one type, so the player only
                // confirms the type.
                case EquipmentIndex.Head:
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.HeadArmor, strCustomTroopSystemVM046.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    break;
                case EquipmentIndex.Body:
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.BodyArmor, strCustomTroopSystemVM047.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    break;
                case EquipmentIndex.Leg:
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.LegArmor, strCustomTroopSystemVM048.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    break;
                case EquipmentIndex.Gloves:
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.HandArmor, strCustomTroopSystemVM049.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    break;
                case EquipmentIndex.Cape:
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Cape, strCustomTroopSystemVM050.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    break;
                case EquipmentIndex.Horse:
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.Horse, strCustomTroopSystemVM051.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    break;
                case EquipmentIndex.HorseHarness:
                    list123.Add(new InquiryElement(ItemObject.ItemTypeEnum.HorseHarness, strCustomTroopSystemVM052.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                    break;
            }

            // The selection limit is 1, so one type is passed on.
            MBInformationManager.ShowMultiSelectionInquiry(new MultiSelectionInquiryData(strCustomTroopSystemVM053.ToString(), "", list123, true, 1, strCustomTroopSystemVM036.ToString(), null, (List<InquiryElement> args) =>
            {
                // Only a null selection is skipped here. An empty one still reaches the deferred
                // call.
                var flag = args != null;
                if (flag)
                {
                    SubModule.ExecuteActionOnNextTick(new System.Action(() =>
                    {
                        // Converts the first selected identifier back to a nullable ItemTypeEnum.
                        this.UpgradeGear2(equipmentType, character, args.Select(element => element.Identifier as ItemObject.ItemTypeEnum?).First());
                    }));
                }
            }, null, ""), false);
        }

        /// <summary>
        /// Third step: collects every registered item that fits the chosen type and its price cap,
        /// lets the player pick one (or Nothing), and then either clears the slot straight away or
        /// shows a priced confirmation. Its callbacks read updateSlots and list, which UpgradeGear
        /// set.
        /// </summary>
        public void UpgradeGear2(EquipmentIndex equipmentType, CharacterObject characterObject1, ItemObject.ItemTypeEnum? itemTypeEnum)
        {
            var list1 = new List<InquiryElement>();
            var character = characterObject1;

            var strCustomTroopSystemVM034 = new TextObject("{=strCustomTroopSystemVM034}Nothing");

            var strCustomTroopSystemVM054 = new TextObject("{=strCustomTroopSystemVM054}Two Handed Sword");
            var strCustomTroopSystemVM055 = new TextObject("{=strCustomTroopSystemVM055}Two Handed Axe");

            // This null-identifier entry is always added first. Choosing it clears the slot in
            // every selected set without any charge.
            list1.Add(new InquiryElement(null, strCustomTroopSystemVM034.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));

            // Scans every ItemObject known to MBObjectManager. Several branches below can add the
            // same item only once, because each path ends in a single Add.
            foreach (var itm in MBObjectManager.Instance.GetObjectTypeList<ItemObject>())
            {
                bool booleanCondition;
                // The weapon-class check compares the game's display name for the class with these
                // two texts. It only matches when both render the same in the current language.
                if (itm.PrimaryWeapon != null && GameTexts.FindText("str_inventory_weapon", ((int)itm.PrimaryWeapon.WeaponClass).ToString()).ToString() == strCustomTroopSystemVM054.ToString())
                {
                    // For this class the type comes from the weapon class rather than itm.Type.
                    // The item must not be NotMerchandise, and the CanCustomTroopUse alternative
                    // does not apply.
                    booleanCondition = itm.PrimaryWeapon != null && WeaponComponentData.GetItemTypeFromWeaponClass(itm.PrimaryWeapon.WeaponClass) == itemTypeEnum && !itm.NotMerchandise;
                }
                else if (itm.PrimaryWeapon != null && GameTexts.FindText("str_inventory_weapon", ((int)itm.PrimaryWeapon.WeaponClass).ToString()).ToString() == strCustomTroopSystemVM055.ToString())
                {
                    // For this class the item is added right here and booleanCondition stays
                    // false, so the switch below never sees it. The check is the chosen type being
                    // TwoHandedWeapon and the TwoHandedWeapon price cap; NotMerchandise is not
                    // checked.
                    booleanCondition = false;
                    if (itemTypeEnum == ItemObject.ItemTypeEnum.TwoHandedWeapon && !(itm.Value > this.EquipmentPriceBase * this.EquipmentPriceMultiple.equipmentPriceMultipleStruct.TwoHandedWeapon))
                    {
                        list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                    }
                }
                else
                {
                    // All other items need an exact type match, and they must either pass
                    // QueryCanCustomTroopUse.CanCustomTroopUse or be sellable merchandise.
                    booleanCondition = itm.Type == itemTypeEnum && (QueryCanCustomTroopUse.CanCustomTroopUse(itm) || !itm.NotMerchandise);
                }

                // Each case below applies the cap EquipmentPriceBase × that type's multiplier and
                // keeps items whose Value does not exceed it. For example, a base of 1000 and a
                // factor of 2 give a cap of 2000: an item worth 2000 is offered and one worth 2001
                // is not.
                if (booleanCondition)
                {
                    switch (itm.ItemType)
                    {
                        case ItemObject.ItemTypeEnum.Horse:
                            // Mounts are also matched against whatever the first battle set holds
                            // at index 11 (HorseHarness in EquipmentIndex order). If that is
                            // empty, any mount is offered; if its StringId contains "camel", only
                            // camel mounts are offered; otherwise only non-camel mounts.
                            if (!(itm.Value > this.EquipmentPriceBase * this.EquipmentPriceMultiple.equipmentPriceMultipleStruct.Horse))
                            {
                                // Only FirstBattleEquipment is consulted here, not the sets the
                                // player selected.
                                if (character.FirstBattleEquipment[11].Item == null)
                                {
                                    list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                                }
                                else if (character.FirstBattleEquipment[11].Item.StringId.Contains("camel"))
                                {
                                    // The camel test is a substring match on StringId, so any id
                                    // containing "camel" counts.
                                    if (itm.StringId.ToString().Contains("camel"))
                                    {
                                        list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                                    }
                                }
                                else if (!character.FirstBattleEquipment[11].Item.StringId.Contains("camel"))
                                {
                                    if (!itm.StringId.ToString().Contains("camel"))
                                    {
                                        list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                                    }
                                }
                                else
                                {
                                    list1.Add(new InquiryElement(null, strCustomTroopSystemVM034.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                                }
                            }
                            break;
                        case ItemObject.ItemTypeEnum.OneHandedWeapon:
                            // The remaining equipment cases differ only in which multiplier field
                            // sets the cap.
                            if (!(itm.Value > this.EquipmentPriceBase * this.EquipmentPriceMultiple.equipmentPriceMultipleStruct.OneHandedWeapon))
                            {
                                list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                            }
                            break;
                        case ItemObject.ItemTypeEnum.TwoHandedWeapon:
                            if (!(itm.Value > this.EquipmentPriceBase * this.EquipmentPriceMultiple.equipmentPriceMultipleStruct.TwoHandedWeapon))
                            {
                                list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                            }
                            break;
                        case ItemObject.ItemTypeEnum.Polearm:
                            if (!(itm.Value > this.EquipmentPriceBase * this.EquipmentPriceMultiple.equipmentPriceMultipleStruct.Polearm))
                            {
                                list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                            }
                            break;
                        case ItemObject.ItemTypeEnum.Arrows:
                            if (!(itm.Value > this.EquipmentPriceBase * this.EquipmentPriceMultiple.equipmentPriceMultipleStruct.Arrows))
                            {
                                list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                            }
                            break;
                        case ItemObject.ItemTypeEnum.Bolts:
                            if (!(itm.Value > this.EquipmentPriceBase * this.EquipmentPriceMultiple.equipmentPriceMultipleStruct.Bolts))
                            {
                                list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                            }
                            break;
                        case ItemObject.ItemTypeEnum.Shield:
                            if (!(itm.Value > this.EquipmentPriceBase * this.EquipmentPriceMultiple.equipmentPriceMultipleStruct.Shield))
                            {
                                list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                            }
                            break;
                        case ItemObject.ItemTypeEnum.Bow:
                            if (!(itm.Value > this.EquipmentPriceBase * this.EquipmentPriceMultiple.equipmentPriceMultipleStruct.Bow))
                            {
                                list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                            }
                            break;
                        case ItemObject.ItemTypeEnum.Crossbow:
                            if (!(itm.Value > this.EquipmentPriceBase * this.EquipmentPriceMultiple.equipmentPriceMultipleStruct.Crossbow))
                            {
                                list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                            }
                            break;
                        case ItemObject.ItemTypeEnum.Thrown:
                            if (!(itm.Value > this.EquipmentPriceBase * this.EquipmentPriceMultiple.equipmentPriceMultipleStruct.Thrown))
                            {
                                list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                            }
                            break;
                        // Goods, and the later Pistol, Musket, Bullets, Animal, Book and
                        // ChestArmor cases, add nothing even when the type matched.
                        case ItemObject.ItemTypeEnum.Goods:
                            break;
                        case ItemObject.ItemTypeEnum.HeadArmor:
                            if (!(itm.Value > this.EquipmentPriceBase * this.EquipmentPriceMultiple.equipmentPriceMultipleStruct.HeadArmor))
                            {
                                list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                            }
                            break;
                        case ItemObject.ItemTypeEnum.BodyArmor:
                            if (!(itm.Value > this.EquipmentPriceBase * this.EquipmentPriceMultiple.equipmentPriceMultipleStruct.BodyArmor))
                            {
                                list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                            }
                            break;
                        case ItemObject.ItemTypeEnum.LegArmor:
                            if (!(itm.Value > this.EquipmentPriceBase * this.EquipmentPriceMultiple.equipmentPriceMultipleStruct.LegArmor))
                            {
                                list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                            }
                            break;
                        case ItemObject.ItemTypeEnum.HandArmor:
                            if (!(itm.Value > this.EquipmentPriceBase * this.EquipmentPriceMultiple.equipmentPriceMultipleStruct.HandArmor))
                            {
                                list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                            }
                            break;
                        case ItemObject.ItemTypeEnum.Pistol:
                            break;
                        case ItemObject.ItemTypeEnum.Musket:
                            break;
                        case ItemObject.ItemTypeEnum.Bullets:
                            break;
                        case ItemObject.ItemTypeEnum.Animal:
                            break;
                        case ItemObject.ItemTypeEnum.Book:
                            break;
                        case ItemObject.ItemTypeEnum.ChestArmor:
                            break;
                        case ItemObject.ItemTypeEnum.Cape:
                            if (!(itm.Value > this.EquipmentPriceBase * this.EquipmentPriceMultiple.equipmentPriceMultipleStruct.Cape))
                            {
                                list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                            }
                            break;
                        case ItemObject.ItemTypeEnum.HorseHarness:
                            // Harness mirrors the mount rule, using index 10 (Horse) of the first
                            // battle set. A camel mount restricts the offer to camel harnesses,
                            // and a non-camel mount excludes them.
                            if (!(itm.Value > this.EquipmentPriceBase * this.EquipmentPriceMultiple.equipmentPriceMultipleStruct.HorseHarness))
                            {
                                if (character.FirstBattleEquipment[10].Item == null)
                                {
                                    list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                                }
                                else if (character.FirstBattleEquipment[10].Item.StringId.Contains("camel"))
                                {
                                    if (itm.StringId.ToString().Contains("camel"))
                                    {
                                        list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                                    }
                                }
                                else if (!character.FirstBattleEquipment[10].Item.StringId.Contains("camel"))
                                {
                                    if (!itm.StringId.ToString().Contains("camel"))
                                    {
                                        list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                                    }
                                }
                                else
                                {
                                    list1.Add(new InquiryElement(null, strCustomTroopSystemVM034.ToString(), new ImageIdentifier(ImageIdentifierType.Null)));
                                }
                            }
                            break;
                        // Types without a case are added with no price cap.
                        default:
                            list1.Add(new InquiryElement(itm, itm.Name.ToString(), new ImageIdentifier(itm, ""), true, GetHint(itm)));
                            break;
                    }
                }
            }

            List<InquiryElement> list2 = new List<InquiryElement>();
            // list2 holds only the Nothing entries. Sorting is skipped when those are all there
            // is.
            list2 = list1.Where(s => s.Identifier == null).ToList();
            if (!(list2.Count() == list1.Count()))
            {
                // Compare keeps Nothing first, then non-crafted items before player-crafted ones,
                // each group ordered by ascending Value and then by name.
                list1.Sort(new Comparison<InquiryElement>(this.Compare));
            }
            // num1 (per-troop price change) and num2 (old item label) are captured by the
            // confirmation callbacks below and set before they run.
            int num1 = 0;
            string num2 = "";
            var strCustomTroopSystemVM056 = new TextObject("{=strCustomTroopSystemVM056}Choose New ");
            var strCustomTroopSystemVM057 = new TextObject("{=strCustomTroopSystemVM057}Next Step");
            var strCustomTroopSystemVM058 = new TextObject("{=strCustomTroopSystemVM058}No equipment,");
            var strCustomTroopSystemVM059 = new TextObject("{=strCustomTroopSystemVM059}Confirm whether to replace with new equipment");
            var strCustomTroopSystemVM060 = new TextObject("{=strCustomTroopSystemVM060}Form:");
            var strCustomTroopSystemVM061 = new TextObject("{=strCustomTroopSystemVM061}To:");
            var strCustomTroopSystemVM062 = new TextObject("{=strCustomTroopSystemVM062}{newline}The team equipment replacement cost is:");
            var strCustomTroopSystemVM063 = new TextObject("{=strCustomTroopSystemVM063}dinar");
            var strCustomTroopSystemVM064 = new TextObject("{=strCustomTroopSystemVM064}Done");
            var strCustomTroopSystemVM065 = new TextObject("{=strCustomTroopSystemVM065}Cancel");
            var strCustomTroopSystemVM066 = new TextObject("{=strCustomTroopSystemVM066}Successfully replaced,");
            var strCustomTroopSystemVM067 = new TextObject("{=strCustomTroopSystemVM067}Remaining money:");
            var strCustomTroopSystemVM068 = new TextObject("{=strCustomTroopSystemVM068}You don't have enough money to replace new equipment,");
            var strCustomTroopSystemVM069 = new TextObject("{=strCustomTroopSystemVM069}Stop Replace Equipment");
            var strCustomTroopSystemVM070 = new TextObject("{=strCustomTroopSystemVM070}Successfully Replaced");

            // The selection limit is 1, so exactly one replacement (or Nothing) comes back.
            MBInformationManager.ShowMultiSelectionInquiry(
                new MultiSelectionInquiryData(strCustomTroopSystemVM056.ToString(),
                "", list1, true, 1, strCustomTroopSystemVM057.ToString(), null,
                delegate (List<InquiryElement> args)
            {
                // As in the first dialog, a non-null but empty selection ends the flow.
                var flag = args != null && !args.Any<InquiryElement>();
                if (!flag)
                {
                    InformationManager.HideInquiry();
                    // The "as" cast turns the Nothing entry into a null item2.
                    ItemObject item2 = args.Select(element => element.Identifier as ItemObject).First();
                    if (item2 != null)
                    {
                        // For each chosen set the change is (old value − new value) / 100, with
                        // integer division that truncates toward zero. For example, replacing an
                        // item worth 300 with one worth 1050 gives −750/100 = −7; with two such
                        // sets num1 is −14. Negative means the player pays, positive means a
                        // refund.
                        num1 = 0;
                        foreach (int updateSlot in updateSlots)
                        {
                            var oldItem = list[updateSlot][equipmentType].Item;
                            num1 += ((oldItem != null ? oldItem.Value : 0) - item2.Value) / 100;
                        }
                        // The "From" label uses the item in the first selected set only, even when
                        // the other sets held different items.
                        if (list[updateSlots[0]][equipmentType].Item != null)
                        {
                            num2 = list[updateSlots[0]][equipmentType].Item.Name.ToString();
                        }
                        else
                        {
                            num2 = strCustomTroopSystemVM058.ToString();
                        }
                        // The confirmation is queued for later, so num1 and num2 are already set
                        // when it is built.
                        SubModule.ExecuteActionOnNextTick(new System.Action(delegate ()
                        {
                            // The shown amount is the party's count of this troop times num1, with
                            // its sign. For example, 20 troops × −14 shows −280. With no such
                            // troops in the main party the amount is 0.
                            TaleWorlds.Library.InformationManager.ShowInquiry(new TaleWorlds.Library.InquiryData(strCustomTroopSystemVM059.ToString(), strCustomTroopSystemVM060.ToString() + num2 + strCustomTroopSystemVM061.ToString() + item2.Name?.ToString() + strCustomTroopSystemVM062.ToString() + (TaleWorlds.CampaignSystem.Party.MobileParty.MainParty.MemberRoster.GetTroopCount(character) * num1).ToString() + strCustomTroopSystemVM063.ToString(), true, true, strCustomTroopSystemVM064.ToString(), strCustomTroopSystemVM065.ToString(),
                            delegate ()
                            {
                                // Adding the signed amount must not drive gold below zero. For
                                // example, with −280 due, 300 gold passes (leaving 20) and 250
                                // gold is refused.
                                if (TaleWorlds.CampaignSystem.Hero.MainHero.Gold + TaleWorlds.CampaignSystem.Party.MobileParty.MainParty.MemberRoster.GetTroopCount(character) * num1 >= 0)
                                {
                                    // The equipment is written before gold changes. The same
                                    // product is added next, so a negative amount deducts and a
                                    // positive one refunds.
                                    UpgradeGearFinalize(equipmentType, item2, character);
                                    TaleWorlds.CampaignSystem.Hero.MainHero.Gold += TaleWorlds.CampaignSystem.Party.MobileParty.MainParty.MemberRoster.GetTroopCount(character) * num1;
                                    TaleWorlds.Core.MBInformationManager.AddQuickInformation(new TaleWorlds.Localization.TextObject(strCustomTroopSystemVM066.ToString() + strCustomTroopSystemVM067.ToString() + TaleWorlds.CampaignSystem.Hero.MainHero.Gold.ToString(), null), 0, null, "");
                                }
                                else
                                {
                                    // On refusal nothing is changed and the current gold is
                                    // reported.
                                    TaleWorlds.Core.MBInformationManager.AddQuickInformation(new TaleWorlds.Localization.TextObject(strCustomTroopSystemVM068.ToString() + strCustomTroopSystemVM067.ToString() + TaleWorlds.CampaignSystem.Hero.MainHero.Gold.ToString(), null), 0, null, "");
                                }
                            },
                            delegate ()
                            {
                                // Cancel only shows a notice; equipment and gold stay as they
                                // were.
                                TaleWorlds.Core.MBInformationManager.AddQuickInformation(new TaleWorlds.Localization.TextObject(strCustomTroopSystemVM069.ToString(), null), 0, null, "");
                            }, "", 0f, null), false);
                        }));
                    }
                    else
                    {
                        // Choosing Nothing skips the price dialog and clears the slot at once with
                        // a null item, at no cost.
                        UpgradeGearFinalize(equipmentType, item2, character);
                        TaleWorlds.Core.MBInformationManager.AddQuickInformation(new TaleWorlds.Localization.TextObject(strCustomTroopSystemVM070.ToString(), null), 0, null, "");
                    }

                }
            }, null, ""), false);
        }

        /// <summary>
        /// Replaces one slot of one set and writes the whole equipment list back. set indexes the
        /// battle list when isCivilian is false and the civilian list otherwise. A null item stores
        /// an empty EquipmentElement, which clears the slot.
        /// </summary>
        private void ChangeUnitEquipment(int slot, CharacterObject character, ItemObject item, int set, bool isCivilian = false)
        {
            // AllEquipments is re-read on every call, so when UpgradeGearFinalize loops over
            // several sets, each call starts from the roster the previous call wrote.
            var list1 = character.AllEquipments.Where<Equipment>((Func<Equipment, bool>)(x => x.IsCivilian)).ToList<Equipment>();
            var list2 = character.AllEquipments.Where<Equipment>((Func<Equipment, bool>)(x => !x.IsCivilian)).ToList<Equipment>();
            EquipmentElement equipmentElement = item != null ? new EquipmentElement(item, (ItemModifier)null, (ItemObject)null, false)
                : new EquipmentElement();
            if (isCivilian)
            {
                list1[set][slot] = equipmentElement;
            }
            else
            {
                list2[set][slot] = equipmentElement;
            }
            // The rewritten roster lists all battle sets first and civilian sets after them,
            // whatever order AllEquipments had before.
            list2.AddRange((IEnumerable<Equipment>)list1);
            // The combined list becomes the character's new roster.
            this.UpdateSelectedUnitEquipment(character, list2);
        }

        /// <summary>
        /// Installs equipments as the character's roster. It builds a fresh MBEquipmentRoster, sets
        /// its private _equipments field to the list, sets the character's private _equipmentRoster
        /// field to that roster, then lets the character reinitialise from it.
        /// </summary>
        private void UpdateSelectedUnitEquipment(CharacterObject character, List<Equipment> equipments)
        {
            // The field lookups use BasicCharacterObject and MBEquipmentRoster as T, because
            // reflection on typeof(T) does not return private fields declared on a base class.
            MBEquipmentRoster instance = new MBEquipmentRoster();
            ((FieldInfo)this.GetInstanceField<MBEquipmentRoster>(instance, "_equipments")).SetValue(instance, equipments);
            ((FieldInfo)this.GetInstanceField<BasicCharacterObject>((BasicCharacterObject)character, "_equipmentRoster"))
                .SetValue(character, instance);
            ((BasicCharacterObject)character).InitializeEquipmentsOnLoad((BasicCharacterObject)character);
        }

        /// <summary>
        /// Despite its name, this returns the FieldInfo for fieldName on typeof(T), not the field's
        /// value. Callers cast it and call SetValue. If no such field exists, the result is null
        /// and that SetValue throws.
        /// </summary>
        internal object GetInstanceField<T>(T instance, string fieldName)
        {
            // Instance and static, public and non-public, so private fields are found as well.
            BindingFlags bindings = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            return typeof(T).GetField(fieldName, bindings);
        }

        /// <summary>
        /// Writes item into the given slot of every set listed in updateSlots, then refreshes the
        /// troop's formation and the view.
        /// </summary>
        private void UpgradeGearFinalize(
  EquipmentIndex equipmentIndex,
  ItemObject item,
  CharacterObject characterObject1)
        {
            // updateSlots must already hold positions from UpgradeGear. An empty list changes no
            // set, but update still runs.
            foreach (int updateSlot in this.updateSlots)
                this.ChangeUnitEquipment((int)equipmentIndex, characterObject1, item, updateSlot, false);
            // Reclassification runs after the writes, so it sees the new mount and weapons.
            update(characterObject1);
        }

        /// <summary>
        /// Reclassifies the troop. When refresh is true it also calls Updata on
        /// createMyWarbandBaseVM, which UpgradeGear must have set.
        /// </summary>
        public void update(CharacterObject characterObject1, bool refresh = true)
        {
            SetDefaultGroup(characterObject1);
            if (refresh) this.createMyWarbandBaseVM.Updata();
        }

        /// <summary>
        /// Returns true if any of Equipment slots 0–3 holds a Bow or Crossbow. Thrown weapons do
        /// not count.
        /// </summary>
        private bool isRanged(CharacterObject character)
        {
            for (var i = 0; i < 4; i++)
            {
                var item = character.Equipment[i].Item;
                //判断是否有远程武器
                if (item != null && (item.ItemType == ItemObject.ItemTypeEnum.Bow || item.ItemType == ItemObject.ItemTypeEnum.Crossbow))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Chooses one of four classes, in priority order: ranged with a mount, mount only, ranged
        /// only, neither. It sets DefaultFormationClass, DefaultFormationGroup and the private
        /// _isMounted and _isRanged to match.
        /// </summary>
        public void SetDefaultGroup(CharacterObject characterObject1)
        {
            var character = characterObject1;

            //判断是否是骑兵
            var isRanged1 = isRanged(character) && character.Equipment[10].Item != null;
            // A mount is any item in Equipment[10]. For example, a bow plus a horse gives
            // HorseArcher with group 3, and a horse alone gives Cavalry with group 2.
            if (isRanged1)
            {
                //骑射
                character.GetType().GetProperty("DefaultFormationClass").SetValue(character, FormationClass.HorseArcher);
                // The group numbers 3, 2, 1 and 0 go with HorseArcher, Cavalry, Ranged and
                // Infantry respectively in these branches.
                character.DefaultFormationGroup = 3;
                // The mounted and ranged flags are written through the project's helper so they
                // agree with the class just set.
                ZenneLin.Utils.Invoke.SetFieldNotPublicPro(character, "_isMounted", true);
                ZenneLin.Utils.Invoke.SetFieldNotPublicPro(character, "_isRanged", true);
            }
            else if (character.Equipment[10].Item != null)
            {
                //骑兵
                character.GetType().GetProperty("DefaultFormationClass").SetValue(character, FormationClass.Cavalry);
                character.DefaultFormationGroup = 2;
                ZenneLin.Utils.Invoke.SetFieldNotPublicPro(character, "_isMounted", true);
                ZenneLin.Utils.Invoke.SetFieldNotPublicPro(character, "_isRanged", false);
            }
            else if (isRanged(character))
            {
                //弓箭
                character.GetType().GetProperty("DefaultFormationClass").SetValue(character, FormationClass.Ranged);
                character.DefaultFormationGroup = 1;
                ZenneLin.Utils.Invoke.SetFieldNotPublicPro(character, "_isMounted", false);
                ZenneLin.Utils.Invoke.SetFieldNotPublicPro(character, "_isRanged", true);
            }
            else
            {
                //步兵
                character.GetType().GetProperty("DefaultFormationClass").SetValue(character, FormationClass.Infantry);
                character.DefaultFormationGroup = 0;
                ZenneLin.Utils.Invoke.SetFieldNotPublicPro(character, "_isMounted", false);
                ZenneLin.Utils.Invoke.SetFieldNotPublicPro(character, "_isRanged", false);
            }
        }

        /// <summary>
        /// Sort comparison for the replacement list. Entries with a null identifier sort first,
        /// player-crafted items after non-crafted ones, and within the same crafted status items go
        /// by ascending Value, then by name.
        /// </summary>
        private int Compare(InquiryElement x, InquiryElement y)
        {
            var retValue = 0;
            // A null x returns −1 before y is examined, so the Nothing entry moves to the front.
            if (x == null || x.Identifier == null)
            {
                retValue = -1;
            }
            else if (y == null || y.Identifier == null)
            {
                retValue = 1;
            }
            else
            {
                // condition is true when both items share the same IsCraftedByPlayer value.
                var condition = ((ItemObject)x.Identifier).IsCraftedByPlayer &&
                ((ItemObject)y.Identifier).IsCraftedByPlayer ||
                !((ItemObject)x.Identifier).IsCraftedByPlayer &&
                !((ItemObject)y.Identifier).IsCraftedByPlayer;
                if (condition)
                {
                    if (((ItemObject)x.Identifier).Value > ((ItemObject)y.Identifier).Value)
                    {
                        retValue = 1;
                    }
                    else if (((ItemObject)x.Identifier).Value < ((ItemObject)y.Identifier).Value)
                    {
                        retValue = -1;
                    }
                    else if (((ItemObject)x.Identifier).Value == ((ItemObject)y.Identifier).Value)
                    {
                        // With equal Value, the displayed names decide the order, using
                        // string.Compare's culture-sensitive ordering.
                        retValue = string.Compare(((ItemObject)x.Identifier).Name.ToString(), ((ItemObject)y.Identifier).Name.ToString());
                    }
                }
                else
                {
                    // With different crafted status, the crafted item is the larger one, so it
                    // sorts later.
                    if (((ItemObject)x.Identifier).IsCraftedByPlayer)
                    {
                        retValue = 1;
                    }
                    else if (((ItemObject)y.Identifier).IsCraftedByPlayer)
                    {
                        retValue = -1;
                    }
                    else
                    {
                        retValue = 0;
                    }
                }
            }
            return retValue;
        }

        /// <summary>
        /// Maps a slot to the item types it accepts. The weapon slots also list Bullets, Musket and
        /// Pistol, which EquipmentClassification does not offer. Any slot not named returns an
        /// empty list.
        /// </summary>
        private List<ItemObject.ItemTypeEnum> getRequiredItemType(EquipmentIndex equipmentIndex)
        {
            var itemTypeList = new List<ItemObject.ItemTypeEnum>();
            switch (equipmentIndex)
            {
                // The four weapon slots fall through to one shared list of twelve types.
                case EquipmentIndex.WeaponItemBeginSlot:
                case EquipmentIndex.Weapon1:
                case EquipmentIndex.Weapon2:
                case EquipmentIndex.Weapon3:
                    itemTypeList.Add(ItemObject.ItemTypeEnum.Arrows);
                    itemTypeList.Add(ItemObject.ItemTypeEnum.Bolts);
                    itemTypeList.Add(ItemObject.ItemTypeEnum.Bow);
                    itemTypeList.Add(ItemObject.ItemTypeEnum.Bullets);
                    itemTypeList.Add(ItemObject.ItemTypeEnum.Crossbow);
                    itemTypeList.Add(ItemObject.ItemTypeEnum.Musket);
                    itemTypeList.Add(ItemObject.ItemTypeEnum.OneHandedWeapon);
                    itemTypeList.Add(ItemObject.ItemTypeEnum.Pistol);
                    itemTypeList.Add(ItemObject.ItemTypeEnum.Polearm);
                    itemTypeList.Add(ItemObject.ItemTypeEnum.Shield);
                    itemTypeList.Add(ItemObject.ItemTypeEnum.Thrown);
                    itemTypeList.Add(ItemObject.ItemTypeEnum.TwoHandedWeapon);
                    break;
                case EquipmentIndex.Body:
                    itemTypeList.Add(ItemObject.ItemTypeEnum.BodyArmor);
                    break;
                case EquipmentIndex.Cape:
                    itemTypeList.Add(ItemObject.ItemTypeEnum.Cape);
                    break;
                case EquipmentIndex.Horse:
                    itemTypeList.Add(ItemObject.ItemTypeEnum.Horse);
                    break;
                case EquipmentIndex.HorseHarness:
                    itemTypeList.Add(ItemObject.ItemTypeEnum.HorseHarness);
                    break;
                case EquipmentIndex.Gloves:
                    itemTypeList.Add(ItemObject.ItemTypeEnum.HandArmor);
                    break;
                case EquipmentIndex.Head:
                    itemTypeList.Add(ItemObject.ItemTypeEnum.HeadArmor);
                    break;
                case EquipmentIndex.Leg:
                    itemTypeList.Add(ItemObject.ItemTypeEnum.LegArmor);
                    break;
            }
            return itemTypeList;
        }

        /// <summary>
        /// Builds the tooltip text for an offered item: its name and weight, then one block of
        /// stats chosen by component. Armor is checked first, then weapons, then mounts, so an item
        /// matching an earlier test never shows a later block.
        /// </summary>
        private string GetHint(ItemObject item)
        {
            var message = "";
            message += item.Name.ToString() + "\n";
            // Every stat line ends with a newline, so the hint reads as one stat per row.
            message += new TextObject("{=4Dd2xgPm}Weight:").ToString() + item.Weight.ToString() + "\n";
            if (item.HasArmorComponent)
            {
                // The tier line is added only while a campaign is running.
                if (Campaign.Current != null)
                {
                    // Tier is shown one-based: an item whose Tier casts to 2 shows 3.
                    message += new TextObject("{=US7UmBbt}Armor Tier : ").ToString() + ((int)item.Tier + 1).ToString() + "\n";
                }
                // Zero armor values are left out, so a helmet shows only its nonzero parts.
                if (item.ArmorComponent.HeadArmor != 0)
                {
                    message += new TextObject("{=O3dhjtOS}Head Armor : ").ToString() + item.ArmorComponent.HeadArmor.ToString() + "\n";
                }
                if (item.ArmorComponent.BodyArmor != 0)
                {
                    // For harnesses the body value is labelled as horse armor.
                    if (item.Type == ItemObject.ItemTypeEnum.HorseHarness)
                    {
                        message += new TextObject("{=kftE5nvv}Horse Armor : ").ToString() + item.ArmorComponent.BodyArmor.ToString() + "\n";
                    }
                    else
                    {
                        message += new TextObject("{=HkfY3Ds5}Body Armor : ").ToString() + item.ArmorComponent.BodyArmor.ToString() + "\n";
                    }
                }
                if (item.ArmorComponent.ArmArmor != 0)
                {
                    message += new TextObject("{=kx7q8ybD}Arm Armor : ").ToString() + item.ArmorComponent.ArmArmor.ToString() + "\n";
                }
                if (item.ArmorComponent.LegArmor != 0)
                {
                    message += new TextObject("{=eIws123Z}Leg Armor: ").ToString() + item.ArmorComponent.LegArmor.ToString() + "\n";
                }
            }
            else if (item.WeaponComponent != null && item.Weapons.Count > 0)
            {
                // The weapon block requires a WeaponComponent and at least one weapon entry, and
                // it reads only the first one.
                var item_cwe = item.Weapons[0];
                // The type name comes from the same str_inventory_weapon text table, keyed by the
                // weapon-class number, that UpgradeGear2 uses for its class match.
                message += new TextObject("{=zMMqgxb1}Type : ").ToString() + GameTexts.FindText("str_inventory_weapon", ((int)item.PrimaryWeapon.WeaponClass).ToString())?.ToString() + "\n";
                message += new TextObject("{=hn9TPqhK}Weapon Tier : ").ToString() + ((int)item.Tier + 1).ToString() + "\n";
                // The stats shown depend on the item type derived from the primary weapon class,
                // not on item.Type.
                switch (WeaponComponentData.GetItemTypeFromWeaponClass(item.PrimaryWeapon.WeaponClass))
                {
                    case ItemObject.ItemTypeEnum.OneHandedWeapon:
                    case ItemObject.ItemTypeEnum.TwoHandedWeapon:
                    case ItemObject.ItemTypeEnum.Polearm:
                        // Swing and thrust lines appear only when that damage type is valid. A
                        // thrust-only polearm, for example, shows only thrust speed and damage.
                        if (item_cwe.SwingDamageType!=DamageTypes.Invalid)
                        {
                            message += new TextObject("{=sVZaIPoQ}Swing Speed : ").ToString() + item.WeaponComponent.Weapons[0].SwingSpeed.ToString() + "\n";
                            message += new TextObject("{=QeToaiLt}Swing Damage : ").ToString() + item.WeaponComponent.Weapons[0].SwingDamage.ToString() + "\n";
                        }
                        if (item_cwe.ThrustDamageType != DamageTypes.Invalid)
                        {
                            message += new TextObject("{=4uMWNDoi}Thrust Speed : ").ToString() + item.WeaponComponent.Weapons[0].ThrustSpeed.ToString() + "\n";
                            message += new TextObject("{=dO95yR9b}Thrust Damage : ").ToString() + item.WeaponComponent.Weapons[0].ThrustDamage.ToString() + "\n";
                        }
                        break;
                    // Thrown weapons list length, missile damage, missile speed, accuracy and the
                    // stack count without a modifier.
                    case ItemObject.ItemTypeEnum.Thrown:
                        message += new TextObject("{=ZcybPatO}Weapon Length : ").ToString() + item.WeaponComponent.Weapons[0].WeaponLength.ToString() + "\n";
                        message += new TextObject("{=s31DnnAf}Damage : ").ToString() + item.WeaponComponent.Weapons[0].MissileDamage.ToString() + "\n";
                        message += new TextObject("{=bAqDnkaT}Missile Speed : ").ToString() + item.WeaponComponent.Weapons[0].MissileSpeed.ToString() + "\n";
                        message += new TextObject("{=TAnabTdy}Accuracy : ").ToString() + item.WeaponComponent.Weapons[0].Accuracy.ToString() + "\n";
                        message += new TextObject("{=twtbH1zv}Stack Amount : ").ToString() + item.WeaponComponent.Weapons[0].GetModifiedStackCount(null).ToString() + "\n";
                        break;
                    // For shields, the Speed line shows SwingSpeed, and hit points are read
                    // without a modifier.
                    case ItemObject.ItemTypeEnum.Shield:
                        message += new TextObject("{=6GSXsdeX}Speed : ").ToString() + item.WeaponComponent.Weapons[0].SwingSpeed.ToString() + "\n";
                        message += new TextObject("{=oBbiVeKE}Hit Points: ").ToString() + item.WeaponComponent.Weapons[0].GetModifiedMaximumHitPoints(null).ToString() + "\n";
                        break;
                    // Bows and crossbows show SwingSpeed as their speed and ThrustDamage as their
                    // damage.
                    case ItemObject.ItemTypeEnum.Bow:
                    case ItemObject.ItemTypeEnum.Crossbow:
                        message += new TextObject("{=6GSXsdeX}Speed : ").ToString() + item.WeaponComponent.Weapons[0].SwingSpeed.ToString() + "\n";
                        message += new TextObject("{=s31DnnAf}Damage : ").ToString() + item.WeaponComponent.Weapons[0].ThrustDamage.ToString() + "\n";
                        message += new TextObject("{=TAnabTdy}Accuracy : ").ToString() + item.WeaponComponent.Weapons[0].Accuracy.ToString() + "\n";
                        message += new TextObject("{=bAqDnkaT}Missile Speed : ").ToString() + item.WeaponComponent.Weapons[0].MissileSpeed.ToString() + "\n";
                        break;
                    default:
                        break;
                }
                // The ammo lines are added after the switch, so an ammo item whose class also
                // matched a case above gets both sets of lines.
                if (item_cwe.IsAmmo)
                {
                    message += new TextObject("{=TAnabTdy}Accuracy : ").ToString() + item.WeaponComponent.Weapons[0].Accuracy.ToString() + "\n";
                    message += new TextObject("{=s31DnnAf}Damage : ").ToString() + item.WeaponComponent.Weapons[0].ThrustDamage.ToString() + "\n";
                    message += new TextObject("{=twtbH1zv}Stack Amount : ").ToString() + item.WeaponComponent.Weapons[0].GetModifiedStackCount(null).ToString() + "\n";
                }
            }
            else if (item.HasHorseComponent)
            {
                // Only mounts get stats; other horse-component items add nothing after the weight.
                if (item.HorseComponent.IsMount)
                {
                    message += new TextObject("{=8BlMRMiR}Horse Tier : ").ToString() + ((int)item.Tier + 1).ToString() + "\n";
                    message += new TextObject("{=Mfbc4rQR}Charge Damage : ").ToString() + item.HorseComponent.ChargeDamage.ToString() + "\n";
                    message += new TextObject("{=6GSXsdeX}Speed : ").ToString() + item.HorseComponent.Speed.ToString() + "\n";
                    message += new TextObject("{=rg7OuWS2}Maneuver : ").ToString() + item.HorseComponent.Maneuver.ToString() + "\n";
                    message += new TextObject("{=oBbiVeKE}Hit Points: ").ToString() + item.HorseComponent.HitPoints.ToString() + "\n";
                    // The horse type line is the name of the item's ItemCategory.
                    message += new TextObject("{=ZUgoQ1Ws}Horse Type : ").ToString() + ((MBObjectBase)item.ItemCategory).GetName().ToString() + "\n";

                }
            }
            // Returns the text built so far. Any item reaching this point has at least its name
            // and weight line.
            return message;
        }
    }
}
