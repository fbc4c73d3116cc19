/*
 * Captures part of a CharacterObject in a form the TaleWorlds save system can store, and later
 * writes it back onto a character. The constructor reads the name, nine skills, formation class
 * and group, mounted and ranged flags and the equipment list, partly through reflection on
 * non-public members. getBasicCharacterObject rebuilds the skill container and the equipment
 * roster from those fields. MyUnit builds a new snapshot each time it saves and applies the stored
 * one when reading.
 */
using ZenneLin.Utils;

using System.Collections.Generic;

using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Localization;
using TaleWorlds.SaveSystem;

namespace ZenneLin.NewCreateMyWarband.MyWarbandUnit
{

    /// <summary>
    /// Each SaveableField number keys its field in stored games. Numbers must stay unique within
    /// the class and unchanged once saves exist.
    /// </summary>
    public class SaveCharacterObject
    {
        [SaveableField(0)]
        public TextObject name;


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
        [SaveableField(23)]
        public int SkillPoints;

       
        [SaveableField(4)]
        public List<Equipment> AllEquipments = new List<Equipment>();
       
        [SaveableField(24)]
        public FormationClass DefaultFormationClass;
       
        [SaveableField(5)]
        public MBEquipmentRoster _equipmentRoster = new MBEquipmentRoster();

        [SaveableField(25)]
        public bool _isMounted = false;
        [SaveableField(26)]
        public bool _isRanged = false;
        [SaveableField(27)]
        public int DefaultFormationGroup;


        public SaveCharacterObject( CharacterObject basicCharacterObject )
        {

            this.name = basicCharacterObject.Name;

            MBCharacterSkills MBCharacterSkills =(MBCharacterSkills)basicCharacterObject.GetFieldNotPublicPro("CharacterSkills");


            // Skills are read from the CharacterSkills container held by the character's skill
            // holder, and only these nine are kept.
            var counter = (CharacterSkills)MBCharacterSkills.GetNotPublicPro("Skills");

            this.Crossbow = counter.GetPropertyValue(DefaultSkills.Crossbow);
            this.Bow = counter.GetPropertyValue(DefaultSkills.Bow);
            this.Medicine = counter.GetPropertyValue(DefaultSkills.Medicine);
            this.Throwing = counter.GetPropertyValue(DefaultSkills.Throwing);
            this.OneHanded = counter.GetPropertyValue(DefaultSkills.OneHanded);
            this.TwoHanded = counter.GetPropertyValue(DefaultSkills.TwoHanded);
            this.Polearm = counter.GetPropertyValue(DefaultSkills.Polearm);
            this.Riding = counter.GetPropertyValue(DefaultSkills.Riding);
            this.Athletics = counter.GetPropertyValue(DefaultSkills.Athletics);


            this.DefaultFormationClass = basicCharacterObject.DefaultFormationClass;
            this.DefaultFormationGroup = basicCharacterObject.DefaultFormationGroup;

            this._isMounted = basicCharacterObject.IsMounted;
            this._isRanged = basicCharacterObject.IsRanged;
            this.AllEquipments = (List<Equipment>)((MBEquipmentRoster)basicCharacterObject.GetFieldNotPublicPro("_equipmentRoster")).GetFieldNotPublicPro("_equipments");

        }

        public void getBasicCharacterObject(ref CharacterObject basicCharacterObject )
        {
            basicCharacterObject.InvokeNonPublicMethod("SetName", name);
            
            // A fresh container is built and only the nine stored skills are set, so any other
            // skill value the character had is not carried over. The holder is then swapped in
            // whole.
            CharacterSkills Counter = new CharacterSkills();
            MBCharacterSkills MBCharacterSkills = new MBCharacterSkills();
            Counter.SetPropertyValue(DefaultSkills.Crossbow, Crossbow);
            Counter.SetPropertyValue(DefaultSkills.Bow, Bow);
            Counter.SetPropertyValue(DefaultSkills.Medicine, Medicine);
            Counter.SetPropertyValue(DefaultSkills.Throwing, Throwing);
            Counter.SetPropertyValue(DefaultSkills.OneHanded, OneHanded);
            Counter.SetPropertyValue(DefaultSkills.TwoHanded, TwoHanded);
            Counter.SetPropertyValue(DefaultSkills.Polearm, Polearm);
            Counter.SetPropertyValue(DefaultSkills.Riding, Riding);
            Counter.SetPropertyValue(DefaultSkills.Athletics, Athletics);
            MBCharacterSkills.SetNotPublicPro("Skills", Counter);
            basicCharacterObject.SetFieldNotPublicPro("CharacterSkills", MBCharacterSkills);

            List<Equipment> equipments = new List<Equipment>();

            Equipment equipment = new Equipment();

            // Only the first saved set is restored. With no saved sets a new Equipment(false) is
            // used instead, so the roster ends up with exactly one set either way.
            if ( AllEquipments.Count!=0)
            {
                equipments= new List<Equipment>(AllEquipments);
                equipment = equipments[0];
                equipments.Clear(); 
            }
            else
            {
                equipments = new List<Equipment>() { new Equipment(false) };
                equipment = equipments[0];
                equipments.Clear();
            }
            // The roster object held by this snapshot is reinitialized and attached to the
            // character on each call, so repeated restores reuse the same instance.
            this._equipmentRoster.Initialize();
            this._equipmentRoster.SetFieldNotPublicPro("_equipments", new List<Equipment>() { equipment });
            basicCharacterObject.SetFieldNotPublicPro("_equipmentRoster", _equipmentRoster);

            typeof(CharacterObject).GetProperty("DefaultFormationClass").SetValue(basicCharacterObject, DefaultFormationClass);

            basicCharacterObject.DefaultFormationGroup = DefaultFormationGroup;

            // The mounted and ranged flags are written straight from the values captured from
            // IsMounted and IsRanged when the snapshot was built.
            basicCharacterObject.SetFieldNotPublicPro("_isMounted", _isMounted);
            basicCharacterObject.SetFieldNotPublicPro("_isRanged", _isRanged);



        }





    }

}
