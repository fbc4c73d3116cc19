/*
 * Builds a new troop by cloning the player culture's basic troop: a fresh CharacterObject is
 * filled from that troop's stored node, given the requested id, and then adjusted through
 * reflection helpers that read and write non-public members. Besides returning the new object,
 * CreateAgent stores its skill objects in this instance's CharacterSkills and skills fields.
 */
using BaseOverhaul.Utils;
using System.Collections.Generic;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;
using static ZenneLin.CreateMyWarband.Uitls.CreateMyWarbandBaseUitls;

namespace ZenneLin.CreateMyWarband.Datas
{
    public class CreateNewAgent
    {
        CharacterObject _origincharacterObject;
        CharacterObject _characterObject;
        public CharacterObject characterObject
        {
            set
            {
                _characterObject = value;
            }
            get
            {
                return _characterObject;
            }
        }
        public TaleWorlds.Localization.TextObject name;
        public CharacterSkills skills;
        public CharacterObject[] UpgradeTargets = new CharacterObject[1];
        public List<Equipment> AllEquipments = new List<Equipment>();
        public MBCharacterSkills CharacterSkills = new MBCharacterSkills();
        public ItemCategory UpgradeRequiresItemFromCategory;
        public Occupation _occupation;
        public MBEquipmentRoster _equipmentRoster;
        public float _age;
        public MBBodyProperty BodyPropertyRange;
        public CultureObject Culture;
        public string StringId;
        public int Level;
        public EquipmentElement[] _itemSlots;

        public CharacterObject CreateAgent(string id)
        {
            // Needs the player character to have a hero with a culture; that culture's basic troop
            // is the template.
            _origincharacterObject = CharacterObject.PlayerCharacter.HeroObject.Culture.BasicTroop;
            // This copy is read only at the end, as the source of upgrade targets and the upgrade
            // item category.
            CharacterObject characterObject2 = CharacterObject.CreateFrom(_origincharacterObject);
            CharacterObject characterObject = MBObjectManager.Instance.CreateObject<CharacterObject>();
            // CharacterObjectNode is indexed by the template troop, so the new object receives the
            // template's data under a new identity.
            characterObject.Deserialize(MBObjectManager.Instance, CharacterObjectNode[_origincharacterObject]);
            characterObject.StringId = id;
            MBEquipmentRoster Roster = (MBEquipmentRoster)Utils.Invoke.GetFieldNotPublicPro(characterObject, "_equipmentRoster");
            Utils.Invoke.SetNotPublicPro(characterObject, "Level", 26);
            // This local shadows the AllEquipments field, which stays unchanged.
            var AllEquipments = (List<Equipment>)Utils.Invoke.GetFieldNotPublicPro(Roster, "_equipments");
            // Throws if the template roster has no equipment sets; otherwise only the first set
            // survives.
            Equipment equipment = AllEquipments[0];
            AllEquipments.Clear();
            AllEquipments = new List<Equipment>() { equipment };
            Utils.Invoke.SetFieldNotPublicPro(Roster, "_equipments", AllEquipments);
            this.CharacterSkills = (MBCharacterSkills)Utils.Invoke.GetFieldNotPublicPro(characterObject, "CharacterSkills");
            this.skills = (CharacterSkills)Utils.Invoke.GetNotPublicPro(this.CharacterSkills, "Skills");
            // Both skill objects take the new id, matching the character's StringId.
            Utils.Invoke.SetNotPublicPro(this.CharacterSkills, "StringId", characterObject.StringId);
            Utils.Invoke.SetNotPublicPro(this.skills, "StringId", characterObject.StringId);
            Utils.Invoke.SetNotPublicPro(characterObject, "UpgradeTargets", characterObject2.UpgradeTargets);
            Utils.Invoke.SetNotPublicPro(characterObject, "UpgradeRequiresItemFromCategory", characterObject2.UpgradeRequiresItemFromCategory);
            return characterObject;
        }
    }
}
