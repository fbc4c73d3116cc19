/*
 * A Harmony prefix on CharacterObject.Deserialize records the XML node each character was read
 * from. CreateMyWarbandCharacterObject is a saveable snapshot of a character: its name, nine skill
 * values, upgrade targets and item category, body property range, culture, occupation, age, string
 * id, level and equipment roster. Non-public members are read and written through the
 * ZenneLin.Utils.Invoke reflection helpers. The constructor captures a character. The two
 * getBasicCharacterObject overloads write the snapshot back onto a BasicCharacterObject or a
 * CharacterObject. They differ only in equipment: the CharacterObject overload leaves the target's
 * roster with a single equipment set.
 */
using HarmonyLib;
using System.Collections.Generic;
using System.Xml;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;
using TaleWorlds.SaveSystem;

namespace ZenneLin.CreateMyWarband.Uitls
{
    public class CreateMyWarbandBaseUitls
    {
        /// <summary>
        /// Indexed by the deserialized instance. If the same instance is deserialized twice, its
        /// entry is overwritten by the later node.
        /// </summary>
        public static Dictionary<CharacterObject, XmlNode> CharacterObjectNode = new Dictionary<CharacterObject, XmlNode>();
        public static XmlNode node2;
        /// <summary>
        /// Patches CharacterObject.Deserialize so the node is captured before the game reads it.
        /// </summary>
        [HarmonyPatch(typeof(CharacterObject), "Deserialize")]
        internal class HarmonyDeserialize
        {
            /// <summary>
            /// Runs before the original method. Returning true lets the original still run, and
            /// neither ref argument is modified.
            /// </summary>
            public static bool Prefix(CharacterObject __instance, ref MBObjectManager objectManager, ref XmlNode node)
            {
                CharacterObjectNode[__instance] = node;
                return true;
            }
        }
    }

    public class CreateMyWarbandCharacterObject
    {
        [SaveableField(0)]
        public TextObject name;
        /// <summary>
        /// The constructor replaces this one-element default with the source character's own
        /// UpgradeTargets.
        /// </summary>
        [SaveableField(1)]
        public CharacterObject[] UpgradeTargets = new CharacterObject[1];
        [SaveableField(2)]
        public ItemCategory UpgradeRequiresItemFromCategory;
        [SaveableField(3)]
        public Occupation _occupation;
        [SaveableField(4)]
        public List<Equipment> AllEquipments=new List<Equipment>();
        [SaveableField(5)]
        public MBEquipmentRoster _equipmentRoster;
        [SaveableField(6)]
        public float _age;
        [SaveableField(7)]
        public MBCharacterSkills CharacterSkills = new MBCharacterSkills();
        [SaveableField(8)]
        public MBBodyProperty BodyPropertyRange;
        [SaveableField(10)]
        public CultureObject Culture;
        [SaveableField(11)]
        public string StringId;
        [SaveableField(12)]
        public int Level;
        [SaveableField(13)]
        public EquipmentElement[] _itemSlots;
        [SaveableField(14)]
        public int Crossbow;
        [SaveableField(15)]
        public int Bow;
        [SaveableField(16)]
        public int Throwing;
        [SaveableField(17)]
        public int OneHanded;
        [SaveableField(18)]
        public int TwoHanded;
        [SaveableField(19)]
        public int Polearm;
        [SaveableField(20)]
        public int Riding;
        [SaveableField(21)]
        public int Athletics;
        [SaveableField(22)]
        public int Medicine;
        /// <summary>
        /// Reads the CharacterSkills field and then its Skills property, and copies nine skill
        /// values out of it. If either lookup yields null, the first GetPropertyValue call throws.
        /// </summary>
        public CreateMyWarbandCharacterObject(CharacterObject basicCharacterObject)
        {
            this.name = basicCharacterObject.Name;
            MBCharacterSkills mbCharacterSkills = (MBCharacterSkills)ZenneLin.Utils.Invoke.GetFieldNotPublicPro(basicCharacterObject, "CharacterSkills");
            CharacterSkills skills = (CharacterSkills)ZenneLin.Utils.Invoke.GetNotPublicPro(mbCharacterSkills, "Skills");
            this.Crossbow = skills.GetPropertyValue(DefaultSkills.Crossbow);
            this.Bow = skills.GetPropertyValue(DefaultSkills.Bow);
            this.Medicine = skills.GetPropertyValue(DefaultSkills.Medicine);
            this.Throwing = skills.GetPropertyValue(DefaultSkills.Throwing);
            this.OneHanded = skills.GetPropertyValue(DefaultSkills.OneHanded);
            this.TwoHanded = skills.GetPropertyValue(DefaultSkills.TwoHanded);
            this.Polearm = skills.GetPropertyValue(DefaultSkills.Polearm);
            this.Riding = skills.GetPropertyValue(DefaultSkills.Riding);
            this.Athletics = skills.GetPropertyValue(DefaultSkills.Athletics);
            this.UpgradeTargets = basicCharacterObject.UpgradeTargets;
            this.UpgradeRequiresItemFromCategory = basicCharacterObject.UpgradeRequiresItemFromCategory;
            this.BodyPropertyRange = basicCharacterObject.BodyPropertyRange;
            this.Culture = basicCharacterObject.Culture;
            this._occupation = basicCharacterObject.Occupation;
            this._age = basicCharacterObject.Age;
            this.StringId = basicCharacterObject.StringId;
            // The roster must be read first, because the next line pulls its _equipments list from
            // this roster.
            this._equipmentRoster = (MBEquipmentRoster)ZenneLin.Utils.Invoke.GetFieldNotPublicPro(basicCharacterObject, "_equipmentRoster");
            this.AllEquipments = (List<Equipment>)ZenneLin.Utils.Invoke.GetFieldNotPublicPro(_equipmentRoster, "_equipments");

            this.Level = basicCharacterObject.Level;

        }

        /// <summary>
        /// Writes the snapshot onto a BasicCharacterObject, starting with the name through the
        /// non-public SetName. The target's whole equipment list is put back, unlike the
        /// CharacterObject overload.
        /// </summary>
        public void getBasicCharacterObject(ref BasicCharacterObject basicCharacterObject)
        {
            ZenneLin.Utils.Invoke.InvokeNonPublicMethod(basicCharacterObject, "SetName", new object[] { this.name });
            // Passed by ref to the helper. Whatever value it leaves here decides whether the
            // stored skills are refreshed from the target.
            bool isStatic = true;
            MBCharacterSkills mbCharacterSkills = (MBCharacterSkills)ZenneLin.Utils.Invoke.GetFieldNotPublicPro(basicCharacterObject, "CharacterSkills");
            CharacterSkills skillsNew = (CharacterSkills)ZenneLin.Utils.Invoke.GetNotPublicPro(mbCharacterSkills, "Skills", ref isStatic);
            // When the flag stays true, the nine stored values are overwritten by the target's
            // current ones. The skills written below are then the target's own, not the
            // snapshot's.
            if (isStatic)
            {
                this.Crossbow = skillsNew.GetPropertyValue(DefaultSkills.Crossbow);
                this.Bow = skillsNew.GetPropertyValue(DefaultSkills.Bow);
                this.Medicine = skillsNew.GetPropertyValue(DefaultSkills.Medicine);
                this.Throwing = skillsNew.GetPropertyValue(DefaultSkills.Throwing);
                this.OneHanded = skillsNew.GetPropertyValue(DefaultSkills.OneHanded);
                this.TwoHanded = skillsNew.GetPropertyValue(DefaultSkills.TwoHanded);
                this.Polearm = skillsNew.GetPropertyValue(DefaultSkills.Polearm);
                this.Riding = skillsNew.GetPropertyValue(DefaultSkills.Riding);
                this.Athletics = skillsNew.GetPropertyValue(DefaultSkills.Athletics);
            }
            // A fresh skill set carrying only these nine values; no other skill is set on it.
            CharacterSkills skillsChange = new CharacterSkills();
            skillsChange.SetPropertyValue(DefaultSkills.Crossbow, this.Crossbow);
            skillsChange.SetPropertyValue(DefaultSkills.Bow, this.Bow);
            skillsChange.SetPropertyValue(DefaultSkills.Medicine, this.Medicine);
            skillsChange.SetPropertyValue(DefaultSkills.Throwing, this.Throwing);
            skillsChange.SetPropertyValue(DefaultSkills.OneHanded, this.OneHanded);
            skillsChange.SetPropertyValue(DefaultSkills.TwoHanded, this.TwoHanded);
            skillsChange.SetPropertyValue(DefaultSkills.Polearm, this.Polearm);
            skillsChange.SetPropertyValue(DefaultSkills.Riding, this.Riding);
            skillsChange.SetPropertyValue(DefaultSkills.Athletics, this.Athletics);
            // This snapshot's own CharacterSkills field receives the new skill set and is then set
            // on the target, not the instance read from the target above.
            ZenneLin.Utils.Invoke.SetNotPublicPro(CharacterSkills, "Skills", skillsChange);
            ZenneLin.Utils.Invoke.SetFieldNotPublicPro(basicCharacterObject, "CharacterSkills", CharacterSkills);
            ZenneLin.Utils.Invoke.SetNotPublicPro(basicCharacterObject, "UpgradeTargets", this.UpgradeTargets);
            ZenneLin.Utils.Invoke.SetNotPublicPro(basicCharacterObject, "UpgradeRequiresItemFromCategory", this.UpgradeRequiresItemFromCategory);
            ZenneLin.Utils.Invoke.SetNotPublicPro(basicCharacterObject, "BodyPropertyRange", this.BodyPropertyRange);
            ZenneLin.Utils.Invoke.SetFieldNotPublicPro(basicCharacterObject, "_occupation", this._occupation);
            // The roster's list is replaced before the roster is assigned to the target, so the
            // target gets the roster already holding AllEquipments.
            ZenneLin.Utils.Invoke.SetFieldNotPublicPro(this._equipmentRoster, "_equipments", this.AllEquipments);
            ZenneLin.Utils.Invoke.SetFieldNotPublicPro(basicCharacterObject, "_equipmentRoster", this._equipmentRoster);
            // Level, age, string id and culture have accessible setters, so they are assigned
            // directly without reflection.
            basicCharacterObject.Level = this.Level;
            basicCharacterObject.Age = this._age;
            basicCharacterObject.StringId = this.StringId;
            basicCharacterObject.Culture = this.Culture;
        }
        /// <summary>
        /// Same steps as the BasicCharacterObject overload, including the isStatic refresh and the
        /// skill write-back. The difference is that the target's roster is left holding exactly one
        /// equipment set.
        /// </summary>
        public void getBasicCharacterObject(ref CharacterObject basicCharacterObject)
        {
            ZenneLin.Utils.Invoke.InvokeNonPublicMethod(basicCharacterObject, "SetName", new object[] { this.name });
            bool isStatic = true;
            MBCharacterSkills mbCharacterSkills = (MBCharacterSkills)ZenneLin.Utils.Invoke.GetFieldNotPublicPro(basicCharacterObject, "CharacterSkills");
            CharacterSkills skillsNew = (CharacterSkills)ZenneLin.Utils.Invoke.GetNotPublicPro(mbCharacterSkills, "Skills", ref isStatic);
            if (isStatic)
            {
                this.Crossbow = skillsNew.GetPropertyValue(DefaultSkills.Crossbow);
                this.Bow = skillsNew.GetPropertyValue(DefaultSkills.Bow);
                this.Medicine = skillsNew.GetPropertyValue(DefaultSkills.Medicine);
                this.Throwing = skillsNew.GetPropertyValue(DefaultSkills.Throwing);
                this.OneHanded = skillsNew.GetPropertyValue(DefaultSkills.OneHanded);
                this.TwoHanded = skillsNew.GetPropertyValue(DefaultSkills.TwoHanded);
                this.Polearm = skillsNew.GetPropertyValue(DefaultSkills.Polearm);
                this.Riding = skillsNew.GetPropertyValue(DefaultSkills.Riding);
                this.Athletics = skillsNew.GetPropertyValue(DefaultSkills.Athletics);
            }
            CharacterSkills skillsChange = new CharacterSkills();
            skillsChange.SetPropertyValue(DefaultSkills.Crossbow, this.Crossbow);
            skillsChange.SetPropertyValue(DefaultSkills.Bow, this.Bow);
            skillsChange.SetPropertyValue(DefaultSkills.Medicine, this.Medicine);
            skillsChange.SetPropertyValue(DefaultSkills.Throwing, this.Throwing);
            skillsChange.SetPropertyValue(DefaultSkills.OneHanded, this.OneHanded);
            skillsChange.SetPropertyValue(DefaultSkills.TwoHanded, this.TwoHanded);
            skillsChange.SetPropertyValue(DefaultSkills.Polearm, this.Polearm);
            skillsChange.SetPropertyValue(DefaultSkills.Riding, this.Riding);
            skillsChange.SetPropertyValue(DefaultSkills.Athletics, this.Athletics);
            ZenneLin.Utils.Invoke.SetNotPublicPro(CharacterSkills, "Skills", skillsChange);
            ZenneLin.Utils.Invoke.SetFieldNotPublicPro(basicCharacterObject, "CharacterSkills", CharacterSkills);
            ZenneLin.Utils.Invoke.SetNotPublicPro(basicCharacterObject, "UpgradeTargets", this.UpgradeTargets);
            ZenneLin.Utils.Invoke.SetNotPublicPro(basicCharacterObject, "UpgradeRequiresItemFromCategory", this.UpgradeRequiresItemFromCategory);
            ZenneLin.Utils.Invoke.SetNotPublicPro(basicCharacterObject, "BodyPropertyRange", this.BodyPropertyRange);
            ZenneLin.Utils.Invoke.SetFieldNotPublicPro(basicCharacterObject, "_occupation", this._occupation);
            // Only the first equipment set is kept. For example, with three sets in AllEquipments,
            // the target ends up with just the first. An empty list yields a new Equipment(false).
            // The temporary list is a copy, so clearing it leaves AllEquipments untouched, and the
            // Equipment created on the next line is always replaced.
            var list = new List<Equipment>();
            Equipment equipment = new Equipment();
            if (this.AllEquipments.Count != 0)
            {
                list = new List<Equipment>(this.AllEquipments);
                equipment = list[0];
                list.Clear();
            }
            else
            {
                list = new List<Equipment>() { new Equipment(false) };
                equipment = list[0];
                list.Clear();
            }
            // The roster receives a new one-element list, while this snapshot's AllEquipments
            // field keeps all of its sets.
            ZenneLin.Utils.Invoke.SetFieldNotPublicPro(this._equipmentRoster, "_equipments", new List<Equipment>() { equipment });
            ZenneLin.Utils.Invoke.SetFieldNotPublicPro(basicCharacterObject, "_equipmentRoster", _equipmentRoster);
            basicCharacterObject.Level = this.Level;
            basicCharacterObject.Age = this._age;
            basicCharacterObject.StringId = this.StringId;
            basicCharacterObject.Culture = this.Culture;
        }
    }
}
