/*
 * Captures a troop's data into public saveable fields so it can later be written onto another
 * character. This covers its name, nine skill values, upgrade data, body range, culture,
 * occupation, age, id, level, hero and non-civilian gear. The constructor reads a source
 * CharacterObject, using the Invoke helpers for its non-public members. Either
 * getBasicCharacterObject overload then pushes the stored values onto a target, overwriting its
 * name, skills, equipment roster and other data in place. Both overloads run the same steps, one
 * for BasicCharacterObject and one for CharacterObject, so a change to one belongs in both.
 */
using System.Collections.Generic;
using System.Linq;

using ZenneLin.Utils;

using TaleWorlds.Localization;
using TaleWorlds.Core;
using TaleWorlds.SaveSystem;
using TaleWorlds.ObjectSystem;
using TaleWorlds.CampaignSystem;
using Invoke=ZenneLin.Utils.Invoke;

namespace ZenneLin.Behaviors.Uitls
{
    /// <summary>
    /// Holds a snapshot of one character; every public field below carries its own SaveableField id
    /// for the save system.
    /// </summary>
    public class BanditSystemCharacterObject
    {
        //
        // 摘要:
        //     Name of the character.
        [SaveableField(0)]
        public TextObject name;
        //
        // 摘要:
        //     Character objects to which this character can be upgraded.
        [SaveableField(1)]
        public CharacterObject[] UpgradeTargets = new CharacterObject[1];
        //
        // 摘要:
        //     Item category that is required to be able to upgrade this character.
        [SaveableField(2)]
        public ItemCategory UpgradeRequiresItemFromCategory;
        //
        // 摘要:
        //     Occupation of this character.
        [SaveableField(3)]
        public Occupation _occupation;
        //
        // 摘要:
        //     Equipments of this character.
        [SaveableField(4)]
        public List<Equipment> AllEquipments = new List<Equipment>();
        //
        // 摘要:
        //     Equipment roster of this character.
        [SaveableField(5)]
        public MBEquipmentRoster _equipmentRoster;
        /// <summary>
        /// Kept as float because the constructor casts the source's Age to float, and the
        /// write-back assigns it straight to the target's Age.
        /// </summary>
        [SaveableField(6)]
        public float _age;
        //
        // 摘要:
        //     Character skills of this character.
        [SaveableField(7)]
        public MBCharacterSkills CharacterSkills = new MBCharacterSkills();
        //
        // 摘要:
        //     Body property range of this character.
        [SaveableField(8)]
        public MBBodyProperty BodyPropertyRange;

        /// <summary>
        /// Culture, id and level are copied as they are by the constructor and set back through
        /// public setters during write-back.
        /// </summary>
        [SaveableField(10)]
        public CultureObject Culture;

        [SaveableField(11)]
        public string StringId;
        [SaveableField(12)]
        public int Level;

        [SaveableField(13)]
        public EquipmentElement[] _itemSlots;
        //
        // 摘要:
        //     Crossbow skill value.
        [SaveableField(14)]
        public int Crossbow;
        //
        // 摘要:
        //     Bow skill value.
        [SaveableField(15)]
        public int Bow;
        //
        // 摘要:
        //     Throwing skill value.
        [SaveableField(16)]
        public int Throwing;
        //
        // 摘要:
        //     OneHanded skill value.
        [SaveableField(17)]
        public int OneHanded;
        //
        // 摘要:
        //     TwoHanded skill value.
        [SaveableField(18)]
        public int TwoHanded;
        //
        // 摘要:
        //     Polearm skill value.
        [SaveableField(19)]
        public int Polearm;
        //
        // 摘要:
        //     Riding skill value.
        [SaveableField(20)]
        public int Riding;
        //
        // 摘要:
        //     Athletics skill value.
        [SaveableField(21)]
        public int Athletics;
        //
        // 摘要:
        //     Medicine skill value
        [SaveableField(22)]
        public int Medicine;

        /// <summary>
        /// Taken from the source's HeroObject and written into the target's _heroObject field by
        /// both write-back methods.
        /// </summary>
        [SaveableField(23)]
        public Hero hero;
        /// <summary>
        /// Takes the snapshot; the skill read goes through two Invoke lookups, so it relies on the
        /// source having a CharacterSkills field whose object has a Skills member.
        /// </summary>
        public BanditSystemCharacterObject(CharacterObject basicCharacterObject)
        {
                name = basicCharacterObject.Name;
                // The skill table is two levels deep: the character's MBCharacterSkills object,
                // then its Skills member, which answers GetPropertyValue for each skill.
                MBCharacterSkills SkillsDouble = (MBCharacterSkills)Invoke.GetFieldNotPublicPro(basicCharacterObject, "CharacterSkills");
                CharacterSkills skill = (CharacterSkills)Invoke.GetNotPublicPro(SkillsDouble, "Skills");
                hero = basicCharacterObject.HeroObject;
                // Only these nine skills are captured; any other skill on the source is not
                // stored.
                Crossbow = skill.GetPropertyValue(DefaultSkills.Crossbow);
                Bow = skill.GetPropertyValue(DefaultSkills.Bow);
                Medicine = skill.GetPropertyValue(DefaultSkills.Medicine);
                Throwing = skill.GetPropertyValue(DefaultSkills.Throwing);
                OneHanded = skill.GetPropertyValue(DefaultSkills.OneHanded);
                TwoHanded = skill.GetPropertyValue(DefaultSkills.TwoHanded);
                Polearm = skill.GetPropertyValue(DefaultSkills.Polearm);
                Riding = skill.GetPropertyValue(DefaultSkills.Riding);
                Athletics = skill.GetPropertyValue(DefaultSkills.Athletics);
                UpgradeTargets = basicCharacterObject.UpgradeTargets;
                UpgradeRequiresItemFromCategory = basicCharacterObject.UpgradeRequiresItemFromCategory;
                BodyPropertyRange = basicCharacterObject.BodyPropertyRange;

                Culture = basicCharacterObject.Culture;
                _occupation = basicCharacterObject.Occupation;
                _age = (float)basicCharacterObject.Age;
                StringId = basicCharacterObject.StringId;
                // A new roster is created under the source's StringId instead of reusing the
                // source's roster, so the write-back can fill it with this snapshot's equipment.
                _equipmentRoster = MBObjectManager.Instance.CreateObject<MBEquipmentRoster>(basicCharacterObject.StringId);
                // Civilian sets are dropped, so AllEquipments holds only battle equipment; if
                // every set is civilian, the list stays empty.
                List<Equipment> checkEquipment = basicCharacterObject.AllEquipments.Where((x) => !x.IsCivilian).ToList();
                foreach (Equipment equipment in checkEquipment) { AllEquipments.Add(equipment); }
                Level = basicCharacterObject.Level;
            }
        /// <summary>
        /// 对传入的BasicCharacterObject进行覆盖,使得村民变为土匪.
        /// </summary>
        /// <param name="basicCharacterObject"></param>
        public void getBasicCharacterObject(ref BasicCharacterObject basicCharacterObject)
        {
            // Renames the target first by calling its non-public SetName with the stored name.
            Invoke.InvokeNonPublicMethod(basicCharacterObject, "SetName", new object[] { name });
            // case1 starts true and is passed by ref to the Skills lookup; the refresh below runs
            // only if it is still true afterwards.
            bool case1 = true;
            MBCharacterSkills SkillsDouble = (MBCharacterSkills)Invoke.GetFieldNotPublicPro(basicCharacterObject, "CharacterSkills");
            CharacterSkills skill = (CharacterSkills)Invoke.GetNotPublicPro(SkillsDouble, "Skills",ref case1);
            // When the lookup succeeds, the stored skill fields are replaced by the target's
            // current values, so the nine skills written back below equal the target's own. The
            // values captured in the constructor are used only when case1 comes back false.
            if (case1)
            {
                Crossbow = skill.GetPropertyValue(DefaultSkills.Crossbow);
                Bow = skill.GetPropertyValue(DefaultSkills.Bow);
                Medicine = skill.GetPropertyValue(DefaultSkills.Medicine);
                Throwing = skill.GetPropertyValue(DefaultSkills.Throwing);
                OneHanded = skill.GetPropertyValue(DefaultSkills.OneHanded);
                TwoHanded = skill.GetPropertyValue(DefaultSkills.TwoHanded);
                Polearm = skill.GetPropertyValue(DefaultSkills.Polearm);
                Riding = skill.GetPropertyValue(DefaultSkills.Riding);
                Athletics = skill.GetPropertyValue(DefaultSkills.Athletics);
            }
            // A new CharacterSkills is filled from the stored fields and put into this object's
            // MBCharacterSkills, and that instance is then set onto the target.
            CharacterSkills characterSkill = new CharacterSkills();
            characterSkill.SetPropertyValue(DefaultSkills.Crossbow, Crossbow);
            characterSkill.SetPropertyValue(DefaultSkills.Bow, Bow);
            characterSkill.SetPropertyValue(DefaultSkills.Medicine, Medicine);
            characterSkill.SetPropertyValue(DefaultSkills.Throwing, Throwing);
            characterSkill.SetPropertyValue(DefaultSkills.OneHanded, OneHanded);
            characterSkill.SetPropertyValue(DefaultSkills.TwoHanded, TwoHanded);
            characterSkill.SetPropertyValue(DefaultSkills.Polearm, Polearm);
            characterSkill.SetPropertyValue(DefaultSkills.Riding, Riding);
            characterSkill.SetPropertyValue(DefaultSkills.Athletics, Athletics);
            Invoke.SetNotPublicPro(CharacterSkills, "Skills", characterSkill);

            Invoke.SetFieldNotPublicPro(basicCharacterObject, "CharacterSkills", CharacterSkills);
            // Upgrade targets, the upgrade item category, body range and occupation are replaced
            // with the values taken from the source character.
            Invoke.SetNotPublicPro(basicCharacterObject, "UpgradeTargets", UpgradeTargets);
            Invoke.SetNotPublicPro(basicCharacterObject, "UpgradeRequiresItemFromCategory", UpgradeRequiresItemFromCategory);
            Invoke.SetNotPublicPro(basicCharacterObject, "BodyPropertyRange", BodyPropertyRange);
            Invoke.SetFieldNotPublicPro(basicCharacterObject, "_occupation", _occupation);
            // The roster's equipment list is set before the roster is attached, so the target's
            // roster carries the stored non-civilian sets.
            Invoke.SetFieldNotPublicPro(_equipmentRoster, "_equipments", AllEquipments);
            Invoke.SetFieldNotPublicPro(basicCharacterObject, "_equipmentRoster", _equipmentRoster);
            // Level, age, id and culture go through public setters; after the StringId change the
            // target reports the source's id.
            basicCharacterObject.Level = Level;
            basicCharacterObject.Age = _age;
            basicCharacterObject.StringId = StringId;
            basicCharacterObject.Culture = Culture;
            // Linking the stored hero is the last step.
            Invoke.SetFieldNotPublicPro(basicCharacterObject, "_heroObject", hero);
        }
        /// <summary>
        /// 对抗议的CharacterObject进行覆盖,使得村民变为土匪
        /// </summary>
        /// <param name="basicCharacterObject"></param>
        public void getBasicCharacterObject(ref CharacterObject basicCharacterObject)
        {
            // Same steps as the BasicCharacterObject overload, applied to a CharacterObject; keep
            // the two in step when changing either.
            Invoke.InvokeNonPublicMethod(basicCharacterObject, "SetName", new object[] { name });
            bool case1 = true;
            MBCharacterSkills SkillsDouble = (MBCharacterSkills)Invoke.GetFieldNotPublicPro(basicCharacterObject, "CharacterSkills");
            CharacterSkills skill = (CharacterSkills)Invoke.GetNotPublicPro(SkillsDouble, "Skills", ref case1);
            // As in the other overload, a successful Skills lookup makes the written skills equal
            // the target's current ones.
            if (case1)
            {
                Crossbow = skill.GetPropertyValue(DefaultSkills.Crossbow);
                Bow = skill.GetPropertyValue(DefaultSkills.Bow);
                Medicine = skill.GetPropertyValue(DefaultSkills.Medicine);
                Throwing = skill.GetPropertyValue(DefaultSkills.Throwing);
                OneHanded = skill.GetPropertyValue(DefaultSkills.OneHanded);
                TwoHanded = skill.GetPropertyValue(DefaultSkills.TwoHanded);
                Polearm = skill.GetPropertyValue(DefaultSkills.Polearm);
                Riding = skill.GetPropertyValue(DefaultSkills.Riding);
                Athletics = skill.GetPropertyValue(DefaultSkills.Athletics);
            }
            CharacterSkills characterSkill = new CharacterSkills();
            characterSkill.SetPropertyValue(DefaultSkills.Crossbow, Crossbow);
            characterSkill.SetPropertyValue(DefaultSkills.Bow, Bow);
            characterSkill.SetPropertyValue(DefaultSkills.Medicine, Medicine);
            characterSkill.SetPropertyValue(DefaultSkills.Throwing, Throwing);
            characterSkill.SetPropertyValue(DefaultSkills.OneHanded, OneHanded);
            characterSkill.SetPropertyValue(DefaultSkills.TwoHanded, TwoHanded);
            characterSkill.SetPropertyValue(DefaultSkills.Polearm, Polearm);
            characterSkill.SetPropertyValue(DefaultSkills.Riding, Riding);
            characterSkill.SetPropertyValue(DefaultSkills.Athletics, Athletics);
            Invoke.SetNotPublicPro(CharacterSkills, "Skills", characterSkill);

            Invoke.SetFieldNotPublicPro(basicCharacterObject, "CharacterSkills", CharacterSkills);
            Invoke.SetNotPublicPro(basicCharacterObject, "UpgradeTargets", UpgradeTargets);
            Invoke.SetNotPublicPro(basicCharacterObject, "UpgradeRequiresItemFromCategory", UpgradeRequiresItemFromCategory);
            Invoke.SetNotPublicPro(basicCharacterObject, "BodyPropertyRange", BodyPropertyRange);
            Invoke.SetFieldNotPublicPro(basicCharacterObject, "_occupation", _occupation);
            // As above, the roster is filled before it is attached to the target.
            Invoke.SetFieldNotPublicPro(_equipmentRoster, "_equipments", AllEquipments);
            Invoke.SetFieldNotPublicPro(basicCharacterObject, "_equipmentRoster", _equipmentRoster);
            basicCharacterObject.Level = Level;
            basicCharacterObject.Age = _age;
            basicCharacterObject.StringId = StringId;
            basicCharacterObject.Culture = Culture;
            Invoke.SetFieldNotPublicPro(basicCharacterObject, "_heroObject", hero);
        }
    }
}
