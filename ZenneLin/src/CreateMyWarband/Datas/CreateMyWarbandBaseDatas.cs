/*
 * Keeps a static registry of per-id warband records, keyed by string id. Each record holds a
 * level, plus skill points and gold that are both derived from that level through fixed tables,
 * and a character object that is either passed in or built by CreateNewAgent. Add always builds a
 * fresh record, so adding an id that already exists replaces its record. Select creates a missing
 * record at level 3. It also stores a CreateMyWarbandCharacterObject snapshot of that record's
 * character in CreateMyWarbandDatas.createMyWarbandCharacterObject1 under the same id.
 */
using HarmonyLib;
using ZenneLin.CreateMyWarband.Behaviors;
using ZenneLin.CreateMyWarband.Uitls;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Localization;
using TaleWorlds.ModuleManager;
using TaleWorlds.ObjectSystem;
using TaleWorlds.SaveSystem;

namespace ZenneLin.CreateMyWarband.Datas
{
    public static class CreateMywarbandBaseDataList
    {
        /// <summary>
        /// Single store shared by Add, Remove and Select, keyed by the record's id.
        /// </summary>
        [SaveableField(0)]
        public static Dictionary<string, CreateMyWarbandBaseDatas> _createMyWarbandBaseDataList = new Dictionary<string, CreateMyWarbandBaseDatas>();

        /// <summary>
        /// Both branches build a new record from Level, so an existing id gets a new record with a
        /// newly created character object, not an updated one.
        /// </summary>
        public static void Add(string id, int Level)
        {
            if (!_createMyWarbandBaseDataList.ContainsKey(id))
            {
                CreateMyWarbandBaseDatas data = new CreateMyWarbandBaseDatas(id, Level);
                _createMyWarbandBaseDataList.Add(id, data);
            }
            else
            {
                CreateMyWarbandBaseDatas data = new CreateMyWarbandBaseDatas(id, Level);
                _createMyWarbandBaseDataList[id] = data;
            }
        }
        /// <summary>
        /// A missing id is ignored by Dictionary.Remove. The snapshot stored under the same id in
        /// CreateMyWarbandDatas.createMyWarbandCharacterObject1 is left in place.
        /// </summary>
        public static void Remove(string id)
        {
            _createMyWarbandBaseDataList.Remove(id);
        }
        /// <summary>
        /// On a miss, the record is created at level 3, which gives 100 skill points and 90 gold. A
        /// snapshot of its character is then registered, so both dictionaries hold the id when this
        /// returns.
        /// </summary>
        public static CreateMyWarbandBaseDatas Select(string id)
        {
            if (_createMyWarbandBaseDataList.ContainsKey(id))
            {
                return _createMyWarbandBaseDataList[id];
            }
            else
            {
                Add(id, 3);
                // The inner Select finds the entry that Add just inserted, so it returns directly
                // instead of recursing. ADD overwrites any snapshot already stored under this id.
                CreateMyWarbandDatas.createMyWarbandCharacterObject1.ADD(id, new CreateMyWarbandCharacterObject(Select(id).CharacterObjectValue));
                return _createMyWarbandBaseDataList[id];
            }
        }
    }
    /// <summary>
    /// One warband entry: its id, a level with the skill points and gold derived from it, and the
    /// character object it describes.
    /// </summary>
    public class CreateMyWarbandBaseDatas
    {

        [SaveableField(0)]
        public string _name;
        [SaveableField(1)]
        public int Level;
        [SaveableField(2)]
        public int SkillPoints;
        [SaveableField(3)]
        public string Id;
        [SaveableField(4)]
        public CharacterObject CharacterObjectValue;
        [SaveableField(5)]
        public int Gold;

        /// <summary>
        /// Both accessors go through CharacterObjectValue, so they need it to be non-null. The
        /// setter reaches the character's non-public SetName through the reflection helper,
        /// wrapping the string in a new TextObject.
        /// </summary>
        public string Name
        {
            get
            {
                return CharacterObjectValue.Name.ToString();
            }
            set
            {
                ZenneLin.Utils.Invoke.InvokeNonPublicMethod(this.CharacterObjectValue, "SetName", new object[] { new TextObject(value) });
            }
        }
        private void UpData()
        {
            var sl = CharacterObjectValue.AllEquipments.Where(x => !x.IsCivilian).ToList();
        }
        /// <summary>
        /// Levels 1 to 6 map to 25, 50, 100, 120, 170 and 260. Every other value, including 0,
        /// negatives and 7 or more, gets 330.
        /// </summary>
        private void SetSkillPoints(int Level)
        {
            switch (Level)
            {
                case 1:
                    this.SkillPoints = 25;
                    break;
                case 2:
                    this.SkillPoints = 50;
                    break;
                case 3:
                    this.SkillPoints = 100;
                    break;
                case 4:
                    this.SkillPoints = 120;
                    break;
                case 5:
                    this.SkillPoints = 170;
                    break;
                case 6:
                    this.SkillPoints = 260;
                    break;
                default:
                    this.SkillPoints = 330;
                    break;
            }
        }
        /// <summary>
        /// Same shape as SetSkillPoints, but level 3 gives 90 gold instead of 100. Out-of-range
        /// levels again fall to the default of 330.
        /// </summary>
        private void SetGold(int Level)
        {
            switch (Level)
            {
                case 1:
                    this.Gold = 25;
                    break;
                case 2:
                    this.Gold = 50;
                    break;
                case 3:
                    this.Gold = 90;
                    break;
                case 4:
                    this.Gold = 120;
                    break;
                case 5:
                    this.Gold = 170;
                    break;
                case 6:
                    this.Gold = 260;
                    break;
                default:
                    this.Gold = 330;
                    break;
            }
        }

        /// <summary>
        /// Level is stored before the setters run because they are passed this.Level. For example,
        /// Level 5 yields 170 skill points and 170 gold.
        /// </summary>
        public CreateMyWarbandBaseDatas(string id, int Level, CharacterObject characterObjectValue)
        {
            this.Id = id;
            this.CharacterObjectValue = characterObjectValue;
            this.Level = Level;
            SetSkillPoints(this.Level);
            SetGold(this.Level);
            UpData();
        }
        /// <summary>
        /// Id must be assigned first because CreateAgent receives Id, not the id parameter.
        /// </summary>
        public CreateMyWarbandBaseDatas(string id, int Level)
        {
            this.Id = id;
            CreateNewAgent createNewAgent = new CreateNewAgent();
            this.CharacterObjectValue = createNewAgent.CreateAgent(Id);
            this.Level = Level;
            SetSkillPoints(this.Level);
            SetGold(this.Level);
            UpData();
        }
    }
}
