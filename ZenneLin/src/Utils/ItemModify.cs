/*
 * Changes stats of existing game items in place. Callers queue attribute structs with
 * AddAttributeStruct, then function applies them. For each struct, SetItem registers its ItemId in
 * NewItem.weaponId, and NewItem.InitAllNewWeapon caches the matching ItemObject from the current
 * game. IFInvokeSetNotPublicPro then walks the struct's set properties and writes each one through
 * Invoke.SetNotPublicPro onto the item or its PrimaryWeapon or ArmorComponent. NewItem's static
 * lists live for the whole process, so ids and items from earlier calls stay cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace ZenneLin.Utils {
    public class ItemModify {
        public List<PrimaryWeaponAttributeStruct> primaryWeaponAttributeStructList =
            new List<PrimaryWeaponAttributeStruct>();

        public List<ArmorComponentAttributeStruct> armorComponentAttributeStructList =
            new List<ArmorComponentAttributeStruct>();

        public void AddAttributeStruct(params ArmorComponentAttributeStruct[] AttributeStructs) {
            foreach (ArmorComponentAttributeStruct AttributeStruct in AttributeStructs) {
                armorComponentAttributeStructList.Add(AttributeStruct);
            }
        }

        public void AddAttributeStruct(params PrimaryWeaponAttributeStruct[] AttributeStructs) {
            foreach (PrimaryWeaponAttributeStruct AttributeStruct in AttributeStructs) {
                primaryWeaponAttributeStructList.Add(AttributeStruct);
            }
        }

        /// <summary>
        /// Applies weapon structs before armor ones. The queues are never cleared, so a second call
        /// reapplies every struct added so far.
        /// </summary>
        public void function() {
            SetItem(primaryWeaponAttributeStructList);
            SetItem(armorComponentAttributeStructList);
        }

        //SetItem是用來替換創建的武器物件
        public void SetItem(List<PrimaryWeaponAttributeStruct> AttributeStructs) {
            // Registers the id and rescans before applying, because GetNewItem only finds items
            // already cached in NewItem.weapon. With no current game nothing is cached, GetNewItem
            // returns null, and the setter's GetType call on that null throws.
            foreach (PrimaryWeaponAttributeStruct msp in AttributeStructs) {
                NewItem.weaponId.Add(msp.ItemId);
                NewItem.InitAllNewWeapon();
                // The lambda fits Invoke.SetNotPublicPro to the void delegate by discarding its
                // read-back value.
                IFInvokeSetNotPublicPro((oj1, s, oj2) => { Invoke.SetNotPublicPro(oj1, s, oj2); }, msp);

            }
        }

        public void SetItem(List<ArmorComponentAttributeStruct> AttributeStructs) {
            foreach (ArmorComponentAttributeStruct msp in AttributeStructs) {
                NewItem.weaponId.Add(msp.ItemId);
                NewItem.InitAllNewWeapon();
                IFInvokeSetNotPublicPro((oj1, s, oj2) => { Invoke.SetNotPublicPro(oj1, s, oj2); }, msp);

            }
        }

        /// <summary>
        /// Enumerating the struct yields PropertyInfo objects, whose ToString is the type name, a
        /// space, then the property name. The text after the last space picks the case and is also
        /// passed as the member to write. Example: "Int32 SwingDamage" gives "SwingDamage", which
        /// is written on the item's PrimaryWeapon. ItemId matches no case and is never written.
        /// </summary>
        public void IFInvokeSetNotPublicPro(
            InvokeSetNotPublicPro invokeSetNotPublicPro, PrimaryWeaponAttributeStruct AttributeStruct) {
            foreach (object Attribute in AttributeStruct) {
                if (Attribute != null) {

                    switch (Attribute.ToString().Substring(Attribute.ToString().LastIndexOf(" ") + 1)) {
                        case "Name":
                            // Name and Difficulty are written on the ItemObject itself, and the
                            // later cases write to its PrimaryWeapon, which must be non-null for
                            // this id.
                            invokeSetNotPublicPro(NewItem.GetNewItem(AttributeStruct.ItemId), Attribute.ToString().Substring(Attribute.ToString().LastIndexOf(" ") + 1), AttributeStruct.Name);
                            break;
                        case "Difficulty":
                            invokeSetNotPublicPro(NewItem.GetNewItem(AttributeStruct.ItemId), Attribute.ToString().Substring(Attribute.ToString().LastIndexOf(" ") + 1), AttributeStruct.Difficulty);
                            break;
                        case "ThrustDamage":
                            invokeSetNotPublicPro(NewItem.GetNewItem(AttributeStruct.ItemId).PrimaryWeapon, Attribute.ToString().Substring(Attribute.ToString().LastIndexOf(" ") + 1), AttributeStruct.ThrustDamage);
                            break;
                        case "ThrustSpeed":
                            invokeSetNotPublicPro(NewItem.GetNewItem(AttributeStruct.ItemId).PrimaryWeapon, Attribute.ToString().Substring(Attribute.ToString().LastIndexOf(" ") + 1), AttributeStruct.ThrustSpeed);
                            break;
                        case "SwingDamage":
                            invokeSetNotPublicPro(NewItem.GetNewItem(AttributeStruct.ItemId).PrimaryWeapon, Attribute.ToString().Substring(Attribute.ToString().LastIndexOf(" ") + 1), AttributeStruct.SwingDamage);
                            break;
                        case "SwingSpeed":
                            invokeSetNotPublicPro(NewItem.GetNewItem(AttributeStruct.ItemId).PrimaryWeapon, Attribute.ToString().Substring(Attribute.ToString().LastIndexOf(" ") + 1), AttributeStruct.SwingSpeed);
                            break;
                        case "Handling":
                            invokeSetNotPublicPro(NewItem.GetNewItem(AttributeStruct.ItemId).PrimaryWeapon, Attribute.ToString().Substring(Attribute.ToString().LastIndexOf(" ") + 1), AttributeStruct.Handling);
                            break;
                    }

                }

            }
        }

        /// <summary>
        /// Matches names the same way as the weapon overload, but the four armor values go to the
        /// item's ArmorComponent, which must be non-null for this id.
        /// </summary>
        public void IFInvokeSetNotPublicPro(
            InvokeSetNotPublicPro invokeSetNotPublicPro, ArmorComponentAttributeStruct AttributeStruct) {
            foreach (object Attribute in AttributeStruct) {
                if (Attribute != null) {

                    switch (Attribute.ToString().Substring(Attribute.ToString().LastIndexOf(" ") + 1)) {
                        case "Name":
                            invokeSetNotPublicPro(NewItem.GetNewItem(AttributeStruct.ItemId), Attribute.ToString().Substring(Attribute.ToString().LastIndexOf(" ") + 1), AttributeStruct.Name);
                            break;
                        case "Difficulty":
                            invokeSetNotPublicPro(NewItem.GetNewItem(AttributeStruct.ItemId), Attribute.ToString().Substring(Attribute.ToString().LastIndexOf(" ") + 1), AttributeStruct.Difficulty);
                            break;
                        case "HeadArmor":
                            invokeSetNotPublicPro(NewItem.GetNewItem(AttributeStruct.ItemId).ArmorComponent, Attribute.ToString().Substring(Attribute.ToString().LastIndexOf(" ") + 1), AttributeStruct.HeadArmor);
                            break;
                        case "BodyArmor":
                            invokeSetNotPublicPro(NewItem.GetNewItem(AttributeStruct.ItemId).ArmorComponent, Attribute.ToString().Substring(Attribute.ToString().LastIndexOf(" ") + 1), AttributeStruct.BodyArmor);
                            break;
                        case "LegArmor":
                            invokeSetNotPublicPro(NewItem.GetNewItem(AttributeStruct.ItemId).ArmorComponent, Attribute.ToString().Substring(Attribute.ToString().LastIndexOf(" ") + 1), AttributeStruct.LegArmor);
                            break;
                        case "ArmArmor":
                            invokeSetNotPublicPro(NewItem.GetNewItem(AttributeStruct.ItemId).ArmorComponent, Attribute.ToString().Substring(Attribute.ToString().LastIndexOf(" ") + 1), AttributeStruct.ArmArmor);
                            break;
                    }

                }

            }
        }

        /// <summary>
        /// The per-property write the apply loops call: target object, property name, new value.
        /// </summary>
        public delegate void InvokeSetNotPublicPro(object instance, string varName, object newVar);


        public delegate void sss<T>(object item, T AttributeStruct);


    }

    /// <summary>
    /// Holds the changes for one armor item. A property left at 0 or null is not enumerated, so the
    /// item keeps its own value for it.
    /// </summary>
    public struct ArmorComponentAttributeStruct : IEnumerable {
        public TaleWorlds.Localization.TextObject Name { get; set; }
        public int Difficulty { get; set; }
        public int HeadArmor { get; set; }
        public int BodyArmor { get; set; }
        public int LegArmor { get; set; }

        public int ArmArmor { get; set; }
        public string ItemId { get; set; }

        /// <summary>
        /// Yields each public property whose value is non-null and whose text is either not an
        /// integer or a non-zero one. Example: Difficulty 0 is skipped, while HeadArmor -5 and a
        /// set Name are yielded. Each GetValue(this) reads a boxed copy holding the same values.
        /// </summary>
        public IEnumerator GetEnumerator() {
            int b = 1;
            foreach (PropertyInfo obj in Invoke.GetPublicAll(this))
            {
                if (obj.GetValue(this) != null)
                {
                    if (!int.TryParse(obj.GetValue(this).ToString(), out b) || b != 0)
                    {
                        yield return obj;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds the changes for one weapon item and uses the same filter as the armor struct, so zero
    /// stats leave the item's stats unchanged.
    /// </summary>
    public struct PrimaryWeaponAttributeStruct : IEnumerable {
        public int ThrustDamage { get; set; }
        public int ThrustSpeed { get; set; }
        public int SwingDamage { get; set; }
        public int SwingSpeed { get; set; }
        public int Handling { get; set; }

        public TaleWorlds.Localization.TextObject Name { get; set; }
        public int Difficulty { get; set; }
        public string ItemId { get; set; }

        public IEnumerator GetEnumerator() {
            int b = 1;
            foreach (PropertyInfo obj in Invoke.GetPublicAll(this))
            {
                if (obj.GetValue(this) != null)
                {
                    if (!int.TryParse(obj.GetValue(this).ToString(), out b) || b != 0)
                    {
                        yield return obj;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Process-wide cache: weaponId lists the ids to modify, and weapon holds the ItemObjects found
    /// for them.
    /// </summary>
    public class NewItem {
        public static List<TaleWorlds.Core.ItemObject> weapon = new List<TaleWorlds.Core.ItemObject>();
        public static List<string> weaponId = new List<string>();

        /**
         * 初始化新物品
         */
        public static void InitAllNewWeapon() {
            // Does nothing without a running game. Every call rescans all ItemObjects but never
            // caches an item twice. Duplicate ids in weaponId only feed the Contains test.
            if (TaleWorlds.Core.Game.Current != null) {
                foreach (TaleWorlds.Core.ItemObject mspItemObject in TaleWorlds.Core.Game.Current.ObjectManager.GetObjectTypeList<TaleWorlds.Core.ItemObject>()) {
                    if (weaponId.Contains(mspItemObject.StringId) && !weapon.Contains(mspItemObject)) {
                        weapon.Add(mspItemObject);
                    }
                }
            }
        }

        /**
         * 用ID取得物品 
         */
        public static TaleWorlds.Core.ItemObject GetNewItem(string id) {

            // Linear search with ordinal, case-sensitive comparison. Returns the first match, or
            // null for a null id or one never cached.
            TaleWorlds.Core.ItemObject result = null;
            foreach (TaleWorlds.Core.ItemObject item in weapon) {
                if (item.StringId.Equals(id)) {
                    result = item;
                    break;
                }
            }
            return result;
        }
    }
}
