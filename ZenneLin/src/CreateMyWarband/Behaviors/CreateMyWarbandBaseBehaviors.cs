/*
 * Runs the equipment-change flow for a customised troop and keeps its formation class in step with
 * its gear. UpgradeGear lists the character's battle equipment sets and stores the chosen set
 * indexes in the static updateSlots. On the next tick UpgradeGear2 lists the items allowed in the
 * slot, and the one picked reaches UpgradeGearFinalize, which writes it into each chosen set by
 * swapping in a new equipment roster through reflection. update then reclassifies the troop with
 * SetDefaultGroup and can refresh the static createMyWarbandBaseVM. As a campaign behaviour it
 * also seeds the "CreateMyWarband" entry when character creation ends, and in SyncData it hands
 * each base entry's character to its stored object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZenneLin.Utils;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;
using TaleWorlds.CampaignSystem;
using ZenneLin.CreateMyWarband.Uitls;
using ZenneLin.CreateMyWarband.Datas;
using ZenneLin.CreateMyWarband.ViewModels;

namespace ZenneLin.CreateMyWarband.Behaviors
{
    public class CreateMyWarbandBaseBehaviors : CampaignBehaviorBase
    {
        /// <summary>
        /// Positions in the character's non-civilian equipment list that the player ticked in the
        /// first dialog. UpgradeGear's callback writes it and UpgradeGearFinalize reads it after
        /// the second dialog, so starting another UpgradeGear before that finishes replaces the
        /// selection.
        /// </summary>
        public static List<int> updateSlots;
        /// <summary>
        /// View model that update refreshes when its refresh argument is true; it must be non-null
        /// by then, because update calls Updata on it without a check.
        /// </summary>
        public static CreateMyWarbandBaseVM createMyWarbandBaseVM;
        /// <summary>
        /// Both listeners are non-serialized, so they are attached again each time the behaviour
        /// registers its events rather than being stored with the save.
        /// </summary>
        public override void RegisterEvents()
        {
            CampaignEvents.OnSessionLaunchedEvent.AddNonSerializedListener(this, InitializationCreateMyWarbandBaseDatas);
            CampaignEvents.OnCharacterCreationIsOverEvent.AddNonSerializedListener(this, OnCharacterCreationIsOver);
        }
        /// <summary>
        /// Adds the "CreateMyWarband" key with value 1 to the base list, then reads that entry
        /// straight back so its CharacterObjectValue can be wrapped in a
        /// CreateMyWarbandCharacterObject and stored under the same key. The Add must come first,
        /// because the Select on the next line looks the key up.
        /// </summary>
        public void OnCharacterCreationIsOver()
        {
            CreateMywarbandBaseDataList.Add("CreateMyWarband", 1);
            CreateMyWarbandDatas.ADD(CreateMyWarbandDatas.createMyWarbandCharacterObject1, "CreateMyWarband", new CreateMyWarbandCharacterObject(CreateMywarbandBaseDataList.Select("CreateMyWarband").CharacterObjectValue));
        }
        /// <summary>
        /// The dataStore argument is not read. Each key in the base list is also looked up in
        /// CreateMyWarbandDatas.createMyWarbandCharacterObject1, so both collections have to hold
        /// the same keys.
        /// </summary>
        public override void SyncData(IDataStore dataStore)
        {
            foreach (string s in CreateMywarbandBaseDataList._createMyWarbandBaseDataList.Keys)
            {
                // The field is passed by ref, so getBasicCharacterObject can assign a different
                // character object into the base entry, not just change the one it already holds.
                CreateMyWarbandDatas.createMyWarbandCharacterObject1[s].getBasicCharacterObject(ref CreateMywarbandBaseDataList._createMyWarbandBaseDataList[s].CharacterObjectValue);
            }
        }

        public void InitializationCreateMyWarbandBaseDatas(CampaignGameStarter campaignGameSystemStarter)
        {

        }



        /// <summary>
        /// First step of the equipment change. It lists every non-civilian equipment set of the
        /// character, showing what each set holds in the given slot, and lets the player tick the
        /// sets to change. It only opens the dialog; the equipment is changed later, in
        /// UpgradeGearFinalize.
        /// </summary>
        public static void UpgradeGear(EquipmentIndex equipmentType, CharacterObject characterObject1)
        {

            List<InquiryElement> list = new List<InquiryElement>();
            CharacterObject character = characterObject1;
            // Civilian sets are filtered out here, and ChangeUnitEquipment filters the same way,
            // so index i means the same set in both places.
            List<Equipment> list2 = ((BasicCharacterObject)character).AllEquipments.Where((Equipment x) => !x.IsCivilian).ToList<Equipment>();
            for (int i = 0; i < list2.Count; i++)
            {
                // Entry i carries i as its identifier and is labelled from 1. For example, set 0
                // holding a sword shows "1 : <sword name>" with the item's image. An empty slot
                // shows "空" with a null image.
                list.Add(new InquiryElement(i, (i + 1).ToString() + " : " + ((list2[i][equipmentType].Item == null) ? "空" : list2[i][equipmentType].Item.Name.ToString()), (list2[i][equipmentType].Item == null) ? new ImageIdentifier(ImageIdentifierType.Null) : new ImageIdentifier(list2[i][equipmentType].Item, "")));
            }
            // Multi-select dialog with no cancel action. Passing list2.Count lets the player tick
            // as many entries as there are battle sets.
            MBInformationManager.ShowMultiSelectionInquiry(new MultiSelectionInquiryData("请选择需要改变的装备", "", list, true, list2.Count, "下一步", null, delegate (List<InquiryElement> args)
            {
                // An empty selection returns at once, leaving updateSlots as it was and opening no
                // second dialog.
                if (args != null && !args.Any<InquiryElement>())
                {
                    return;
                }
                InformationManager.HideInquiry();
                updateSlots = new List<int>();
                foreach (InquiryElement inquiryElement in args)
                {
                    // Identifiers were boxed ints set by the loop above, so the cast gives back
                    // the position of each set.
                    updateSlots.Add((int)inquiryElement.Identifier);
                }
                // The second dialog is queued for a later tick, so it is not opened from inside
                // this inquiry's own callback. character and equipmentType are captured for it.
                SubModule.ExecuteActionOnNextTick(delegate
                {
                    UpgradeGear2(equipmentType, character);
                });
            }, null, ""), false);
        }

        /// <summary>
        /// Second step. It builds the list of items the player may put in equipmentType for this
        /// character, sorts it, and passes the single choice on the next tick to
        /// UpgradeGearFinalize. The choice may be null, which empties the slot.
        /// </summary>
        public static void UpgradeGear2(EquipmentIndex equipmentType, CharacterObject characterObject1)
        {
            List<InquiryElement> list = new List<InquiryElement>();
            CharacterObject character = characterObject1;
            // This first entry has a null identifier and means "empty the slot". Compare puts it
            // first, and choosing it makes item2 null.
            list.Add(new InquiryElement(null, "空", new ImageIdentifier(ImageIdentifierType.Null)));
            using (List<ItemObject>.Enumerator enumerator = MBObjectManager.Instance.GetObjectTypeList<ItemObject>().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ItemObject item = enumerator.Current;
                    // An item passes only if its type belongs in the slot, it is not flagged
                    // NotMerchandise, and its tier enum value is at most the character's tier
                    // minus one. For example, a tier 3 character allows items whose (int)Tier is
                    // 0, 1 or 2.
                    if (getRequiredItemType(equipmentType).Contains(item.Type) && (int)item.Tier <= character.Tier - 1 && !item.NotMerchandise)
                    {
                        switch (item.ItemType)
                        {
                            case ItemObject.ItemTypeEnum.Horse:
                                {
                                    // For horse candidates the test reads slot 11 of the first
                                    // battle set. When that slot is empty, every horse that passed
                                    // the filter is offered.
                                    if (character.FirstBattleEquipment[11].Item == null)
                                    {
                                        list.Add(new InquiryElement(item, item.Name.ToString(), new ImageIdentifier(item, ""), true, GetHint(item)));
                                        break;
                                    }

                                    // When slot 11 holds an item whose StringId contains "camel",
                                    // only candidates whose StringId also contains "camel" are
                                    // added. In the opposite case only candidates without it are
                                    // added.
                                    if (character.FirstBattleEquipment[11].Item.StringId.Contains("camel"))
                                    {
                                        if (item.StringId.ToString().Contains("camel"))
                                        {
                                            list.Add(new InquiryElement(item, item.Name.ToString(), new ImageIdentifier(item, ""), true, GetHint(item)));
                                            break;
                                        }
                                    }
                                    else if (!character.FirstBattleEquipment[11].Item.StringId.Contains("camel"))
                                    {
                                        if (!item.StringId.ToString().Contains("camel"))
                                        {
                                            list.Add(new InquiryElement(item, item.Name.ToString(), new ImageIdentifier(item, ""), true, GetHint(item)));
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        list.Add(new InquiryElement(null, "空", new ImageIdentifier(ImageIdentifierType.Null)));
                                    }
                                    break;
                                }
                            case ItemObject.ItemTypeEnum.HorseHarness:
                                {
                                    // Harness candidates follow the same camel-matching rule, but
                                    // they check the item in slot 10 of the first battle set.
                                    if (character.FirstBattleEquipment[10].Item == null)
                                    {
                                        list.Add(new InquiryElement(item, item.Name.ToString(), new ImageIdentifier(item, ""), true, GetHint(item)));
                                        break;
                                    }
                                    if (character.FirstBattleEquipment[10].Item.StringId.Contains("camel"))
                                    {
                                        if (item.StringId.ToString().Contains("camel"))
                                        {
                                            list.Add(new InquiryElement(item, item.Name.ToString(), new ImageIdentifier(item, ""), true, GetHint(item)));
                                            break;
                                        }
                                    }
                                    else if (!character.FirstBattleEquipment[10].Item.StringId.Contains("camel"))
                                    {
                                        if (!item.StringId.ToString().Contains("camel"))
                                        {
                                            list.Add(new InquiryElement(item, item.Name.ToString(), new ImageIdentifier(item, ""), true, GetHint(item)));
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        list.Add(new InquiryElement(null, "空", new ImageIdentifier(ImageIdentifierType.Null)));
                                    }
                                    break;
                                }

                            // All other item types are added with no pairing rule.
                            default:
                                list.Add(new InquiryElement(item, item.Name.ToString(), new ImageIdentifier(item, ""), true, GetHint(item)));
                                break;
                        }
                    }
                }
            }
            List<InquiryElement> list2 = new List<InquiryElement>();
            // Collects the null-identifier entries so the next line can tell whether the list
            // holds only the empty choice.
            list2 = list.Where((InquiryElement s) => s.Identifier == null).ToList<InquiryElement>();
            bool flag = list2.Count<InquiryElement>() == list.Count<InquiryElement>();
            if (!flag)
            {
                // The list is sorted only when there is at least one real item. Compare casts
                // non-null identifiers to ItemObject, so that cast holds only for lists built
                // above.
                list.Sort(new Comparison<InquiryElement>(Compare));
            }
            // Single-choice dialog: one entry at most can be picked.
            MBInformationManager.ShowMultiSelectionInquiry(new MultiSelectionInquiryData("选择新的装备", "", list, true, 1, "下一步", null, delegate (List<InquiryElement> args)
            {
                if (args != null && !args.Any<InquiryElement>())
                {
                    return;
                }
                InformationManager.HideInquiry();
                // Takes the one picked entry as an ItemObject. The "空" entry's null identifier
                // gives null here, which later clears the slot.
                ItemObject item2 = args.Select((InquiryElement element) => element.Identifier as ItemObject).First<ItemObject>();
                SubModule.ExecuteActionOnNextTick(delegate
                {
                    UpgradeGearFinalize(equipmentType, item2, character);
                });
            }, null, ""), false);
        }

        /// <summary>
        /// Maps an equipment slot to the item types allowed in it. Each of the four weapon slots
        /// accepts any weapon, ammunition or shield type. Each armour, horse and harness slot
        /// accepts its one matching type. Any other index gives an empty list, so UpgradeGear2 then
        /// offers only the "空" entry.
        /// </summary>
        private static List<ItemObject.ItemTypeEnum> getRequiredItemType(EquipmentIndex equipmentIndex)
        {
            List<ItemObject.ItemTypeEnum> list = new List<ItemObject.ItemTypeEnum>();
            bool flag = equipmentIndex == EquipmentIndex.Weapon0 || equipmentIndex == EquipmentIndex.Weapon1 || equipmentIndex == EquipmentIndex.Weapon2 || equipmentIndex == EquipmentIndex.Weapon3;
            if (flag)
            {
                list.Add(ItemObject.ItemTypeEnum.OneHandedWeapon);
                list.Add(ItemObject.ItemTypeEnum.TwoHandedWeapon);
                list.Add(ItemObject.ItemTypeEnum.Polearm);
                list.Add(ItemObject.ItemTypeEnum.Bullets);
                list.Add(ItemObject.ItemTypeEnum.Pistol);
                list.Add(ItemObject.ItemTypeEnum.Musket);
                list.Add(ItemObject.ItemTypeEnum.Bow);
                list.Add(ItemObject.ItemTypeEnum.Crossbow);
                list.Add(ItemObject.ItemTypeEnum.Arrows);
                list.Add(ItemObject.ItemTypeEnum.Bolts);
                list.Add(ItemObject.ItemTypeEnum.Thrown);
                list.Add(ItemObject.ItemTypeEnum.Shield);
            }
            else
            {
                bool flag2 = equipmentIndex == EquipmentIndex.Head;
                if (flag2)
                {
                    list.Add(ItemObject.ItemTypeEnum.HeadArmor);
                }
                else
                {
                    bool flag3 = equipmentIndex == EquipmentIndex.Cape;
                    if (flag3)
                    {
                        list.Add(ItemObject.ItemTypeEnum.Cape);
                    }
                    else
                    {
                        bool flag4 = equipmentIndex == EquipmentIndex.Body;
                        if (flag4)
                        {
                            list.Add(ItemObject.ItemTypeEnum.BodyArmor);
                        }
                        else
                        {
                            bool flag5 = equipmentIndex == EquipmentIndex.Gloves;
                            if (flag5)
                            {
                                list.Add(ItemObject.ItemTypeEnum.HandArmor);
                            }
                            else
                            {
                                bool flag6 = equipmentIndex == EquipmentIndex.Leg;
                                if (flag6)
                                {
                                    list.Add(ItemObject.ItemTypeEnum.LegArmor);
                                }
                                else
                                {
                                    bool flag7 = equipmentIndex == EquipmentIndex.Horse;
                                    if (flag7)
                                    {
                                        list.Add(ItemObject.ItemTypeEnum.Horse);
                                    }
                                    else
                                    {
                                        bool flag8 = equipmentIndex == EquipmentIndex.HorseHarness;
                                        if (flag8)
                                        {
                                            list.Add(ItemObject.ItemTypeEnum.HorseHarness);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return list;
        }




        /// <summary>
        /// Builds the multi-line tooltip for an item: name, type name, weight, then stats that
        /// depend on whether it is armour, a weapon or a mount. Strings beginning with "{=...}" are
        /// localization keys followed by fallback text.
        /// </summary>
        private static string GetHint(ItemObject item)
        {
            string text = "";
            text = text + item.Name.ToString() + "\n";
            // The type name is looked up by the numeric value of the item type, as the variant of
            // "str_inventory_type_".
            text = text + GameTexts.FindText("str_inventory_type_" + ((int)item.Type).ToString(), null).ToString() + "\n";
            text = text + "{=4Dd2xgPm}重量: " + item.Weight.ToString() + "\n";
            if (item.HasArmorComponent)
            {
                // The armour tier line is shown only while a campaign is running, and it is shown
                // 1-based (Tier + 1).
                bool flag = Campaign.Current != null;
                if (flag)
                {
                    text = text + "{=US7UmBbt}装甲等级 : " + ((int)(item.Tier + 1)).ToString() + "\n";
                }
                // Each armour value is printed only when it is non-zero. A helmet with head armour
                // 30 and no other values gets a single protection line.
                bool flag2 = item.ArmorComponent.HeadArmor != 0;
                if (flag2)
                {
                    text = text + "{=O3dhjtOS}头盔 : " + item.ArmorComponent.HeadArmor.ToString() + "\n";
                }
                bool flag3 = item.ArmorComponent.BodyArmor != 0;
                if (flag3)
                {
                    // Body armour on a harness gets the horse-armour label; on any other armour
                    // piece it gets the body label.
                    bool flag4 = item.Type == ItemObject.ItemTypeEnum.HorseHarness;
                    if (flag4)
                    {
                        text = text + "{=kftE5nvv}马具 : " + item.ArmorComponent.BodyArmor.ToString() + "\n";
                    }
                    else
                    {
                        text = text + "{=HkfY3Ds5}身甲 : " + item.ArmorComponent.BodyArmor.ToString() + "\n";
                    }
                }
                bool flag5 = item.ArmorComponent.ArmArmor != 0;
                if (flag5)
                {
                    text = text + "{=kx7q8ybD}肩甲 : " + item.ArmorComponent.ArmArmor.ToString() + "\n";
                }
                bool flag6 = item.ArmorComponent.LegArmor != 0;
                if (flag6)
                {
                    text = text + "{=eIws123Z}腿甲: " + item.ArmorComponent.LegArmor.ToString() + "\n";
                }
            }
            else
            {
                // Weapon stats come only from the first weapon data entry of the item. An item
                // with no weapon component falls through to the horse branch.
                bool flag7 = item.WeaponComponent != null && item.Weapons.Count > 0;
                if (flag7)
                {
                    WeaponComponentData weaponComponentData = item.Weapons[0];
                    text = text + "{=sqdzHOPe}类型 : " + GameTexts.FindText("str_inventory_weapon", ((int)weaponComponentData.WeaponClass).ToString()) + "\n";
                    text = text + "{=hn9TPqhK}武器等级 : " + ((int)(item.Tier + 1)).ToString() + "\n";
                    ItemObject.ItemTypeEnum itemTypeFromWeaponClass = WeaponComponentData.GetItemTypeFromWeaponClass(weaponComponentData.WeaponClass);
                    switch (itemTypeFromWeaponClass)
                    {
                        case ItemObject.ItemTypeEnum.Polearm:
                        case ItemObject.ItemTypeEnum.OneHandedWeapon:
                        case ItemObject.ItemTypeEnum.TwoHandedWeapon:
                            {
                                // A stat pair is shown only for attack kinds that have a valid
                                // damage type. A sword that can swing but not thrust shows the
                                // swing speed and damage lines only.
                                bool flag8 = weaponComponentData.SwingDamageType != DamageTypes.Invalid;
                                if (flag8)
                                {
                                    text = text + "{=sVZaIPoQ}挥舞速度 : " + item.WeaponComponent.Weapons[0].SwingSpeed.ToString() + "\n";
                                    text = text + "{=QeToaiLt}挥舞伤害 : " + item.WeaponComponent.Weapons[0].SwingDamage.ToString() + "\n";
                                }
                                bool flag9 = weaponComponentData.ThrustDamageType != DamageTypes.Invalid;
                                if (flag9)
                                {
                                    text = text + "{=4uMWNDoi}刺击速度 : " + item.WeaponComponent.Weapons[0].ThrustSpeed.ToString() + "\n";
                                    text = text + "{=dO95yR9b}刺击伤害 : " + item.WeaponComponent.Weapons[0].ThrustDamage.ToString() + "\n";
                                }
                                break;
                            }

                        // For thrown weapons the tooltip shows length, missile damage, speed,
                        // accuracy and stack count. The null passed to GetModifiedStackCount means
                        // no item modifier is applied.
                        case ItemObject.ItemTypeEnum.Thrown:
                            {
                                text = text + "{=ZcybPatO}武器长度 : " + item.WeaponComponent.Weapons[0].WeaponLength.ToString() + "\n";
                                text = text + "{=s31DnnAf}武器伤害 : " + item.WeaponComponent.Weapons[0].MissileDamage.ToString() + "\n";
                                text = text + "{=bAqDnkaT}飞行速度 : " + item.WeaponComponent.Weapons[0].MissileSpeed.ToString() + "\n";
                                text = text + "{=TAnabTdy}精确度 : " + item.WeaponComponent.Weapons[0].Accuracy.ToString() + "\n";
                                text = text + "{=twtbH1zv}携带量 : " + item.WeaponComponent.Weapons[0].GetModifiedStackCount(null).ToString() + "\n";
                                break;
                            }

                        // Shields show their swing speed and their maximum hit points with no
                        // modifier.
                        case ItemObject.ItemTypeEnum.Shield:
                            {
                                text = text + "{=6GSXsdeX}速度 : " + item.WeaponComponent.Weapons[0].SwingSpeed.ToString() + "\n";
                                text = text + "{=oBbiVeKE}生命值: " + item.WeaponComponent.Weapons[0].GetModifiedMaximumHitPoints(null).ToString() + "\n";
                                break;
                            }

                        // For bows and crossbows the damage line takes ThrustDamage and the speed
                        // line takes SwingSpeed.
                        case ItemObject.ItemTypeEnum.Bow:
                        case ItemObject.ItemTypeEnum.Crossbow:
                            {
                                text = text + "{=6GSXsdeX}速度 : " + item.WeaponComponent.Weapons[0].SwingSpeed.ToString() + "\n";
                                text = text + "{=s31DnnAf}武器伤害 : " + item.WeaponComponent.Weapons[0].ThrustDamage.ToString() + "\n";
                                text = text + "{=TAnabTdy}精确度 : " + item.WeaponComponent.Weapons[0].Accuracy.ToString() + "\n";
                                text = text + "{=bAqDnkaT}箭矢速度 : " + item.WeaponComponent.Weapons[0].MissileSpeed.ToString() + "\n";
                                break;
                            }
                    }
                    // Ammo lines are added after the switch, so they sit after any lines the type
                    // switch wrote.
                    if (weaponComponentData.IsAmmo)
                    {
                        text = text + "{=TAnabTdy}精确度 : " + item.WeaponComponent.Weapons[0].Accuracy.ToString() + "\n";
                        text = text + "{=s31DnnAf}武器伤害 : " + item.WeaponComponent.Weapons[0].ThrustDamage.ToString() + "\n";
                        text = text + "{=twtbH1zv}携带量 : " + item.WeaponComponent.Weapons[0].GetModifiedStackCount(null).ToString() + "\n";
                    }
                }
                else
                {
                    bool flag10 = item.HasHorseComponent;
                    if (flag10)
                    {
                        // Only mounts get horse lines; a horse component that is not a mount adds
                        // nothing beyond name, type and weight.
                        bool isMount = item.HorseComponent.IsMount;
                        if (isMount)
                        {
                            text = text + "{=8BlMRMiR}马等级 : " + ((int)(item.Tier + 1)).ToString() + "\n";
                            text = text + "{=Mfbc4rQR}冲击伤害 : " + item.HorseComponent.ChargeDamage.ToString() + "\n";
                            text = text + "{=6GSXsdeX}速度 : " + item.HorseComponent.Speed.ToString() + "\n";
                            text = text + "{=rg7OuWS2}机动型 : " + item.HorseComponent.Maneuver.ToString() + "\n";
                            text = text + "{=oBbiVeKE}生命值: " + item.HorseComponent.HitPoints.ToString() + "\n";
                            text = text + "{=ZUgoQ1Ws}马匹类型 : " + item.ItemCategory.GetName().ToString() + "\n";
                        }
                    }
                }
            }
            
            return text;
        }
        /// <summary>
        /// Sort order for the item dialog. Entries with a null identifier come first,
        /// non-player-crafted items come before player-crafted ones, and items of the same crafted
        /// status are ordered by name with string.Compare.
        /// </summary>
        private static int Compare(InquiryElement x, InquiryElement y)
        {
            // A null x returns -1 before y is checked at all, even when y is null too.
            bool flag = x == null || x.Identifier == null;
            int result;
            if (flag)
            {
                result = -1;
            }
            else
            {
                bool flag2 = y == null || y.Identifier == null;
                if (flag2)
                {
                    result = 1;
                }
                else
                {
                    // True when both items are player-crafted or both are not; the order then
                    // falls back to the display name.
                    bool flag3 = (((ItemObject)x.Identifier).IsCraftedByPlayer && ((ItemObject)y.Identifier).IsCraftedByPlayer) || (!((ItemObject)x.Identifier).IsCraftedByPlayer && !((ItemObject)y.Identifier).IsCraftedByPlayer);
                    if (flag3)
                    {
                        result = string.Compare(((ItemObject)x.Identifier).Name.ToString(), ((ItemObject)y.Identifier).Name.ToString());
                    }
                    else
                    {
                        // When only x is player-crafted it sorts after y.
                        bool isCraftedByPlayer = ((ItemObject)x.Identifier).IsCraftedByPlayer;
                        if (isCraftedByPlayer)
                        {
                            result = 1;
                        }
                        else
                        {
                            bool isCraftedByPlayer2 = ((ItemObject)y.Identifier).IsCraftedByPlayer;
                            if (isCraftedByPlayer2)
                            {
                                result = -1;
                            }
                            else
                            {
                                result = 0;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Last step of the equipment change: writes item into equipmentIndex of every set listed
        /// in updateSlots, then reclassifies the troop and refreshes the view model through update.
        /// A null item empties those slots.
        /// </summary>
        private static void UpgradeGearFinalize(EquipmentIndex equipmentIndex, ItemObject item, CharacterObject characterObject1)
        {
            foreach (int set in updateSlots)
            {
                // Each call rebuilds the whole roster from the character's current equipment
                // lists. Later calls therefore start from a roster that already holds the earlier
                // changes.
                ChangeUnitEquipment((int)equipmentIndex, characterObject1, item, set, false);
            }
            update(characterObject1, true);
        }

        /// <summary>
        /// Writes one slot of one equipment set and rebuilds the character's roster. set is a
        /// position within either the civilian or the non-civilian sets, chosen by isCivilian, and
        /// slot is the numeric EquipmentIndex.
        /// </summary>
        private static void ChangeUnitEquipment(int slot, CharacterObject character, ItemObject item, int set, bool isCivilian = false)
        {
            List<Equipment> list = ((BasicCharacterObject)character).AllEquipments.Where((Equipment x) => x.IsCivilian).ToList<Equipment>();
            List<Equipment> list2 = ((BasicCharacterObject)character).AllEquipments.Where((Equipment x) => !x.IsCivilian).ToList<Equipment>();
            // A null item is replaced with a default EquipmentElement, which leaves the slot
            // empty.
            EquipmentElement equipmentElement = new EquipmentElement(item, null, null, false);
            bool flag = item == null;
            if (flag)
            {
                EquipmentElement v = default(EquipmentElement);
                equipmentElement = v;
            }
            if (isCivilian)
            {
                list[set][slot] = equipmentElement;
            }
            else
            {
                list2[set][slot] = equipmentElement;
            }
            // The rebuilt list holds the battle sets first and the civilian sets after them,
            // whichever group was edited.
            list2.AddRange(list);
            UpdateSelectedUnitEquipment(character, list2);
        }
        /// <summary>
        /// Puts equipments in place as the character's equipment. Reflection writes the list into
        /// the private _equipments field of a new MBEquipmentRoster, that roster replaces the
        /// character's private _equipmentRoster, and the character's equipment is then initialised
        /// again from it.
        /// </summary>
        private static void UpdateSelectedUnitEquipment(CharacterObject character, List<Equipment> equipments)
        {
            MBEquipmentRoster mbequipmentRoster = new MBEquipmentRoster();
            // The FieldInfo is read from the declared type MBEquipmentRoster, not from the
            // object's runtime type.
            FieldInfo field = (FieldInfo)GetInstanceField<MBEquipmentRoster>(mbequipmentRoster, "_equipments");
            field.SetValue(mbequipmentRoster, equipments);
            FieldInfo field2 = (FieldInfo)GetInstanceField<BasicCharacterObject>(character, "_equipmentRoster");
            field2.SetValue(character, mbequipmentRoster);
            // This runs after the roster swap so the character's equipment is set up from the new
            // roster.
            character.InitializeEquipmentsOnLoad(character);
        }

        /// <summary>
        /// Returns the FieldInfo, not the field's value, of fieldName declared on T. It searches
        /// instance and static fields, public and non-public. GetField returns null when T declares
        /// no such field.
        /// </summary>
        internal static object GetInstanceField<T>(T instance, string fieldName)
        {
            BindingFlags bindFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            return typeof(T).GetField(fieldName, bindFlags);
        }


        /// <summary>
        /// Reclassifies the troop from its current gear. When refresh is true it also rebuilds
        /// every bound property of the static view model.
        /// </summary>
        public static void update(CharacterObject characterObject1, bool refresh = true)
        {
            SetDefaultGroup(characterObject1);
            if (refresh)
            {
                createMyWarbandBaseVM.Updata();
            }
        }

        /// <summary>
        /// Sets the formation class, DefaultFormationGroup and the private _isMounted and _isRanged
        /// flags from slot 10 and the weapon slots. A bow or crossbow plus a mount gives
        /// HorseArcher and group 3. A mount alone gives Cavalry and 2. A bow or crossbow alone
        /// gives Ranged and 1. Anything else gives Infantry and 0.
        /// </summary>
        public static void SetDefaultGroup(CharacterObject characterObject1)
        {
            CharacterObject character = characterObject1;
            bool flag = isRanged(character) && character.Equipment[10].Item != null;
            if (flag)
            {
                // DefaultFormationClass is set through reflection on its PropertyInfo, not by a
                // direct assignment.
                typeof(CharacterObject).GetProperty("DefaultFormationClass").SetValue(character, FormationClass.HorseArcher, null);
                character.DefaultFormationGroup = 3;
                Invoke.SetFieldNotPublicPro(character, "_isMounted", true);
                Invoke.SetFieldNotPublicPro(character, "_isRanged", true);
            }
            else
            {
                bool flag2 = character.Equipment[10].Item != null;
                if (flag2)
                {
                    typeof(CharacterObject).GetProperty("DefaultFormationClass").SetValue(character, FormationClass.Cavalry, null);
                    character.DefaultFormationGroup = 2;
                    Invoke.SetFieldNotPublicPro(character, "_isMounted", true);
                    Invoke.SetFieldNotPublicPro(character, "_isRanged", false);
                }
                else
                {
                    bool flag3 = isRanged(character);
                    if (flag3)
                    {
                        typeof(CharacterObject).GetProperty("DefaultFormationClass").SetValue(character, FormationClass.Ranged, null);
                        character.DefaultFormationGroup = 1;
                        Invoke.SetFieldNotPublicPro(character, "_isMounted", false);
                        Invoke.SetFieldNotPublicPro(character, "_isRanged", true);
                    }
                    else
                    {
                        typeof(CharacterObject).GetProperty("DefaultFormationClass").SetValue(character, FormationClass.Infantry, null);
                        character.DefaultFormationGroup = 0;
                        Invoke.SetFieldNotPublicPro(character, "_isMounted", false);
                        Invoke.SetFieldNotPublicPro(character, "_isRanged", false);
                    }
                }
            }
        }


        /// <summary>
        /// True when any of the four weapon slots of the character's Equipment holds a bow or
        /// crossbow. Thrown weapons do not count as ranged here.
        /// </summary>
        private static bool isRanged(CharacterObject character)
        {
            for (int i = 0; i < 4; i++)
            {
                ItemObject itemObject = ((BasicCharacterObject)character).Equipment[i].Item;
                bool flag = itemObject != null && (itemObject.ItemType == ItemObject.ItemTypeEnum.Bow || itemObject.ItemType == ItemObject.ItemTypeEnum.Crossbow);
                if (flag)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
