/*
 * Backs the troop-editing screen for one entry of CreateMywarbandBaseDataList, chosen by id in the
 * constructor. The constructor and Updata copy that entry's character, name, skill points and
 * soldier price into bindable properties: a character preview, eight combat skills, and a one-item
 * list plus a label for each equipment slot. Skill buttons go through UpdateSkill, which swaps in
 * a rebuilt skill object and charges or refunds SkillPoints, and then call Updata. Equipment
 * buttons start CreateMyWarbandBaseBehaviors.UpgradeGear, whose dialogs change the character
 * later. Recruit sells troops at the Gold price, and Close stores the character and pops the
 * screen.
 */
using System;
using System.Linq;
using ZenneLin.CreateMyWarband.Behaviors;
using ZenneLin.CreateMyWarband.Datas;
using ZenneLin.CreateMyWarband.Uitls;
using ZenneLin.Utils;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.ViewModelCollection.Encyclopedia.Items;
using TaleWorlds.Core;
using TaleWorlds.Core.ViewModelCollection;
using TaleWorlds.Core.ViewModelCollection.Generic;
using TaleWorlds.Engine;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;
using TaleWorlds.ScreenSystem;

namespace ZenneLin.CreateMyWarband.ViewModels
{
    public class CreateMyWarbandBaseVM : ViewModel
    {
        #region private field

        private string _name;
        private float _percentage;
        private float _percentage2;
        private float _Widthpercentage;
        private string _equipmentText;
        private string _skillText;
        private CharacterViewModel _Character;
        private bool _playerCanChangeClanName;
        /// <summary>
        /// The data entry every method reads and edits: its CharacterObjectValue is the troop being
        /// built, and it also holds the Name, SkillPoints and Gold shown here. It is looked up once
        /// in the constructor and never reassigned.
        /// </summary>
        private CreateMyWarbandBaseDatas createMyWarbandBaseDatas;
        /// <summary>
        /// Bound list that the constructor and Updata fill with the same character three times.
        /// </summary>
        private MBBindingList<CharacterObject> characterObjectEnable = new MBBindingList<CharacterObject>();
        private MBBindingList<string> characterObjectEnableName = new MBBindingList<string>();

        /// <summary>
        /// Looks up the entry by id and copies its values into the bound properties. percentage and
        /// Widthpercentage used below already hold 0.2 and 0.3, because field initializers run
        /// before the constructor body.
        /// </summary>
        public CreateMyWarbandBaseVM(string id)
        {
            createMyWarbandBaseDatas = CreateMywarbandBaseDataList.Select(id);
            #region Description

            Name = createMyWarbandBaseDatas.Name;
            Character = new CharacterViewModel(CharacterViewModel.StanceTypes.None);
            // The preview view model is filled from the data entry's character. Updata builds a
            // new one instead of refilling this one.
            Character.FillFrom(createMyWarbandBaseDatas.CharacterObjectValue);
            CharacterObjectEnable.Add(createMyWarbandBaseDatas.CharacterObjectValue);
            CharacterObjectEnable.Add(createMyWarbandBaseDatas.CharacterObjectValue);
            CharacterObjectEnable.Add(createMyWarbandBaseDatas.CharacterObjectValue);
            EquipmentText = "装备";
            SkillText = "技能";
            // Skill points and gold are stored as text for binding. Recruit later parses Gold back
            // to an int.
            SkillPoints = createMyWarbandBaseDatas.SkillPoints.ToString();
            Gold = createMyWarbandBaseDatas.Gold.ToString();
            // Runs after Gold is set from the data entry, so a non-zero equipment value replaces
            // that figure with the computed per-soldier price.
            CalculateSoldierPrice();
            // Heights are fractions of the desktop height: with a 1080-pixel screen, Percentage =
            // 216 and Percentage2 = 864.
            Percentage = Screen.DesktopResolution.Y * percentage;
            Percentage2 = Screen.DesktopResolution.Y * (1 - percentage);
            // Width is the desktop width divided by 0.3: 1920 pixels gives about 6400.
            WidthPercentage = Screen.DesktopResolution.X * (1.0f / Widthpercentage);
            PlayerCanChangeClanName = true;
            AttributeText = "属性";
            // The skill rows are OneHanded, TwoHanded, Polearm, Bow, Crossbow, Throwing, Riding
            // and Athletics, in that order, each with the character's current value.
            Skills = new MBBindingList<EncyclopediaSkillVM>();
            Skills.Add(new EncyclopediaSkillVM(DefaultSkills.OneHanded, createMyWarbandBaseDatas.CharacterObjectValue.GetSkillValue(DefaultSkills.OneHanded)));
            Skills.Add(new EncyclopediaSkillVM(DefaultSkills.TwoHanded, createMyWarbandBaseDatas.CharacterObjectValue.GetSkillValue(DefaultSkills.TwoHanded)));
            Skills.Add(new EncyclopediaSkillVM(DefaultSkills.Polearm, createMyWarbandBaseDatas.CharacterObjectValue.GetSkillValue(DefaultSkills.Polearm)));
            Skills.Add(new EncyclopediaSkillVM(DefaultSkills.Bow, createMyWarbandBaseDatas.CharacterObjectValue.GetSkillValue(DefaultSkills.Bow)));
            Skills.Add(new EncyclopediaSkillVM(DefaultSkills.Crossbow, createMyWarbandBaseDatas.CharacterObjectValue.GetSkillValue(DefaultSkills.Crossbow)));
            Skills.Add(new EncyclopediaSkillVM(DefaultSkills.Throwing, createMyWarbandBaseDatas.CharacterObjectValue.GetSkillValue(DefaultSkills.Throwing)));
            Skills.Add(new EncyclopediaSkillVM(DefaultSkills.Riding, createMyWarbandBaseDatas.CharacterObjectValue.GetSkillValue(DefaultSkills.Riding)));
            Skills.Add(new EncyclopediaSkillVM(DefaultSkills.Athletics, createMyWarbandBaseDatas.CharacterObjectValue.GetSkillValue(DefaultSkills.Athletics)));
            // Each equipment slot is shown as a one-element list holding its item view model, plus
            // a parallel list holding one label. Weapons 1 to 4 read Equipment indexes 0 to 3.
            Weapon1 = new MBBindingList<CharacterEquipmentItemVM>();
            Weapon1.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[0].Item) );
            Weapon1Name = new MBBindingList<BindingListStringItem>();
            // An empty slot is labelled "空"; otherwise the label is the prefix plus the item name.
            Weapon1Name.Add(new BindingListStringItem("武器 1 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[0].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[0].Item.Name.ToString())));
            Weapon2 = new MBBindingList<CharacterEquipmentItemVM>();
            Weapon2.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[1].Item));
            Weapon2Name = new MBBindingList<BindingListStringItem>();
            Weapon2Name.Add(new BindingListStringItem("武器 2 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[1].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[1].Item.Name.ToString())));
            Weapon3 = new MBBindingList<CharacterEquipmentItemVM>();
            Weapon3.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[2].Item));
            Weapon3Name = new MBBindingList<BindingListStringItem>();
            Weapon3Name.Add(new BindingListStringItem("武器 3 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[2].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[2].Item.Name.ToString())));
            Weapon4 = new MBBindingList<CharacterEquipmentItemVM>();
            Weapon4.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[3].Item));
            Weapon4Name = new MBBindingList<BindingListStringItem>();
            Weapon4Name.Add(new BindingListStringItem("武器 4 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[3].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[3].Item.Name.ToString())));

            // Index 10 is shown as the mount. HasMount below follows the same slot.
            Mount = new MBBindingList<CharacterEquipmentItemVM>();
            Mount.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[10].Item));
            MountName = new MBBindingList<BindingListStringItem>();
            MountName.Add(new BindingListStringItem("坐骑 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[10].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[10].Item.Name.ToString())));
            HasMount = createMyWarbandBaseDatas.CharacterObjectValue.Equipment[10].Item == null ? false : true;
            // The armour slots read index 5 as helmet, 9 as cape, 6 as chest, 8 as gloves and 7 as
            // boots.
            Helmet = new MBBindingList<CharacterEquipmentItemVM>();
            Helmet.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[5].Item));
            HelmetName = new MBBindingList<BindingListStringItem>();
            HelmetName.Add(new BindingListStringItem("头盔 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[5].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[5].Item.Name.ToString())));
            Cape = new MBBindingList<CharacterEquipmentItemVM>();
            Cape.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[9].Item));
            CapeName = new MBBindingList<BindingListStringItem>();
            CapeName.Add(new BindingListStringItem("披肩 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[9].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[9].Item.Name.ToString())));
            Chest = new MBBindingList<CharacterEquipmentItemVM>();
            Chest.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[6].Item));
            ChestName = new MBBindingList<BindingListStringItem>();
            ChestName.Add(new BindingListStringItem("胸甲 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[6].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[6].Item.Name.ToString())));
            Gloves = new MBBindingList<CharacterEquipmentItemVM>();
            Gloves.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[8].Item));
            GlovesName = new MBBindingList<BindingListStringItem>();
            GlovesName.Add(new BindingListStringItem("手套 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[8].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[8].Item.Name.ToString())));
            Boots = new MBBindingList<CharacterEquipmentItemVM>();
            Boots.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[7].Item));
            BootsName = new MBBindingList<BindingListStringItem>();
            BootsName.Add(new BindingListStringItem("鞋子 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[7].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[7].Item.Name.ToString())));

            Mount = new MBBindingList<CharacterEquipmentItemVM>();
            Mount.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[10].Item));
            MountName = new MBBindingList<BindingListStringItem>();
            MountName.Add(new BindingListStringItem("坐骑 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[10].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[10].Item.Name.ToString())));

            // Index 11 is shown as the harness.
            Harness = new MBBindingList<CharacterEquipmentItemVM>();
            Harness.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[11].Item));
            HarnessName = new MBBindingList<BindingListStringItem>();
            HarnessName.Add(new BindingListStringItem("马具: " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[11].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[11].Item.Name.ToString())));
            #endregion
        }
        #endregion

        #region Override property

        /// <summary>
        /// Replacing the list raises a change notification only when the new list is a different
        /// instance. Updata edits the existing list in place instead.
        /// </summary>
        [DataSourceProperty]  
        public MBBindingList<CharacterObject> CharacterObjectEnable
        {
            get
            {
                return characterObjectEnable;
            }
            set
            {
                if (value != characterObjectEnable)
                {
                    characterObjectEnable = value;
                    OnPropertyChangedWithValue(value, "CharacterObjectEnable");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<string> CharacterObjectEnableName
        {
            get
            {
                return characterObjectEnableName;
            }
            set
            {
                if (value != characterObjectEnableName)
                {
                    characterObjectEnableName = value;
                    OnPropertyChangedWithValue(value, "CharacterObjectEnableName");
                }
            }
        }
        /// <summary>
        /// Updata assigns a new list on every refresh, so this setter raises the notification each
        /// time.
        /// </summary>
        [DataSourceProperty]
        public MBBindingList<EncyclopediaSkillVM> Skills
        {
            get
            {
                return _skills;
            }
            set
            {
                if (value != this._skills)
                {
                    this._skills = value;
                    base.OnPropertyChangedWithValue(value, "Skills");
                }
            }
        }

        /// <summary>
        /// Like the other setters here, it raises a change notification only when the value differs
        /// from the stored one.
        /// </summary>
        [DataSourceProperty]
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                if (value != this._name)
                {
                    this._name = value;
                    base.OnPropertyChangedWithValue(value, "Name");
                }
            }
        }

        [DataSourceProperty]
        public string EquipmentText
        {
            get => _equipmentText;
            set
            {
                if (value != this._equipmentText)
                {
                    this._equipmentText = value;
                    base.OnPropertyChangedWithValue(value, "EquipmentText");
                }
            }
        }

        [DataSourceProperty]
        public string SkillText
        {
            get => _skillText;
            set
            {
                if (value != this._skillText)
                {
                    this._skillText = value;
                    base.OnPropertyChangedWithValue(value, "SkillText");
                }
            }
        }

        /// <summary>
        /// The setter compares against the getter's value, which is the same stored field.
        /// </summary>
        [DataSourceProperty]
        public float Percentage
        {
            get => _percentage;
            set
            {
                if (value != this.Percentage)
                {
                    this._percentage = value;
                    base.OnPropertyChangedWithValue(value, "Percentage");
                }
            }
        }
        [DataSourceProperty]
        public float Percentage2
        {
            get => _percentage2;
            set
            {
                if (value != this.Percentage2)
                {
                    this._percentage2 = value;
                    base.OnPropertyChangedWithValue(value, "Percentage2");
                }
            }
        }

        [DataSourceProperty]
        public float WidthPercentage
        {
            get => _Widthpercentage;
            set
            {
                if (value != this.Percentage2)
                {
                    this._Widthpercentage = value;
                    base.OnPropertyChangedWithValue(value, "WidthPercentage");
                }
            }
        }

        /// <summary>
        /// Reference comparison: Updata creates a new CharacterViewModel each time, so every
        /// refresh notifies the UI.
        /// </summary>
        [DataSourceProperty]
        public CharacterViewModel Character
        {
            get => _Character;
            set
            {
                if (value != this.Character)
                {
                    this._Character = value;
                    base.OnPropertyChangedWithValue(value, "Character");
                }
            }
        }
        [DataSourceProperty]
        public bool PlayerCanChangeClanName
        {
            get => _playerCanChangeClanName;
            set
            {
                if (value != this._playerCanChangeClanName)
                {
                    this._playerCanChangeClanName = value;
                    base.OnPropertyChangedWithValue(value, "PlayerCanChangeClanName");
                }
            }
        }
        [DataSourceProperty]
        public string AttributeText
        {
            get => _attributeText;
            set
            {
                if (value != this._attributeText)
                {
                    this._attributeText = value;
                    base.OnPropertyChangedWithValue(value, "AttributeText");
                }
            }
        }

        /// <summary>
        /// Text form of createMyWarbandBaseDatas.SkillPoints. Updata sets it again after each skill
        /// change.
        /// </summary>
        [DataSourceProperty]
        public string SkillPoints
        {
            get => _skillPoints;
            set
            {
                if (value != this._skillPoints)
                {
                    this._skillPoints = value;
                    base.OnPropertyChangedWithValue(value, "SkillPoints");
                }
            }
        }

        #endregion

        #region MethodPart

        /// <summary>
        /// Stores the entered name on the data entry as a TextObject's string form, then rebuilds
        /// the bound values so Name shows the change.
        /// </summary>
        public void ModifyCharacter(string name)
        {
            createMyWarbandBaseDatas.Name = new TextObject(name).ToString();
            Updata();
        }
        /// <summary>
        /// Opens a text input dialog for the troop name. Its confirm button passes the typed string
        /// to ModifyCharacter; cancel has no action.
        /// </summary>
        public void ExecuteChangeClanName()
        {
            // These game text variables are set to 50 and 1 before the dialog is shown, so they
            // are in place when it opens.
            GameTexts.SetVariable("MAX_LETTER_COUNT", 50);
            GameTexts.SetVariable("MIN_LETTER_COUNT", 1);
           
            Action<string> applyAction = delegate (string name)
                {
                    ModifyCharacter(name);
                };
            var text = new TextObject("{=strCustomTroopSystemVM001}Change The name Of Troops");
            InformationManager.ShowTextInquiry(new TextInquiryData(text.ToString(), text.ToString(), true, true, new TextObject("{=strCustomTroopSystemVM002}Done").ToString(), new TextObject("{=strCustomTroopSystemVM003}Cancel").ToString(), applyAction, null, false, null, "", ""), false);
        }
        /// <summary>
        /// Rebuilds every bound value from the data entry. Skill, equipment and name changes call
        /// it so the screen matches the edited character.
        /// </summary>
        public void Updata()
        {
            Name = createMyWarbandBaseDatas.Name;
            Character = new CharacterViewModel(CharacterViewModel.StanceTypes.None);
            Character.FillFrom(createMyWarbandBaseDatas.CharacterObjectValue);
            EquipmentText = "装备";
            SkillText = "技能";
            // This list is emptied and refilled in place, so bindings to the existing instance see
            // the update.
            CharacterObjectEnable.Clear();
            CharacterObjectEnable.Add(createMyWarbandBaseDatas.CharacterObjectValue);
            CharacterObjectEnable.Add(createMyWarbandBaseDatas.CharacterObjectValue);
            CharacterObjectEnable.Add(createMyWarbandBaseDatas.CharacterObjectValue);
            Percentage = Screen.DesktopResolution.Y * percentage;
            Percentage2 = Screen.DesktopResolution.Y * (1 - percentage);
            WidthPercentage = Screen.DesktopResolution.X * (1.0f / Widthpercentage);
            PlayerCanChangeClanName = true;
            AttributeText = "属性";
            SkillPoints = createMyWarbandBaseDatas.SkillPoints.ToString();
            Gold = createMyWarbandBaseDatas.Gold.ToString();
            // Recalculated here so the price follows the current equipment after any change routed
            // through Updata, including equipment choices finished later in the behaviour's
            // dialogs.
            CalculateSoldierPrice();
            Skills = new MBBindingList<EncyclopediaSkillVM>();
            Skills.Add(new EncyclopediaSkillVM(DefaultSkills.OneHanded, createMyWarbandBaseDatas.CharacterObjectValue.GetSkillValue(DefaultSkills.OneHanded)));
            Skills.Add(new EncyclopediaSkillVM(DefaultSkills.TwoHanded, createMyWarbandBaseDatas.CharacterObjectValue.GetSkillValue(DefaultSkills.TwoHanded)));
            Skills.Add(new EncyclopediaSkillVM(DefaultSkills.Polearm, createMyWarbandBaseDatas.CharacterObjectValue.GetSkillValue(DefaultSkills.Polearm)));
            Skills.Add(new EncyclopediaSkillVM(DefaultSkills.Bow, createMyWarbandBaseDatas.CharacterObjectValue.GetSkillValue(DefaultSkills.Bow)));
            Skills.Add(new EncyclopediaSkillVM(DefaultSkills.Crossbow, createMyWarbandBaseDatas.CharacterObjectValue.GetSkillValue(DefaultSkills.Crossbow)));
            Skills.Add(new EncyclopediaSkillVM(DefaultSkills.Throwing, createMyWarbandBaseDatas.CharacterObjectValue.GetSkillValue(DefaultSkills.Throwing)));
            Skills.Add(new EncyclopediaSkillVM(DefaultSkills.Riding, createMyWarbandBaseDatas.CharacterObjectValue.GetSkillValue(DefaultSkills.Riding)));
            Skills.Add(new EncyclopediaSkillVM(DefaultSkills.Athletics, createMyWarbandBaseDatas.CharacterObjectValue.GetSkillValue(DefaultSkills.Athletics)));
            // Each slot list is cleared and then replaced with a new list, and the setter raises
            // the change notification for the new instance.
            Weapon1.Clear();
            Weapon1 = new MBBindingList<CharacterEquipmentItemVM>();
            Weapon1.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[0].Item));
            Weapon1Name.Clear();
            Weapon1Name = new MBBindingList<BindingListStringItem>();
            Weapon1Name.Add(new BindingListStringItem("武器 1 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[0].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[0].Item.Name.ToString())));
            Weapon2.Clear();
            Weapon2 = new MBBindingList<CharacterEquipmentItemVM>();
            Weapon2.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[1].Item));
            Weapon2Name.Clear();
            Weapon2Name = new MBBindingList<BindingListStringItem>();
            Weapon2Name.Add(new BindingListStringItem("武器 2 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[1].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[1].Item.Name.ToString())));
            Weapon3.Clear();
            Weapon3 = new MBBindingList<CharacterEquipmentItemVM>();
            Weapon3.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[2].Item));
            Weapon3Name.Clear();
            Weapon3Name = new MBBindingList<BindingListStringItem>();
            Weapon3Name.Add(new BindingListStringItem("武器 3 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[2].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[2].Item.Name.ToString())));
            Weapon4.Clear();
            Weapon4 = new MBBindingList<CharacterEquipmentItemVM>();
            Weapon4.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[3].Item));
            Weapon4Name.Clear();
            Weapon4Name = new MBBindingList<BindingListStringItem>();
            Weapon4Name.Add(new BindingListStringItem("武器 4 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[3].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[3].Item.Name.ToString())));

            Mount.Clear();
            Mount = new MBBindingList<CharacterEquipmentItemVM>();
            Mount.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[10].Item));
            MountName.Clear();
            MountName = new MBBindingList<BindingListStringItem>();
            MountName.Add(new BindingListStringItem("坐骑 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[10].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[10].Item.Name.ToString())));
            HasMount = createMyWarbandBaseDatas.CharacterObjectValue.Equipment[10].Item == null ? false : true;
            Helmet.Clear();
            Helmet = new MBBindingList<CharacterEquipmentItemVM>();
            Helmet.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[5].Item));
            HelmetName.Clear();
            HelmetName = new MBBindingList<BindingListStringItem>();
            HelmetName.Add(new BindingListStringItem("头盔 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[5].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[5].Item.Name.ToString())));
            Cape.Clear();
            Cape = new MBBindingList<CharacterEquipmentItemVM>();
            Cape.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[9].Item));
            CapeName.Clear();
            CapeName = new MBBindingList<BindingListStringItem>();
            CapeName.Add(new BindingListStringItem("披肩 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[9].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[9].Item.Name.ToString())));
            Chest.Clear();
            Chest = new MBBindingList<CharacterEquipmentItemVM>();
            Chest.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[6].Item));
            ChestName.Clear();
            ChestName = new MBBindingList<BindingListStringItem>();
            ChestName.Add(new BindingListStringItem("胸甲 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[6].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[6].Item.Name.ToString())));
            Gloves.Clear();
            Gloves = new MBBindingList<CharacterEquipmentItemVM>();
            Gloves.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[8].Item));
            GlovesName.Clear();
            GlovesName = new MBBindingList<BindingListStringItem>();
            GlovesName.Add(new BindingListStringItem("手套 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[8].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[8].Item.Name.ToString())));
            Boots.Clear();
            Boots = new MBBindingList<CharacterEquipmentItemVM>();
            Boots.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[7].Item));
            BootsName.Clear();
            BootsName = new MBBindingList<BindingListStringItem>();
            BootsName.Add(new BindingListStringItem("鞋子 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[7].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[7].Item.Name.ToString())));
            Mount.Clear();
            Mount = new MBBindingList<CharacterEquipmentItemVM>();
            Mount.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[10].Item));
            MountName.Clear();
            MountName = new MBBindingList<BindingListStringItem>();
            MountName.Add(new BindingListStringItem("坐骑 : " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[10].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[10].Item.Name.ToString())));
            Harness.Clear();
            Harness = new MBBindingList<CharacterEquipmentItemVM>();
            Harness.Add(new CharacterEquipmentItemVM(createMyWarbandBaseDatas.CharacterObjectValue.Equipment[11].Item));
            HarnessName.Clear();
            HarnessName = new MBBindingList<BindingListStringItem>();
            HarnessName.Add(new BindingListStringItem("马具: " + (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[11].Item == null ? "空" : createMyWarbandBaseDatas.CharacterObjectValue.Equipment[11].Item.Name.ToString())));
        }

        /// <summary>
        /// Hides the informations shown through MBInformationManager, such as hints.
        /// </summary>
        public void ExecuteEndHint()
        {
            MBInformationManager.HideInformations();
        }

        public delegate void setPropertyValue(SkillObject s,int x);
        /// <summary>
        /// Applies one skill step to characterObject. setlevel is +1 or -1 from the buttons. The
        /// limit passed on is the remaining SkillPoints when raising and the skill's current value
        /// when lowering. The new skill object is written into the character's non-public
        /// "CharacterSkills" through Invoke.SetFieldNotPublicPro.
        /// </summary>
        public void UpdateSkill(CharacterObject characterObject, SkillObject skillObject, int setlevel)
        {
            var isPlus = setlevel > 0 ? true : false;
            // The new skills object is created under the character's StringId and filled below,
            // and only then replaces the character's skills.
            MBCharacterSkills mb = MBObjectManager.Instance.CreateObject<MBCharacterSkills>(characterObject.StringId);
            if (isPlus)
            {
                // Raising is limited by the points left on the data entry, so with 0 points
                // nothing is raised.
                SkillPluAndMinus(mb, characterObject, skillObject, setlevel, createMyWarbandBaseDatas.SkillPoints);
            }
            else
            {
                // Lowering is limited by the current skill value, so a skill at 0 cannot go lower.
                SkillPluAndMinus(mb, characterObject, skillObject, setlevel, characterObject.GetSkillValue(skillObject));
            }
            Invoke.SetFieldNotPublicPro(characterObject, "CharacterSkills", mb);
        }
        /// <summary>
        /// Copies the eight combat skills into skills and then changes skillObject by 100, 5 or 1
        /// steps. The same amount is taken from SkillPoints, so a negative setlevel refunds points.
        /// value is the limit that each step size must fit inside.
        /// </summary>
        public void SkillPluAndMinus(MBCharacterSkills skills,CharacterObject characterObject,SkillObject skillObject, int setlevel,int value)
        {
            // Only these eight skills are copied from the character into the new object before the
            // change; the changed skill is then set from the character's current value plus the
            // step.
            skills.Skills.SetPropertyValue(DefaultSkills.Crossbow, characterObject.GetSkillValue(DefaultSkills.Crossbow));
            skills.Skills.SetPropertyValue(DefaultSkills.Bow, characterObject.GetSkillValue(DefaultSkills.Bow));
            skills.Skills.SetPropertyValue(DefaultSkills.Throwing, characterObject.GetSkillValue(DefaultSkills.Throwing));
            skills.Skills.SetPropertyValue(DefaultSkills.OneHanded, characterObject.GetSkillValue(DefaultSkills.OneHanded));
            skills.Skills.SetPropertyValue(DefaultSkills.TwoHanded, characterObject.GetSkillValue(DefaultSkills.TwoHanded));
            skills.Skills.SetPropertyValue(DefaultSkills.Polearm, characterObject.GetSkillValue(DefaultSkills.Polearm));
            skills.Skills.SetPropertyValue(DefaultSkills.Riding, characterObject.GetSkillValue(DefaultSkills.Riding));
            skills.Skills.SetPropertyValue(DefaultSkills.Athletics, characterObject.GetSkillValue(DefaultSkills.Athletics));
            // A limit of 0 changes nothing and charges nothing.
            if (value != 0)
            {
                //Special: holding Control, LControl to +/- 100
                if ((Input.IsKeyDown(InputKey.LeftControl) || Input.IsKeyDown(InputKey.RightControl)) && value > Math.Abs(setlevel * 100))
                {
                    // With Control held, the step of 100 is used only when value is strictly
                    // greater than 100. With 150 points, +100 leaves 50 points. With exactly 100
                    // points, the code falls through to the Shift check or the single step.
                    skills.Skills.SetPropertyValue(skillObject, characterObject.GetSkillValue(skillObject) + setlevel * 100);
                    createMyWarbandBaseDatas.SkillPoints -= setlevel * 100;
                }
                //Special: holding Shift, LShift to +/- 5
                else if ((Input.IsKeyDown(InputKey.LeftShift) || Input.IsKeyDown(InputKey.RightShift)) && value > Math.Abs(setlevel * 5))
                {
                    // The Shift step of 5 also needs value strictly above 5. A skill at 5 lowered
                    // with Shift drops by 1 instead.
                    skills.Skills.SetPropertyValue(skillObject, characterObject.GetSkillValue(skillObject) + setlevel * 5);
                    createMyWarbandBaseDatas.SkillPoints -= setlevel * 5;
                }
                else if (value >= Math.Abs(setlevel))
                {
                    // A single step needs value of at least 1. Lowering a skill at 30 gives 29 and
                    // returns 1 point, because SkillPoints -= -1.
                    skills.Skills.SetPropertyValue(skillObject, characterObject.GetSkillValue(skillObject) + setlevel);
                    createMyWarbandBaseDatas.SkillPoints -= setlevel;
                }
            }
        }
        #endregion

        #region Class-specific methods & properties

        /// <summary>
        /// Same test as the behaviour's isRanged: true when any of weapon slots 0 to 3 holds a bow
        /// or crossbow.
        /// </summary>
        private static bool isRanged(CharacterObject character)
        {
            for (int i = 0; i < 4; i++)
            {
                ItemObject item = character.Equipment[i].Item;
                if (item != null && (item.ItemType == ItemObject.ItemTypeEnum.Bow ||
                                     item.ItemType == ItemObject.ItemTypeEnum.Crossbow))
                    return true;
            }
            return false;
        }
        #endregion

        #region DereferencedMethodPart

        /// <summary>
        /// Sets the formation class, group number and private _isMounted and _isRanged flags of
        /// character, in the same order of cases as CreateMyWarbandBaseBehaviors.SetDefaultGroup.
        /// The mounted-only test reads slot 10 of the data entry's character, which is the object
        /// that Recruit and Close pass in.
        /// </summary>
        public void SetGroup(CharacterObject character)
        {
            if (isRanged(character) && character.Equipment[10].Item != null)
            {
                // Mounted Ranged
                typeof(CharacterObject).GetProperty("DefaultFormationClass").SetValue(character,FormationClass.HorseArcher,null);
                character.DefaultFormationGroup = 3;               
                Invoke.SetFieldNotPublicPro(character, "_isMounted", true);
                Invoke.SetFieldNotPublicPro(character, "_isRanged", true);
            }
            else if (createMyWarbandBaseDatas.CharacterObjectValue.Equipment[10].Item != null)
            {
                // Mounted Melee
                typeof(CharacterObject).GetProperty("DefaultFormationClass").SetValue(character, FormationClass.Cavalry, null);
                character.DefaultFormationGroup = 2;

                Invoke.SetFieldNotPublicPro(character, "_isMounted", true);
                Invoke.SetFieldNotPublicPro(character, "_isRanged", false);
            }
            else if (isRanged(character))
            {
                // Ranged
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
        /// <summary>
        /// Recruits copies of the edited troop into the main party. The player enters a count that
        /// must be a non-negative number, fit within the free party slots, and be affordable at
        /// Gold per soldier. The troop is reclassified first, so its formation matches its gear.
        /// </summary>
        public void Recruit()
        {
            SetGroup(createMyWarbandBaseDatas.CharacterObjectValue);
            // Free slots are LimitedPartySize minus TotalManCount. The dialog opens whenever that
            // difference is not zero, and the count entered is checked against it again inside the
            // callback.
            if (MobileParty.MainParty.LimitedPartySize - MobileParty.MainParty.MemberRoster.TotalManCount != 0)
            {
                InformationManager.ShowTextInquiry(new TextInquiryData("请输入您需要招兵的数量", "剩余可招兵数量：" + (MobileParty.MainParty.LimitedPartySize - MobileParty.MainParty.MemberRoster.TotalManCount).ToString() + " 每个兵所花钱数：" + Gold, true, true, "确定", "取消", new Action<string>(delegate (string s)
                {
                    int i = 0;
                    // Non-numeric or negative input gets the "enter a number" message. An input of
                    // 0 passes and recruits nobody at no cost.
                    if (int.TryParse(s, out i) && i >= 0)
                    {
                        // Total cost is the per-soldier price times the count: with Gold "25",
                        // entering 4 needs at least 100 gold.
                        if (Hero.MainHero.Gold >= int.Parse(Gold) * i)
                        {
                            if (MobileParty.MainParty.LimitedPartySize - MobileParty.MainParty.MemberRoster.TotalManCount >= i)
                            {
                                Hero.MainHero.Gold -= int.Parse(Gold) * i;
                                // Gold is deducted before the troops are added. The count is
                                // parsed again from the input string, which gives the same value
                                // as i.
                                Hero.MainHero.PartyBelongedTo.AddElementToMemberRoster(createMyWarbandBaseDatas.CharacterObjectValue, int.Parse(s), false);
                                MBInformationManager.AddQuickInformation(new TextObject("招聘成功，招聘了：" + int.Parse(s).ToString() + "个兵。花费：" + (int.Parse(Gold) * i).ToString() + "元"));
                            }
                            else
                                MBInformationManager.AddQuickInformation(new TextObject("您输入的招兵数量大于您部队的上限"));
                        }
                        else
                        {
                            // The message includes how many soldiers the current gold buys, by
                            // integer division: 90 gold at a price of 25 gives 3.
                            MBInformationManager.AddQuickInformation(new TextObject("您的钱不够招这么多兵,剩余钱数:" + Hero.MainHero.Gold.ToString() + "剩余钱可招聘人数：" + (Hero.MainHero.Gold / int.Parse(Gold)).ToString()));
                        }
                    }
                    else
                    {
                        MBInformationManager.AddQuickInformation(new TextObject("请您输入数字"));
                    }
                }), null, false, null, "", ""), false);
            }
            else
            {
                MBInformationManager.AddQuickInformation(new TextObject("您当前已经招满兵啦"));
            }
        }
        /// <summary>
        /// Reclassifies the troop, stores the "CreateMyWarband" character again in
        /// CreateMyWarbandDatas, then leaves the screen. SetGroup runs first, so the formation
        /// fields are set before the character is stored.
        /// </summary>
        public void Close()
        {
            SetGroup(createMyWarbandBaseDatas.CharacterObjectValue);
            //add character object into Datas
            CreateMyWarbandDatas.ADD(CreateMyWarbandDatas.createMyWarbandCharacterObject1, "CreateMyWarband", new CreateMyWarbandCharacterObject(CreateMywarbandBaseDataList.Select("CreateMyWarband").CharacterObjectValue));
            // Releases the game-state disable request held under this view model before the screen
            // is popped.
            Game.Current.GameStateManager.UnregisterActiveStateDisableRequest(this);
            ScreenManager.PopScreen();
        }

        /// <summary>
        /// Each skill button applies one step through UpdateSkill (+1 or -1, scaled by Shift or
        /// Control) and then calls Updata, so the skill rows and SkillPoints text are rebuilt.
        /// </summary>
        public void OneHandPlus()
        {
            UpdateSkill(createMyWarbandBaseDatas.CharacterObjectValue, DefaultSkills.OneHanded, 1);
            Updata();
        }
        public void OneHandMinus()
        {
            UpdateSkill(createMyWarbandBaseDatas.CharacterObjectValue, DefaultSkills.OneHanded, -1);
            Updata();
        }
        public void TwoHandPlus()
        {
            UpdateSkill(createMyWarbandBaseDatas.CharacterObjectValue, DefaultSkills.TwoHanded, 1);
            Updata();
        }
        public void TwoHandMinus()
        {
            UpdateSkill(createMyWarbandBaseDatas.CharacterObjectValue, DefaultSkills.TwoHanded, -1);
            Updata();
        }
        public void PolearmPlus()
        {
            UpdateSkill(createMyWarbandBaseDatas.CharacterObjectValue, DefaultSkills.Polearm, 1);
            Updata();
        }
        public void PolearmMinus()
        {
            UpdateSkill(createMyWarbandBaseDatas.CharacterObjectValue, DefaultSkills.Polearm, -1);
            Updata();
        }
        public void BowPlus()
        {
            UpdateSkill(createMyWarbandBaseDatas.CharacterObjectValue, DefaultSkills.Bow, 1);
            Updata();
        }
        public void BowMinus()
        {
            UpdateSkill(createMyWarbandBaseDatas.CharacterObjectValue, DefaultSkills.Bow, -1);
            Updata();
        }
        public void CrossbowPlus()
        {
            UpdateSkill(createMyWarbandBaseDatas.CharacterObjectValue, DefaultSkills.Crossbow, 1);
            Updata();
        }
        public void CrossbowMinus()
        {
            UpdateSkill(createMyWarbandBaseDatas.CharacterObjectValue, DefaultSkills.Crossbow, -1);
            Updata();
        }
        public void ThrowingPlus()
        {
            UpdateSkill(createMyWarbandBaseDatas.CharacterObjectValue, DefaultSkills.Throwing, 1);
            Updata();
        }
        public void ThrowingMinus()
        {
            UpdateSkill(createMyWarbandBaseDatas.CharacterObjectValue, DefaultSkills.Throwing, -1);
            Updata();
        }
        public void RidingPlus()
        {
            UpdateSkill(createMyWarbandBaseDatas.CharacterObjectValue, DefaultSkills.Riding, 1);
            Updata();
        }
        public void RidingMinus()
        {
            UpdateSkill(createMyWarbandBaseDatas.CharacterObjectValue, DefaultSkills.Riding, -1);

            Updata();
        }
        public void AthleticsPlus()
        {
            UpdateSkill(createMyWarbandBaseDatas.CharacterObjectValue, DefaultSkills.Athletics, 1);
            Updata();
        }
        public void AthleticsMinus()
        {
            UpdateSkill(createMyWarbandBaseDatas.CharacterObjectValue, DefaultSkills.Athletics, -1);

            Updata();
        }
        /// <summary>
        /// Per-soldier price: the sum of Item.Value over every filled slot of every battle set,
        /// divided by 100 and then by the number of battle sets, using integer division. With a
        /// total of 0, Gold keeps its previous text.
        /// </summary>
        public void CalculateSoldierPrice()
        {
            int price = 0;
            int equipmentCount = 0;
            CharacterObject character = createMyWarbandBaseDatas.CharacterObjectValue;
            var list = character.AllEquipments.Where((Equipment x) => !x.IsCivilian).ToList();
            foreach (Equipment equipment in list)
            {
                equipmentCount++;

                // Slot contents are read from the private _itemSlots array of each Equipment
                // through Invoke.GetFieldNotPublicPro.
                EquipmentElement[] _itemSlots = (EquipmentElement[]) Invoke.GetFieldNotPublicPro(equipment, "_itemSlots");
                foreach (EquipmentElement element in _itemSlots)
                {
                    if (!element.IsEmpty)
                    {
                        price += element.Item.Value;
                    }
                }
            }
            // Any non-zero total implies at least one battle set, so equipmentCount is at least 1
            // and the division below cannot divide by zero.
            if (price != 0)
            {
                // Example: two battle sets whose items total 3000 and 1000 give 4000 / 100 = 40,
                // then 40 / 2 = 20, so Gold becomes "20".
                Gold = (price / 100 / equipmentCount).ToString();
            }
        }

        /// <summary>
        /// Each Change button opens the behaviour's set-selection dialog for one slot and returns
        /// at once. The CalculateSoldierPrice call that follows therefore runs before the player
        /// chooses; the price after the change comes from the Updata triggered through the
        /// behaviour's update.
        /// </summary>
        public void ChangeWep1()
        {
            CreateMyWarbandBaseBehaviors.UpgradeGear(EquipmentIndex.WeaponItemBeginSlot, createMyWarbandBaseDatas.CharacterObjectValue);
            CalculateSoldierPrice();
        }
        public void ChangeWep2()
        {
            CreateMyWarbandBaseBehaviors.UpgradeGear(EquipmentIndex.Weapon1, createMyWarbandBaseDatas.CharacterObjectValue);
            CalculateSoldierPrice();
        }
        public void ChangeWep3()
        {
            CreateMyWarbandBaseBehaviors.UpgradeGear(EquipmentIndex.Weapon2, createMyWarbandBaseDatas.CharacterObjectValue);
            CalculateSoldierPrice();
        }
        public void ChangeWep4()
        {
            CreateMyWarbandBaseBehaviors.UpgradeGear(EquipmentIndex.Weapon3, createMyWarbandBaseDatas.CharacterObjectValue);
            CalculateSoldierPrice();
        }
        public void ChangeHelmet()
        {
            CreateMyWarbandBaseBehaviors.UpgradeGear(EquipmentIndex.Head, createMyWarbandBaseDatas.CharacterObjectValue);
            CalculateSoldierPrice();
        }
        public void ChangeCape()
        {
            CreateMyWarbandBaseBehaviors.UpgradeGear(EquipmentIndex.Cape, createMyWarbandBaseDatas.CharacterObjectValue);
            CalculateSoldierPrice();
        }
        public void ChangeChestArmor()
        {
            CreateMyWarbandBaseBehaviors.UpgradeGear(EquipmentIndex.Body, createMyWarbandBaseDatas.CharacterObjectValue);
            CalculateSoldierPrice();
        }
        public void ChangeGloves()
        {
            CreateMyWarbandBaseBehaviors.UpgradeGear(EquipmentIndex.Gloves, createMyWarbandBaseDatas.CharacterObjectValue);
            CalculateSoldierPrice();
        }
        public void ChangeBoots()
        {
            CreateMyWarbandBaseBehaviors.UpgradeGear(EquipmentIndex.Leg, createMyWarbandBaseDatas.CharacterObjectValue);
            CalculateSoldierPrice();
        }
        public void ChangeMount()
        {
            CreateMyWarbandBaseBehaviors.UpgradeGear(EquipmentIndex.Horse, createMyWarbandBaseDatas.CharacterObjectValue);
            CalculateSoldierPrice();
        }

        public void ChangeHarness()
        {
            CreateMyWarbandBaseBehaviors.UpgradeGear(EquipmentIndex.HorseHarness, createMyWarbandBaseDatas.CharacterObjectValue);
            CalculateSoldierPrice();
        }
        /// <summary>
        /// Index 0 shows the equipment tab and 1 the skill tab; any other index leaves both flags
        /// as they are.
        /// </summary>
        public void SetSelectedCategory(int index)
        {
            if (index == 0)
            {
                IsEquipmentSelected = true;
                IsSkillSelected = false;
            }
            else if (index == 1)
            {
                IsEquipmentSelected = false;
                IsSkillSelected = true;
            }
        }
        #endregion

        #region private field

        private bool _isEquipmentSelected = true;

        private bool _isSkillSelected = false;

        /// <summary>
        /// Fraction of the desktop height used for Percentage; Percentage2 gets the remaining 0.8.
        /// </summary>
        private float percentage = 0.2f;
        /// <summary>
        /// The desktop width is divided by this value to give WidthPercentage.
        /// </summary>
        private float Widthpercentage = 0.3f;
        #endregion

        #region Override Property

        /// <summary>
        /// Starts true with IsSkillSelected false, so the equipment tab is the one first shown.
        /// </summary>
        [DataSourceProperty]
        public bool IsEquipmentSelected
        {
            get
            {
                return this._isEquipmentSelected;
            }
            set
            {
                if (value == this._isEquipmentSelected)
                    return;
                this._isEquipmentSelected = value;
                base.OnPropertyChangedWithValue(value, "IsEquipmentSelected");
            }
        }
        [DataSourceProperty]
        public bool IsSkillSelected
        {
            get
            {
                return this._isSkillSelected;
            }
            set
            {
                if (value == this._isSkillSelected)
                    return;
                this._isSkillSelected = value;
                base.OnPropertyChangedWithValue(value, "IsSkillSelected");
            }
        }
        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Weapon1
        {
            get
            {
                return _weapons1;
            }
            set
            {
                if (value != this._weapons1)
                {
                    this._weapons1 = value;
                    base.OnPropertyChangedWithValue(value, "Weapon1");
                }
            }
        }

        /// <summary>
        /// The label list setters raise OnPropertyChanged with the name only, while the item list
        /// setters use OnPropertyChangedWithValue.
        /// </summary>
        [DataSourceProperty]
        public MBBindingList<BindingListStringItem> Weapon1Name
        {
            get
            {
                return _weapon1_name;
            }
            set
            {
                if (value != this._weapon1_name)
                {
                    this._weapon1_name = value;
                    base.OnPropertyChanged("Weapon1Name");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Weapon2
        {
            get
            {
                return _weapons2;
            }
            set
            {
                if (value != this._weapons2)
                {
                    this._weapons2 = value;
                    base.OnPropertyChangedWithValue(value, "Weapon2");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Weapon3
        {
            get
            {
                return _weapons3;
            }
            set
            {
                if (value != this._weapons3)
                {
                    this._weapons3 = value;
                    base.OnPropertyChangedWithValue(value, "Weapon3");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Weapon4
        {
            get
            {
                return _weapons4;
            }
            set
            {
                if (value != this._weapons4)
                {
                    this._weapons4 = value;
                    base.OnPropertyChangedWithValue(value, "Weapon4");
                }
            }
        }

        public MBBindingList<BindingListStringItem> Weapon2Name
        {
            get
            {
                return _weapon2_name;
            }
            set
            {
                if (value != this._weapon2_name)
                {
                    this._weapon2_name = value;
                    base.OnPropertyChanged("Weapon2Name");
                }
            }
        }

        public MBBindingList<BindingListStringItem> Weapon3Name
        {
            get
            {
                return _weapon3_name;
            }
            set
            {
                if (value != this._weapon3_name)
                {
                    this._weapon3_name = value;
                    base.OnPropertyChanged("Weapon3Name");
                }
            }
        }

        public MBBindingList<BindingListStringItem> Weapon4Name
        {
            get
            {
                return _weapon4_name;
            }
            set
            {
                if (value != this._weapon4_name)
                {
                    this._weapon4_name = value;
                    base.OnPropertyChanged("Weapon4Name");
                }
            }
        }

        /// <summary>
        /// Mount is assigned twice in both the constructor and Updata; the last assignment is the
        /// one left bound.
        /// </summary>
        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Mount
        {
            get
            {
                return _mount;
            }
            set
            {
                if (value != this._mount)
                {
                    this._mount = value;
                    base.OnPropertyChangedWithValue(value, "Mount");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Harness
        {
            get
            {
                return _harness;
            }
            set
            {
                if (value != this._harness)
                {
                    this._harness = value;
                    base.OnPropertyChangedWithValue(value, "Harness");
                }
            }
        }

        public MBBindingList<BindingListStringItem> MountName
        {
            get
            {
                return _mount_name;
            }
            set
            {
                if (value != this._mount_name)
                {
                    this._mount_name = value;
                    base.OnPropertyChanged("MountName");
                }
            }
        }

        public MBBindingList<BindingListStringItem> HarnessName
        {
            get
            {
                return _harness_name;
            }
            set
            {
                if (value != this._harness_name)
                {
                    this._harness_name = value;
                    base.OnPropertyChanged("HarnessName");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Helmet
        {
            get
            {
                return _helmet;
            }
            set
            {
                if (value != this._helmet)
                {
                    this._helmet = value;
                    base.OnPropertyChangedWithValue(value, "Helmet");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Cape
        {
            get
            {
                return _cape;
            }
            set
            {
                if (value != this._cape)
                {
                    this._cape = value;
                    base.OnPropertyChangedWithValue(value, "Cape");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Chest
        {
            get
            {
                return _chest;
            }
            set
            {
                if (value != this._chest)
                {
                    this._chest = value;
                    base.OnPropertyChangedWithValue(value, "Chest");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Gloves
        {
            get
            {
                return _gloves;
            }
            set
            {
                if (value != this._gloves)
                {
                    this._gloves = value;
                    base.OnPropertyChangedWithValue(value, "Gloves");
                }
            }
        }
        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Boots
        {
            get
            {
                return _boots;
            }
            set
            {
                if (value != this._boots)
                {
                    this._boots = value;
                    base.OnPropertyChangedWithValue(value, "Boots");
                }
            }
        }

        public MBBindingList<BindingListStringItem> HelmetName
        {
            get
            {
                return _helmet_name;
            }
            set
            {
                if (value != this._helmet_name)
                {
                    this._helmet_name = value;
                    base.OnPropertyChanged("HelmetName");
                }
            }
        }

        public MBBindingList<BindingListStringItem> CapeName
        {
            get
            {
                return _cape_name;
            }
            set
            {
                if (value != this._cape_name)
                {
                    this._cape_name = value;
                    base.OnPropertyChanged("CapeName");
                }
            }
        }

        public MBBindingList<BindingListStringItem> ChestName
        {
            get
            {
                return _chest_name;
            }
            set
            {
                if (value != this._chest_name)
                {
                    this._chest_name = value;
                    base.OnPropertyChanged("ChestName");
                }
            }
        }

        public MBBindingList<BindingListStringItem> GlovesName
        {
            get
            {
                return _gloves_name;
            }
            set
            {
                if (value != this._gloves_name)
                {
                    this._gloves_name = value;
                    base.OnPropertyChanged("GlovesName");
                }
            }
        }

        public MBBindingList<BindingListStringItem> BootsName
        {
            get
            {
                return _boots_name;
            }
            set
            {
                if (value != this._boots_name)
                {
                    this._boots_name = value;
                    base.OnPropertyChanged("BootsName");
                }
            }
        }

        /// <summary>
        /// True when Equipment slot 10 holds an item; set in the constructor and in Updata.
        /// </summary>
        [DataSourceProperty]
        public bool HasMount
        {
            get
            {
                return _hasMount;
            }
            set
            {
                if (value != this._hasMount)
                {
                    this._hasMount = value;
                    OnPropertyChangedWithValue(value, "HasMount");
                }
            }
        }

        /// <summary>
        /// Per-soldier price as text. Recruit parses it with int.Parse, so it has to stay a plain
        /// integer string.
        /// </summary>
        [DataSourceProperty]
        public string Gold
        {
            get
            {
                return _gold;
            }
            set
            {
                if (value != this._gold)
                {
                    this._gold = value;
                    OnPropertyChangedWithValue(value, "Gold");
                }
            }
        }
        #endregion

        #region PrivateField

        private string _attributeText;
        private MBBindingList<EncyclopediaSkillVM> _skills;
        /// <summary>
        /// Backing text for SkillPoints. The numeric points live on the data entry, and UpdateSkill
        /// charges or refunds them there.
        /// </summary>
        private string _skillPoints;
        private string _gold;

        private MBBindingList<CharacterEquipmentItemVM> _weapons1;

        private MBBindingList<BindingListStringItem> _weapon1_name;

        private MBBindingList<CharacterEquipmentItemVM> _weapons2;

        private MBBindingList<CharacterEquipmentItemVM> _weapons3;

        private MBBindingList<CharacterEquipmentItemVM> _weapons4;

        private MBBindingList<BindingListStringItem> _weapon2_name;

        private MBBindingList<BindingListStringItem> _weapon3_name;

        private MBBindingList<BindingListStringItem> _weapon4_name;

        private MBBindingList<CharacterEquipmentItemVM> _mount;

        private MBBindingList<CharacterEquipmentItemVM> _harness;

        private MBBindingList<BindingListStringItem> _mount_name;

        private MBBindingList<BindingListStringItem> _harness_name;

        private MBBindingList<CharacterEquipmentItemVM> _helmet;

        private MBBindingList<CharacterEquipmentItemVM> _cape;

        private MBBindingList<CharacterEquipmentItemVM> _chest;

        private MBBindingList<CharacterEquipmentItemVM> _gloves;

        private MBBindingList<CharacterEquipmentItemVM> _boots;

        private bool _hasMount;

        private MBBindingList<BindingListStringItem> _helmet_name;

        private MBBindingList<BindingListStringItem> _cape_name;

        private MBBindingList<BindingListStringItem> _chest_name;

        private MBBindingList<BindingListStringItem> _gloves_name;

        private MBBindingList<BindingListStringItem> _boots_name;

        #endregion
    }
}
