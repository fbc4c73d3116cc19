/*
 * Drives a troop-editing screen for the custom units held in GlobalsDatas.MyWarbandUnitBase. The
 * constructor picks the lowest-level unit and fills the bindable name, skill, equipment and label
 * properties from that unit's CharacterObject. Each user action runs in two steps. First it
 * changes the unit, through SkillChange, UpgradeGear or a rename. Then it refreshes the view, with
 * Updata for skills and names or CalculateSoldierPrice for gear. The per-soldier price is kept as
 * a string in Gold, and Recruit parses it to charge the player. Close sets the formation, saves
 * every enabled unit and then pops the screen.
 */
using ZenneLin.NewCreateMyWarband.Globals;
using ZenneLin.NewCreateMyWarband.Harmony;
using ZenneLin.NewCreateMyWarband.MyWarbandUnit;
using ZenneLin.NewCreateMyWarband.Screens;
using ZenneLin.Utils;
using System;
using System.Linq;
using System.Reflection;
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

namespace ZenneLin.NewCreateMyWarband.ViewModels
{
    /// <summary>
    /// View model bound to the screen's data source. MyWarbandUnitBase is the one unit being
    /// edited, and every handler below reads or changes that unit. The bindable lists are rebuilt
    /// from its CharacterObject each time Updata or the constructor runs.
    /// </summary>
    public class CreateMyWarbandBaseVM : ViewModel
    {
        /// <summary>
        /// Rebuilds the side list of selectable units. It creates one UnitViewModel for each unit
        /// whose EnableJudge returns true, and passes this view model into it. The constructor
        /// calls it, and so does every Updata, so the list follows any change in which units are
        /// enabled.
        /// </summary>
        public void Examination()
        {
            // The same MBBindingList instance is cleared and refilled instead of being replaced,
            // so the bound list sees item removals and additions rather than a property change.
            characterObjectEnable.Clear();
            foreach (MyWarbandUnitBase myWarbandUnitBase in GlobalsDatas.MyWarbandUnitBase)
            {
                if (myWarbandUnitBase.EnableJudge())
                {
                    characterObjectEnable.Add(new UnitViewModel(myWarbandUnitBase, this));
                    // IsCharacterObjectUpdata is called only on enabled units, after their view
                    // model has been added; disabled units are neither listed nor touched.
                    myWarbandUnitBase.IsCharacterObjectUpdata();
                }
            }
        }

        /// <summary>
        /// Fraction of the desktop height used for the upper layout value. With 0.2 and a
        /// 1080-pixel-high desktop, Percentage becomes 216 and Percentage2 becomes 864.
        /// </summary>
        private float percentage = 0.2f;

        /// <summary>
        /// Divisor for the width value. WidthPercentage is the desktop width times 1/0.3. For a
        /// 1920-pixel-wide desktop that gives about 6400, more than three times the screen width.
        /// </summary>
        private float Widthpercentage = 0.3f;

        private MBBindingList<EncyclopediaSkillVM> _skills = new MBBindingList<EncyclopediaSkillVM>();

        /// <summary>
        /// Backing list for CharacterObjectEnable. It is created once here and then only cleared
        /// and refilled by Examination.
        /// </summary>
        private MBBindingList<UnitViewModel> characterObjectEnable = new MBBindingList<UnitViewModel>();

        /// <summary>
        /// Starts true so the equipment category is the one shown when the screen opens;
        /// SetSelectedCategory switches between this flag and _isSkillSelected.
        /// </summary>
        private bool _isEquipmentSelected = true;

        private bool _isSkillSelected;

        private string _name;

        private float _percentage;

        private float _percentage2;

        private float _Widthpercentage;

        private string _equipmentText;

        private string _skillText;

        private CharacterViewModel _Character;

        private bool _playerCanChangeClanName;

        private string _attributeText;

        private string _skillPoints;

        private string _gold;

        private string _customTroopSelectBranch;

        private string _customTroopLevelString;

        private string _customTroopNameString;

        private string _customTroopCompleteString;

        private string _customTroopHireString;

        private string _customTroopWeaponString;

        private string _customTroopChangeString;

        private string _customTroopMountString;

        private string _customTroopArmorString;

        private string _customTroopIncreaseString;

        private string _customTroopDecreaseString;

        private string _customTroopSkillPoints;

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

        /// <summary>
        /// The unit currently being edited. The constructor sets it to the lowest-level global
        /// unit. It is read by Updata, the skill and gear handlers, SetGroup, Recruit and
        /// CalculateSoldierPrice, so it must not be null once construction finishes.
        /// </summary>
        public MyWarbandUnitBase MyWarbandUnitBase { get; set; }

        /// <summary>
        /// Like the other bindable properties below, the setter raises a change notification only
        /// when the new reference differs from the stored one. Assigning the same list instance
        /// again therefore does not refresh the view.
        /// </summary>
        [DataSourceProperty]
        public MBBindingList<UnitViewModel> CharacterObjectEnable
        {
            get => characterObjectEnable;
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
        public MBBindingList<EncyclopediaSkillVM> Skills
        {
            get => _skills;
            set
            {
                if (value != _skills)
                {
                    _skills = value;
                    OnPropertyChangedWithValue(value, "Skills");
                }
            }
        }

        [DataSourceProperty]
        public string Name
        {
            get => _name;
            set
            {
                if (value != _name)
                {
                    _name = value;
                    OnPropertyChangedWithValue(value, "Name");
                }
            }
        }

        [DataSourceProperty]
        public string EquipmentText
        {
            get => _equipmentText;
            set
            {
                if (!(value == _equipmentText))
                {
                    _equipmentText = value;
                    OnPropertyChangedWithValue(value, "EquipmentText");
                }
            }
        }

        [DataSourceProperty]
        public string SkillText
        {
            get => _skillText;
            set
            {
                if (!(value == _skillText))
                {
                    _skillText = value;
                    OnPropertyChangedWithValue(value, "SkillText");
                }
            }
        }

        [DataSourceProperty]
        public float Percentage
        {
            get => _percentage;
            set
            {
                // The comparison goes through the Percentage getter, which returns _percentage, so
                // the effect matches comparing against the field directly.
                if (value != Percentage)
                {
                    _percentage = value;
                    OnPropertyChangedWithValue(value, "Percentage");
                }
            }
        }

        [DataSourceProperty]
        public float Percentage2
        {
            get => _percentage2;
            set
            {
                if (value != Percentage2)
                {
                    _percentage2 = value;
                    OnPropertyChangedWithValue(value, "Percentage2");
                }
            }
        }

        [DataSourceProperty]
        public float WidthPercentage
        {
            get => _Widthpercentage;
            set
            {
                if (value != _Widthpercentage)
                {
                    _Widthpercentage = value;
                    OnPropertyChangedWithValue(value, "WidthPercentage");
                }
            }
        }

        [DataSourceProperty]
        public CharacterViewModel Character
        {
            get => _Character;
            set
            {
                if (value != Character)
                {
                    _Character = value;
                    OnPropertyChangedWithValue(value, "Character");
                }
            }
        }

        [DataSourceProperty]
        public bool PlayerCanChangeClanName
        {
            get => _playerCanChangeClanName;
            set
            {
                if (value != _playerCanChangeClanName)
                {
                    _playerCanChangeClanName = value;
                    OnPropertyChangedWithValue(value, "PlayerCanChangeClanName");
                }
            }
        }

        [DataSourceProperty]
        public string AttributeText
        {
            get => _attributeText;
            set
            {
                if (!(value == _attributeText))
                {
                    _attributeText = value;
                    OnPropertyChangedWithValue(value, "AttributeText");
                }
            }
        }

        [DataSourceProperty]
        public string SkillPoints
        {
            get => _skillPoints;
            set
            {
                if (!(value == _skillPoints))
                {
                    _skillPoints = value;
                    OnPropertyChangedWithValue(value, "SkillPoints");
                }
            }
        }

        [DataSourceProperty]
        public string CustomTroopSelectBranch
        {
            get => _customTroopSelectBranch;
            set
            {
                if (value != _customTroopSelectBranch)
                {
                    _customTroopSelectBranch = value;
                    OnPropertyChangedWithValue(value, "CustomTroopSelectBranch");
                }
            }
        }

        [DataSourceProperty]
        public string CustomTroopLevelString
        {
            get => _customTroopLevelString;
            set
            {
                if (value != _customTroopLevelString)
                {
                    _customTroopLevelString = value;
                    OnPropertyChangedWithValue(value, "CustomTroopLevelString");
                }
            }
        }

        [DataSourceProperty]
        public string CustomTroopNameString
        {
            get => _customTroopNameString;
            set
            {
                if (value != _customTroopNameString)
                {
                    _customTroopNameString = value;
                    OnPropertyChangedWithValue(value, "CustomTroopNameString");
                }
            }
        }

        [DataSourceProperty]
        public string CustomTroopCompleteString
        {
            get => _customTroopCompleteString;
            set
            {
                if (value != _customTroopCompleteString)
                {
                    _customTroopCompleteString = value;
                    OnPropertyChangedWithValue(value, "CustomTroopCompleteString");
                }
            }
        }

        [DataSourceProperty]
        public string CustomTroopHireString
        {
            get => _customTroopHireString;
            set
            {
                if (value != _customTroopHireString)
                {
                    _customTroopHireString = value;
                    OnPropertyChangedWithValue(value, "CustomTroopHireString");
                }
            }
        }

        [DataSourceProperty]
        public string CustomTroopWeaponString
        {
            get => _customTroopWeaponString;
            set
            {
                if (value != _customTroopWeaponString)
                {
                    _customTroopWeaponString = value;
                    OnPropertyChangedWithValue(value, "CustomTroopWeaponString");
                }
            }
        }

        [DataSourceProperty]
        public string CustomTroopChangeString
        {
            get => _customTroopChangeString;
            set
            {
                if (value != _customTroopChangeString)
                {
                    _customTroopChangeString = value;
                    OnPropertyChangedWithValue(value, "CustomTroopChangeString");
                }
            }
        }

        [DataSourceProperty]
        public string CustomTroopMountString
        {
            get => _customTroopMountString;
            set
            {
                if (value != _customTroopMountString)
                {
                    _customTroopMountString = value;
                    OnPropertyChangedWithValue(value, "CustomTroopMountString");
                }
            }
        }

        [DataSourceProperty]
        public string CustomTroopArmorString
        {
            get => _customTroopArmorString;
            set
            {
                if (value != _customTroopArmorString)
                {
                    _customTroopArmorString = value;
                    OnPropertyChangedWithValue(value, "CustomTroopArmorString");
                }
            }
        }

        [DataSourceProperty]
        public string CustomTroopIncreaseString
        {
            get => _customTroopIncreaseString;
            set
            {
                if (value != _customTroopIncreaseString)
                {
                    _customTroopIncreaseString = value;
                    OnPropertyChangedWithValue(value, "CustomTroopIncreaseString");
                }
            }
        }

        [DataSourceProperty]
        public string CustomTroopDecreaseString
        {
            get => _customTroopDecreaseString;
            set
            {
                if (value != _customTroopDecreaseString)
                {
                    _customTroopDecreaseString = value;
                    OnPropertyChangedWithValue(value, "CustomTroopDecreaseString");
                }
            }
        }

        [DataSourceProperty]
        public string CustomTroopSkillPoints
        {
            get => _customTroopSkillPoints;
            set
            {
                if (value != _customTroopSkillPoints)
                {
                    _customTroopSkillPoints = value;
                    OnPropertyChangedWithValue(value, "CustomTroopSkillPoints");
                }
            }
        }

        /// <summary>
        /// Stores the entered text as the unit's name after passing it through a TextObject. It
        /// then runs Updata so that Name, the character preview and every other bound value are
        /// rebuilt from the unit.
        /// </summary>
        public void ModifyCharacter(string name)
        {
            MyWarbandUnitBase.Name = new TextObject(name).ToString();
            Updata();
        }

        public void ExecuteChangeClanName()
        {
            // These GameTexts variables are set before the text inquiry opens, so the prompt can
            // use a limit of 1 to 50 letters.
            GameTexts.SetVariable("MAX_LETTER_COUNT", 50);
            GameTexts.SetVariable("MIN_LETTER_COUNT", 1);
            var textObject = new TextObject("{=strCustomTroopSystemVM001}Change the name of troops");
            var textObject2 = new TextObject("{=strCustomTroopSystemVM002}Done");
            var textObject3 = new TextObject("{=strCustomTroopSystemVM003}Cancel");
            // The same localized text serves as both title and body. Confirming passes the typed
            // string to ModifyCharacter, and the cancel action is null, so cancelling changes
            // nothing.
            InformationManager.ShowTextInquiry(new TextInquiryData(textObject.ToString(), textObject.ToString(), true,
                true, textObject2.ToString(), textObject3.ToString(), delegate (string name) { ModifyCharacter(name); }, null,
                false, null));
        }

        /// <summary>
        /// Full refresh of the bound state from MyWarbandUnitBase. It runs after a rename, after
        /// each skill step and when the skill category is selected. It rebuilds the unit list, the
        /// preview, the labels, the layout values, skill points, the soldier price, the eight skill
        /// rows and one single-item list plus one label for each shown equipment slot.
        /// </summary>
        public void Updata()
        {
            // Examination runs first so the side list reflects the unit's state after the change
            // that triggered this refresh.
            Examination();
            Name = MyWarbandUnitBase.Name;
            // A new CharacterViewModel is created on every refresh. Because the reference always
            // differs, the Character setter always raises its notification and the preview reloads
            // from the current CharacterObject.
            Character = new CharacterViewModel(CharacterViewModel.StanceTypes.None);
            Character.FillFrom(MyWarbandUnitBase.CharacterObject);
            var textObject = new TextObject("{=strCustomTroopSystemVM004}Equipment");
            var textObject2 = new TextObject("{=strCustomTroopSystemVM005}Skills");
            var textObject3 = new TextObject("{=strCustomTroopSystemVM006}Attribute");
            var textObject4 = new TextObject("{=strCustomTroopSystemVM007}Weapon 1 : ");
            var textObject5 = new TextObject("{=strCustomTroopSystemVM008}Weapon 2 : ");
            var textObject6 = new TextObject("{=strCustomTroopSystemVM009}Weapon 3 : ");
            var textObject7 = new TextObject("{=strCustomTroopSystemVM010}Weapon 4 : ");
            var textObject8 = new TextObject("{=strCustomTroopSystemVM011}Mount : ");
            var textObject9 = new TextObject("{=strCustomTroopSystemVM012}Head Armor : ");
            var textObject10 = new TextObject("{=strCustomTroopSystemVM013}Cape : ");
            var textObject11 = new TextObject("{=strCustomTroopSystemVM014}Body Armor : ");
            var textObject12 = new TextObject("{=strCustomTroopSystemVM015}Hand Armor : ");
            var textObject13 = new TextObject("{=strCustomTroopSystemVM016}Foot Armor : ");
            var textObject14 = new TextObject("{=strCustomTroopSystemVM017}Horse Harness : ");
            var textObject15 = new TextObject("{=strCustomTroopSystemVM018}Nothing");
            EquipmentText = textObject.ToString();
            SkillText = textObject2.ToString();
            // Layout values come from the desktop resolution each time. On a 1920x1080 desktop the
            // height split is 216 and 864, and the width value is 1920 / 0.3, about 6400.
            Percentage = Screen.DesktopResolution.Y * percentage;
            Percentage2 = Screen.DesktopResolution.Y * (1f - percentage);
            WidthPercentage = Screen.DesktopResolution.X * (1f / Widthpercentage);
            PlayerCanChangeClanName = true;
            AttributeText = textObject3.ToString();
            SkillPoints = MyWarbandUnitBase.SkillPoints.ToString();
            // Gold is reset to "0" and then immediately recomputed by CalculateSoldierPrice from
            // the unit's current battle equipment.
            Gold = "0";
            CalculateSoldierPrice();
            // Eight skill rows, in a fixed order from one-handed to athletics, each holding the
            // character's current value for that skill. A new list is assigned, so the setter's
            // reference check always fires.
            Skills = new MBBindingList<EncyclopediaSkillVM>
            {
                new EncyclopediaSkillVM(DefaultSkills.OneHanded,
                    MyWarbandUnitBase.CharacterObject.GetSkillValue(DefaultSkills.OneHanded)),
                new EncyclopediaSkillVM(DefaultSkills.TwoHanded,
                    MyWarbandUnitBase.CharacterObject.GetSkillValue(DefaultSkills.TwoHanded)),
                new EncyclopediaSkillVM(DefaultSkills.Polearm,
                    MyWarbandUnitBase.CharacterObject.GetSkillValue(DefaultSkills.Polearm)),
                new EncyclopediaSkillVM(DefaultSkills.Bow,
                    MyWarbandUnitBase.CharacterObject.GetSkillValue(DefaultSkills.Bow)),
                new EncyclopediaSkillVM(DefaultSkills.Crossbow,
                    MyWarbandUnitBase.CharacterObject.GetSkillValue(DefaultSkills.Crossbow)),
                new EncyclopediaSkillVM(DefaultSkills.Throwing,
                    MyWarbandUnitBase.CharacterObject.GetSkillValue(DefaultSkills.Throwing)),
                new EncyclopediaSkillVM(DefaultSkills.Riding,
                    MyWarbandUnitBase.CharacterObject.GetSkillValue(DefaultSkills.Riding)),
                new EncyclopediaSkillVM(DefaultSkills.Athletics,
                    MyWarbandUnitBase.CharacterObject.GetSkillValue(DefaultSkills.Athletics))
            };
            // The old list is emptied before a new one is assigned, so anything still holding the
            // previous list sees it empty. The setter then notifies because the reference changed.
            Weapon1.Clear();
            Weapon1 = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[0].Item)
            };
            Weapon1Name.Clear();
            // Label text is the slot prefix plus the item's name, or the localized "Nothing" when
            // the slot is empty. For an empty first weapon slot the label reads "Weapon 1 :
            // Nothing".
            Weapon1Name = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject4.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[0].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[0].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            Weapon2.Clear();
            Weapon2 = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[1].Item)
            };
            Weapon2Name.Clear();
            Weapon2Name = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject5.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[1].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[1].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            Weapon3.Clear();
            Weapon3 = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[2].Item)
            };
            Weapon3Name.Clear();
            Weapon3Name = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject6.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[2].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[2].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            Weapon4.Clear();
            Weapon4 = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[3].Item)
            };
            Weapon4Name.Clear();
            Weapon4Name = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject7.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[3].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[3].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            // Slot 10 holds the mount. The item view model and its label are built the same way as
            // for the weapon slots.
            Mount.Clear();
            Mount = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[10].Item)
            };
            MountName.Clear();
            MountName = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject8.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[10].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[10].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            // HasMount follows whether slot 10 holds an item, so bound controls tied to it, such
            // as harness-related parts of the view, can react when a horse is added or removed.
            if (MyWarbandUnitBase.CharacterObject.Equipment[10].Item == null)
            {
                HasMount = false;
            }
            else
            {
                HasMount = true;
            }

            // Armor slots use fixed indexes: 5 head, 9 cape, 6 body, 8 gloves, 7 feet. Slot 4 is
            // not shown on this screen.
            Helmet.Clear();
            Helmet = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[5].Item)
            };
            HelmetName.Clear();
            HelmetName = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject9.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[5].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[5].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            Cape.Clear();
            Cape = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[9].Item)
            };
            CapeName.Clear();
            CapeName = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject10.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[9].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[9].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            Chest.Clear();
            Chest = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[6].Item)
            };
            ChestName.Clear();
            ChestName = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject11.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[6].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[6].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            Gloves.Clear();
            Gloves = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[8].Item)
            };
            GlovesName.Clear();
            GlovesName = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject12.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[8].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[8].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            Boots.Clear();
            Boots = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[7].Item)
            };
            BootsName.Clear();
            BootsName = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject13.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[7].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[7].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            Mount.Clear();
            Mount = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[10].Item)
            };
            MountName.Clear();
            MountName = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject8.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[10].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[10].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            // Slot 11 holds the horse harness. It is displayed whether or not a mount is equipped.
            Harness.Clear();
            Harness = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[11].Item)
            };
            HarnessName.Clear();
            HarnessName = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject14.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[11].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[11].Item.Name.ToString()
                    : textObject15.ToString()))
            };
        }

        /// <summary>
        /// Sets up the screen's initial state. It chooses the unit with the lowest level, fills the
        /// static labels, and then builds the same bound values that Updata rebuilds.
        /// GlobalsDatas.MyWarbandUnitBase must hold at least one unit, because index 0 is read
        /// unconditionally.
        /// </summary>
        public CreateMyWarbandBaseVM()
        {
            Examination();
            MyWarbandUnitBase = GlobalsDatas.MyWarbandUnitBase[0];
            foreach (var myWarbandUnitBase in GlobalsDatas.MyWarbandUnitBase)
            {
                // Only a strictly lower level replaces the current pick, so among units with equal
                // levels the earliest one in the list wins. For levels 11, 6 and 6, the second
                // unit is chosen.
                if (MyWarbandUnitBase.CharacterObject.Level > myWarbandUnitBase.CharacterObject.Level)
                {
                    MyWarbandUnitBase = myWarbandUnitBase;
                }
            }

            Name = MyWarbandUnitBase.Name;
            Character = new CharacterViewModel(CharacterViewModel.StanceTypes.None);
            Character.FillFrom(MyWarbandUnitBase.CharacterObject);
            var textObject = new TextObject("{=strCustomTroopSystemVM004}Equipment");
            var textObject2 = new TextObject("{=strCustomTroopSystemVM005}Skills");
            var textObject3 = new TextObject("{=strCustomTroopSystemVM006}Attribute");
            var textObject4 = new TextObject("{=strCustomTroopSystemVM007}Weapon 1 : ");
            var textObject5 = new TextObject("{=strCustomTroopSystemVM008}Weapon 2 : ");
            var textObject6 = new TextObject("{=strCustomTroopSystemVM009}Weapon 3 : ");
            var textObject7 = new TextObject("{=strCustomTroopSystemVM010}Weapon 4 : ");
            var textObject8 = new TextObject("{=strCustomTroopSystemVM011}Mount : ");
            var textObject9 = new TextObject("{=strCustomTroopSystemVM012}Head Armor : ");
            var textObject10 = new TextObject("{=strCustomTroopSystemVM013}Cape : ");
            var textObject11 = new TextObject("{=strCustomTroopSystemVM014}Body Armor : ");
            var textObject12 = new TextObject("{=strCustomTroopSystemVM015}Hand Armor : ");
            var textObject13 = new TextObject("{=strCustomTroopSystemVM016}Foot Armor : ");
            var textObject14 = new TextObject("{=strCustomTroopSystemVM017}Horse Harness : ");
            var textObject15 = new TextObject("{=strCustomTroopSystemVM018}Nothing");
            var textObject16 = new TextObject("{=strXmlText001}Branch select");
            // These label strings are written straight into their backing fields, without change
            // notifications. They are set only here and are not touched by Updata.
            _customTroopSelectBranch = textObject16.ToString();
            var textObject17 = new TextObject("{=strXmlText002}Level:");
            _customTroopLevelString = textObject17.ToString();
            var textObject18 = new TextObject("{=strXmlText003}Name:");
            _customTroopNameString = textObject18.ToString();
            var textObject19 = new TextObject("{=strXmlText004}Done");
            _customTroopCompleteString = textObject19.ToString();
            var textObject20 = new TextObject("{=strXmlText005}Recruit");
            _customTroopHireString = textObject20.ToString();
            var textObject21 = new TextObject("{=strXmlText006}Weapon");
            _customTroopWeaponString = textObject21.ToString();
            var textObject22 = new TextObject("{=strXmlText007}Change");
            _customTroopChangeString = textObject22.ToString();
            var textObject23 = new TextObject("{=strXmlText008}Mount");
            _customTroopMountString = textObject23.ToString();
            var textObject24 = new TextObject("{=strXmlText009}Armor");
            _customTroopArmorString = textObject24.ToString();
            var textObject25 = new TextObject("{=strXmlText010}Increase");
            _customTroopIncreaseString = textObject25.ToString();
            var textObject26 = new TextObject("{=strXmlText011}Decrease");
            _customTroopDecreaseString = textObject26.ToString();
            var textObject27 = new TextObject("{=strXmlText012}SkillPoint:");
            _customTroopSkillPoints = textObject27.ToString();
            EquipmentText = textObject.ToString();
            SkillText = textObject2.ToString();
            // SkillPoints is shown as text; the skill handlers change the number on the unit, and
            // the next Updata displays the new value.
            SkillPoints = MyWarbandUnitBase.SkillPoints.ToString();
            Gold = "0";
            CalculateSoldierPrice();
            // Same layout arithmetic as in Updata: the height times 0.2 and 0.8, and the width
            // divided by 0.3.
            Percentage = Screen.DesktopResolution.Y * percentage;
            Percentage2 = Screen.DesktopResolution.Y * (1f - percentage);
            WidthPercentage = Screen.DesktopResolution.X * (1f / Widthpercentage);
            PlayerCanChangeClanName = true;
            AttributeText = textObject3.ToString();
            Skills = new MBBindingList<EncyclopediaSkillVM>
            {
                new EncyclopediaSkillVM(DefaultSkills.OneHanded,
                    MyWarbandUnitBase.CharacterObject.GetSkillValue(DefaultSkills.OneHanded)),
                new EncyclopediaSkillVM(DefaultSkills.TwoHanded,
                    MyWarbandUnitBase.CharacterObject.GetSkillValue(DefaultSkills.TwoHanded)),
                new EncyclopediaSkillVM(DefaultSkills.Polearm,
                    MyWarbandUnitBase.CharacterObject.GetSkillValue(DefaultSkills.Polearm)),
                new EncyclopediaSkillVM(DefaultSkills.Bow,
                    MyWarbandUnitBase.CharacterObject.GetSkillValue(DefaultSkills.Bow)),
                new EncyclopediaSkillVM(DefaultSkills.Crossbow,
                    MyWarbandUnitBase.CharacterObject.GetSkillValue(DefaultSkills.Crossbow)),
                new EncyclopediaSkillVM(DefaultSkills.Throwing,
                    MyWarbandUnitBase.CharacterObject.GetSkillValue(DefaultSkills.Throwing)),
                new EncyclopediaSkillVM(DefaultSkills.Riding,
                    MyWarbandUnitBase.CharacterObject.GetSkillValue(DefaultSkills.Riding)),
                new EncyclopediaSkillVM(DefaultSkills.Athletics,
                    MyWarbandUnitBase.CharacterObject.GetSkillValue(DefaultSkills.Athletics))
            };
            // Unlike Updata, the constructor does not clear the lists first, because every list
            // property is still null at this point.
            Weapon1 = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[0].Item)
            };
            Weapon1Name = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject4.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[0].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[0].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            Weapon2 = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[1].Item)
            };
            Weapon2Name = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject5.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[1].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[1].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            Weapon3 = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[2].Item)
            };
            Weapon3Name = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject6.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[2].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[2].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            Weapon4 = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[3].Item)
            };
            Weapon4Name = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject7.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[3].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[3].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            Mount = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[10].Item)
            };
            MountName = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject8.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[10].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[10].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            // Same rule as in Updata, written as a single boolean expression: true exactly when
            // slot 10 holds an item.
            HasMount = MyWarbandUnitBase.CharacterObject.Equipment[10].Item != null;
            Helmet = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[5].Item)
            };
            HelmetName = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject9.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[5].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[5].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            Cape = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[9].Item)
            };
            CapeName = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject10.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[9].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[9].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            Chest = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[6].Item)
            };
            ChestName = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject11.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[6].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[6].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            Gloves = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[8].Item)
            };
            GlovesName = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject12.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[8].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[8].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            Boots = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[7].Item)
            };
            BootsName = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject13.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[7].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[7].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            Mount = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[10].Item)
            };
            MountName = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject8.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[10].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[10].Item.Name.ToString()
                    : textObject15.ToString()))
            };
            Harness = new MBBindingList<CharacterEquipmentItemVM>
            {
                new CharacterEquipmentItemVM(MyWarbandUnitBase.CharacterObject.Equipment[11].Item)
            };
            HarnessName = new MBBindingList<BindingListStringItem>
            {
                new BindingListStringItem(textObject14.ToString() + (MyWarbandUnitBase.CharacterObject.Equipment[11].Item !=
                    null
                    ? MyWarbandUnitBase.CharacterObject.Equipment[11].Item.Name.ToString()
                    : textObject15.ToString()))
            };
        }

        /// <summary>
        /// Hides any hint or tooltip currently shown by MBInformationManager; bound to the end of a
        /// hover over a hinted element.
        /// </summary>
        public void ExecuteEndHint()
        {
            MBInformationManager.HideInformations();
        }

        /// <summary>
        /// Applies a signed skill step to the given character. It builds a new MBCharacterSkills
        /// keyed by the character's StringId, copies the eight combat skills into it, and lets
        /// SkillPluAndMinus apply the step. It then stores the object in the character's
        /// CharacterSkills field, so the change only takes effect at that final step.
        /// </summary>
        public void UpdateSkill(CharacterObject characterObject, SkillObject skillObject, int setlevel)
        {
            // Any positive setlevel counts as an increase; zero and negative values take the
            // decrease path.
            var isPlus = setlevel > 0;
            var mbcharacterSkills = MBObjectManager.Instance.CreateObject<MBCharacterSkills>(characterObject.StringId);
            if (isPlus)
            {
                // For an increase, the budget checked against the step size is the unit's unspent
                // SkillPoints.
                SkillPluAndMinus(mbcharacterSkills, characterObject, skillObject, setlevel, MyWarbandUnitBase.SkillPoints);
            }
            else
            {
                // For a decrease, the budget is the skill's current value, so a skill cannot be
                // lowered by more than it holds.
                SkillPluAndMinus(mbcharacterSkills, characterObject, skillObject, setlevel, characterObject.GetSkillValue(skillObject));
            }

            // The new skills object replaces the character's CharacterSkills field only after all
            // values are set, so readers never see a half-filled object from this method.
            Invoke.SetFieldNotPublicPro(characterObject, "CharacterSkills", mbcharacterSkills);
        }

        /// <summary>
        /// Copies the eight combat skills from the character into skills, then may add one step to
        /// skillObject. The step is setlevel times 100 with Ctrl held, times 5 with Shift held, or
        /// setlevel itself otherwise. The same amount is subtracted from the unit's SkillPoints.
        /// For a decrease setlevel is negative, so the subtraction gives points back.
        /// </summary>
        public void SkillPluAndMinus(MBCharacterSkills skills, CharacterObject characterObject, SkillObject skillObject, int setlevel, int value)
        {
            // All eight combat skills are copied first so the new skills object starts as an exact
            // copy; without this, skills not being edited would be missing from the replacement.
            skills.Skills.SetPropertyValue(DefaultSkills.Crossbow, characterObject.GetSkillValue(DefaultSkills.Crossbow));
            skills.Skills.SetPropertyValue(DefaultSkills.Bow, characterObject.GetSkillValue(DefaultSkills.Bow));
            skills.Skills.SetPropertyValue(DefaultSkills.Throwing, characterObject.GetSkillValue(DefaultSkills.Throwing));
            skills.Skills.SetPropertyValue(DefaultSkills.OneHanded, characterObject.GetSkillValue(DefaultSkills.OneHanded));
            skills.Skills.SetPropertyValue(DefaultSkills.TwoHanded, characterObject.GetSkillValue(DefaultSkills.TwoHanded));
            skills.Skills.SetPropertyValue(DefaultSkills.Polearm, characterObject.GetSkillValue(DefaultSkills.Polearm));
            skills.Skills.SetPropertyValue(DefaultSkills.Riding, characterObject.GetSkillValue(DefaultSkills.Riding));
            skills.Skills.SetPropertyValue(DefaultSkills.Athletics, characterObject.GetSkillValue(DefaultSkills.Athletics));
            // A zero budget blocks any change: no points left for an increase, or a skill already
            // at 0 for a decrease.
            if (value != 0)
            {
                // Ctrl is checked before Shift, so holding both uses the 100 step. This step needs
                // the budget to be strictly greater than 100 per unit of setlevel. With setlevel 1
                // and 120 points, the skill rises by 100 and 20 points remain. With 60 points the
                // test fails and the Shift and single-step checks are tried in turn.
                if ((Input.IsKeyDown(InputKey.LeftControl) || Input.IsKeyDown(InputKey.RightControl)) &&
                    value > Math.Abs(setlevel * 100))
                {
                    skills.Skills.SetPropertyValue(skillObject, characterObject.GetSkillValue(skillObject) + setlevel * 100);
                    MyWarbandUnitBase.SkillPoints -= setlevel * 100;
                }
                else if ((Input.IsKeyDown(InputKey.LeftShift) || Input.IsKeyDown(InputKey.RightShift)) &&
                value > Math.Abs(setlevel * 5))
                {
                    // The Shift step also needs a strictly larger budget. Lowering a skill of 50
                    // with setlevel -1 drops it to 45, and SkillPoints -= -5 returns 5 points.
                    skills.Skills.SetPropertyValue(skillObject, characterObject.GetSkillValue(skillObject) + setlevel * 5);
                    MyWarbandUnitBase.SkillPoints -= setlevel * 5;
                }
                else if (value >= Math.Abs(setlevel))
                {
                    // The single step accepts a budget equal to the step, so the last remaining
                    // point can be spent and a skill of exactly 1 can be lowered to 0.
                    skills.Skills.SetPropertyValue(skillObject, characterObject.GetSkillValue(skillObject) + setlevel);
                    MyWarbandUnitBase.SkillPoints -= setlevel;
                }
            }
        }

        /// <summary>
        /// Looks only at the four weapon slots (0 to 3) and returns true on the first bow or
        /// crossbow. Throwing weapons do not make a character ranged here.
        /// </summary>
        private static bool isRanged(CharacterObject character)
        {
            for (var i = 0; i < 4; i++)
            {
                var item = character.Equipment[i].Item;
                if (item != null &&
                    (item.ItemType == ItemObject.ItemTypeEnum.Bow || item.ItemType == ItemObject.ItemTypeEnum.Crossbow))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the character's default formation from its gear. Ranged with a mount gives
        /// HorseArcher (group 3), a mount alone gives Cavalry (2), ranged alone gives Ranged (1),
        /// and otherwise Infantry (0). The _isMounted and _isRanged fields are written to match the
        /// chosen class.
        /// </summary>
        public void SetGroup(CharacterObject character)
        {
            // The branches are tested in order, so a character with both a crossbow and a horse in
            // slot 10 becomes a horse archer and never reaches the cavalry or ranged branches.
            if (isRanged(character) && character.Equipment[10].Item != null)
            {
                // DefaultFormationClass is assigned through its PropertyInfo rather than a direct
                // property assignment.
                typeof(CharacterObject).GetProperty("DefaultFormationClass").SetValue(character, FormationClass.HorseArcher);
                character.DefaultFormationGroup = 3;
                Invoke.SetFieldNotPublicPro(character, "_isMounted", true);
                Invoke.SetFieldNotPublicPro(character, "_isRanged", true);
            }
            else if (MyWarbandUnitBase.CharacterObject.Equipment[10].Item != null)
            {
                // This branch tests the mount slot of MyWarbandUnitBase.CharacterObject. Both
                // callers in this class pass that same object.
                typeof(CharacterObject).GetProperty("DefaultFormationClass").SetValue(character, FormationClass.Cavalry);
                character.DefaultFormationGroup = 2;
                Invoke.SetFieldNotPublicPro(character, "_isMounted", true);
                Invoke.SetFieldNotPublicPro(character, "_isRanged", false);
            }
            else if (isRanged(character))
            {
                typeof(CharacterObject).GetProperty("DefaultFormationClass").SetValue(character, FormationClass.Ranged);
                character.DefaultFormationGroup = 1;
                Invoke.SetFieldNotPublicPro(character, "_isMounted", false);
                Invoke.SetFieldNotPublicPro(character, "_isRanged", true);
            }
            else
            {
                typeof(CharacterObject).GetProperty("DefaultFormationClass").SetValue(character, FormationClass.Infantry);
                character.DefaultFormationGroup = 0;
                Invoke.SetFieldNotPublicPro(character, "_isMounted", false);
                Invoke.SetFieldNotPublicPro(character, "_isRanged", false);
            }
        }

        /// <summary>
        /// Sets the unit's formation and then, if the party's free-capacity figure is non-zero,
        /// asks how many soldiers to hire. The callback checks the input, the player's gold and the
        /// remaining capacity in that order, before deducting gold and adding the troops. Each
        /// failure shows a quick message and changes nothing.
        /// </summary>
        public void Recruit()
        {
            SetGroup(MyWarbandUnitBase.CharacterObject);
            // Free capacity is the party size limit minus the current head count; when it is
            // exactly zero, the prompt is replaced by the limit-reached message.
            if (MobileParty.MainParty.LimitedPartySize - MobileParty.MainParty.MemberRoster.TotalManCount != 0)
            {
                var textObject =
                    new TextObject("{=strCustomTroopSystemVM019}Please enter the number of troops you need");
                var textObject2 = new TextObject("{=strCustomTroopSystemVM020}Remaining conscription quantity");
                var textObject3 = new TextObject("{=strCustomTroopSystemVM021}; dinars each soldier costs");
                var textObject4 = new TextObject("{=strCustomTroopSystemVM022}Done");
                var textObject5 = new TextObject("{=strCustomTroopSystemVM023}Cancel");
                var textObject6 = new TextObject("{=strCustomTroopSystemVM024}The recruitment was successful. You recruited ");
                var textObject7 = new TextObject("{=strCustomTroopSystemVM025}soldier");
                var textObject8 = new TextObject("{=strCustomTroopSystemVM026}Cost ");
                var textObject9 = new TextObject("{=strCustomTroopSystemVM027}Dinar.");
                var textObject10 = new TextObject("{=strCustomTroopSystemVM029}Money is too little to recruit so many soldiers.");
                var textObject11 = new TextObject("{=strCustomTroopSystemVM030}Remaining dinars:");
                var textObject12 =
                    new TextObject(
                        "{=strCustomTroopSystemVM031};Number of soldiers that remaining dinars can recruit:");
                // The prompt text shows the remaining capacity and the per-soldier cost. The cost
                // is the Gold string parsed to an int and passed through
                // HarmonyTroopWage.SettlementArmyCalculate, the same figure used for charging.
                InformationManager.ShowTextInquiry(new TextInquiryData(textObject.ToString(),
                    textObject2.ToString() +
                    (MobileParty.MainParty.LimitedPartySize - MobileParty.MainParty.MemberRoster.TotalManCount).ToString() +
                    textObject3.ToString() + HarmonyTroopWage.SettlementArmyCalculate(int.Parse(Gold)).ToString(), true,
                    true, textObject4.ToString(), textObject5.ToString(), delegate (string s)
                    {
                        var num = 0;
                        // Non-numeric input and values of zero or less both fall to the "Please
                        // type in a number" message.
                        if (int.TryParse(s, out num) && num > 0)
                        {
                            // Both the player's gold and the unit price pass through
                            // SettlementArmyCalculate before the comparison, and the price is
                            // multiplied by the requested count. If the calculated unit price is
                            // 150, hiring 4 needs a calculated gold figure of at least 600.
                            if (HarmonyTroopWage.SettlementArmyCalculate(Hero.MainHero.Gold) >= HarmonyTroopWage.SettlementArmyCalculate(int.Parse(Gold)) * num)
                            {
                                // The capacity check comes after the gold check, so an
                                // unaffordable request reports the gold shortfall even when it
                                // would also exceed capacity.
                                if (MobileParty.MainParty.LimitedPartySize -
                                    MobileParty.MainParty.MemberRoster.TotalManCount >= num)
                                {
                                    // Gold is deducted before the troops are added; with a
                                    // calculated unit price of 150 and 4 soldiers, 600 is removed
                                    // and 4 copies of the unit join the roster.
                                    Hero.MainHero.Gold -= HarmonyTroopWage.SettlementArmyCalculate(int.Parse(Gold)) * num;
                                    Hero.MainHero.PartyBelongedTo.AddElementToMemberRoster(MyWarbandUnitBase.CharacterObject,
                                        int.Parse(s), false);
                                    MBInformationManager.AddQuickInformation(new TextObject(textObject6.ToString() +
                                        int.Parse(s).ToString() + textObject7.ToString() + textObject8.ToString() +
                                        (HarmonyTroopWage.SettlementArmyCalculate(int.Parse(Gold)) * num).ToString() + textObject9.ToString()));
                                }
                                else
                                {
                                    MBInformationManager.AddQuickInformation(
                                        new TextObject(
                                            "{=strCustomTroopSystemVM028}The number of conscripts you recruit is bigger than the maximum capacity of your current army."));
                                }
                            }
                            else
                            {
                                // The shortfall message shows the player's raw gold and how many
                                // soldiers it covers, using integer division by the calculated
                                // unit price. With 1000 gold and a price of 150, that is 1000 /
                                // 150 = 6.
                                MBInformationManager.AddQuickInformation(new TextObject(textObject10.ToString() +
                                    textObject11.ToString() + Hero.MainHero.Gold.ToString() +
                                    textObject12.ToString() +
                                    (Hero.MainHero.Gold / HarmonyTroopWage.SettlementArmyCalculate(int.Parse(Gold))).ToString()));
                            }
                        }
                        else
                        {
                            MBInformationManager.AddQuickInformation(
                                new TextObject("{=strCustomTroopSystemVM032}Please type in a number"));
                        }
                    }, null, false, null));
            }
            else
            {
                MBInformationManager.AddQuickInformation(
                    new TextObject("{=strCustomTroopSystemVM033}Your troops have reached the maximum recruitment limit."));
            }
        }

        /// <summary>
        /// Leaves the screen. It sets the edited unit's formation, saves the character of every
        /// enabled unit, lifts the state-disable request registered for this screen's data source,
        /// and pops the screen. Saving happens before the pop so the units are stored while this
        /// view model is still active.
        /// </summary>
        public void Close()
        {
            SetGroup(MyWarbandUnitBase.CharacterObject);
            foreach (var warbandUnitBase in GlobalsDatas.MyWarbandUnitBase)
            {
                if (warbandUnitBase.EnableJudge())
                {
                    // Only units passing EnableJudge are saved; disabled units keep whatever was
                    // stored for them before.
                    warbandUnitBase.SaveCharacterObject();
                }
            }

            // The data source object passed here has to match the one used when the disable
            // request was registered; otherwise the game state would stay disabled after the
            // screen closes.
            Game.Current.GameStateManager.UnregisterActiveStateDisableRequest(CreateMyWarbandBaseScreen._dataSource);
            ScreenManager.PopScreen();
        }

        /// <summary>
        /// Each skill button sends one SkillChange to the edited unit, with false for the Plus
        /// buttons and true for the Minus buttons. Updata then rebuilds the view so the skill rows
        /// and SkillPoints show the result.
        /// </summary>
        public void OneHandPlus()
        {
            MyWarbandUnitBase.SkillChange(DefaultSkills.OneHanded, false);
            Updata();
        }

        public void OneHandMinus()
        {
            MyWarbandUnitBase.SkillChange(DefaultSkills.OneHanded, true);
            Updata();
        }

        public void TwoHandPlus()
        {
            MyWarbandUnitBase.SkillChange(DefaultSkills.TwoHanded, false);
            Updata();
        }

        public void TwoHandMinus()
        {
            MyWarbandUnitBase.SkillChange(DefaultSkills.TwoHanded, true);
            Updata();
        }

        public void PolearmPlus()
        {
            MyWarbandUnitBase.SkillChange(DefaultSkills.Polearm, false);
            Updata();
        }

        public void PolearmMinus()
        {
            MyWarbandUnitBase.SkillChange(DefaultSkills.Polearm, true);
            Updata();
        }

        public void BowPlus()
        {
            MyWarbandUnitBase.SkillChange(DefaultSkills.Bow, false);
            Updata();
        }

        public void BowMinus()
        {
            MyWarbandUnitBase.SkillChange(DefaultSkills.Bow, true);
            Updata();
        }

        public void CrossbowPlus()
        {
            MyWarbandUnitBase.SkillChange(DefaultSkills.Crossbow, false);
            Updata();
        }

        public void CrossbowMinus()
        {
            MyWarbandUnitBase.SkillChange(DefaultSkills.Crossbow, true);
            Updata();
        }

        public void ThrowingPlus()
        {
            MyWarbandUnitBase.SkillChange(DefaultSkills.Throwing, false);
            Updata();
        }

        public void ThrowingMinus()
        {
            MyWarbandUnitBase.SkillChange(DefaultSkills.Throwing, true);
            Updata();
        }

        public void RidingPlus()
        {
            MyWarbandUnitBase.SkillChange(DefaultSkills.Riding, false);
            Updata();
        }

        public void RidingMinus()
        {
            MyWarbandUnitBase.SkillChange(DefaultSkills.Riding, true);
            Updata();
        }

        public void AthleticsPlus()
        {
            MyWarbandUnitBase.SkillChange(DefaultSkills.Athletics, false);
            Updata();
        }

        public void AthleticsMinus()
        {
            MyWarbandUnitBase.SkillChange(DefaultSkills.Athletics, true);
            Updata();
        }

        /// <summary>
        /// Sets Gold, the per-soldier base price. It adds up the Value of every item in each
        /// non-civilian equipment set and counts those sets. Totals under 10000 give 100 divided by
        /// the set count. Otherwise the total is divided by 100 and then by the set count, using
        /// integer division. Two sets worth 25000 give 125; one set worth 8000 gives 100.
        /// </summary>
        public void CalculateSoldierPrice()
        {
            var num = 0;
            var num2 = 0;
            var character = MyWarbandUnitBase.CharacterObject;
            // Civilian outfits are left out of both the value total and the set count.
            foreach (var equipment in character.AllEquipments.Where(x => !x.IsCivilian).ToList())
            {
                num2++;
                // The slot array is read from the equipment's _itemSlots field through
                // Invoke.GetFieldNotPublicPro. Every slot is summed, including slot 4, which is
                // not displayed.
                EquipmentElement[] array = (EquipmentElement[])Invoke.GetFieldNotPublicPro(equipment, "_itemSlots");
                var array2 = array;
                foreach (var equipmentElement in array2)
                {
                    // Empty slots are skipped, so only equipped items add to the value total.
                    if (!equipmentElement.IsEmpty)
                    {
                        num += equipmentElement.Item.Value;
                    }
                }
            }

            // Below the 10000 threshold the item values no longer matter: one set always costs 100
            // and two sets cost 50.
            if (num < 10000)
            {
                Gold = (100 / num2).ToString();
            }
            else
            {
                Gold = (num / 100 / num2).ToString();
            }
        }

        /// <summary>
        /// Each Change method asks the unit to replace one equipment slot, named by EquipmentIndex,
        /// and passes this view model along. It then recalculates the price. These methods do not
        /// call Updata themselves.
        /// </summary>
        public void ChangeWep1()
        {
            MyWarbandUnitBase.UpgradeGear(EquipmentIndex.Weapon0, this);
            CalculateSoldierPrice();
        }

        public void ChangeWep2()
        {
            MyWarbandUnitBase.UpgradeGear(EquipmentIndex.Weapon1, this);
            CalculateSoldierPrice();
        }

        public void ChangeWep3()
        {
            MyWarbandUnitBase.UpgradeGear(EquipmentIndex.Weapon2, this);
            CalculateSoldierPrice();
        }

        public void ChangeWep4()
        {
            MyWarbandUnitBase.UpgradeGear(EquipmentIndex.Weapon3, this);
            CalculateSoldierPrice();
        }

        public void ChangeHelmet()
        {
            MyWarbandUnitBase.UpgradeGear(EquipmentIndex.Head, this);
            CalculateSoldierPrice();
        }

        public void ChangeCape()
        {
            MyWarbandUnitBase.UpgradeGear(EquipmentIndex.Cape, this);
            CalculateSoldierPrice();
        }

        public void ChangeChestArmor()
        {
            MyWarbandUnitBase.UpgradeGear(EquipmentIndex.Body, this);
            CalculateSoldierPrice();
        }

        public void ChangeGloves()
        {
            MyWarbandUnitBase.UpgradeGear(EquipmentIndex.Gloves, this);
            CalculateSoldierPrice();
        }

        public void ChangeBoots()
        {
            MyWarbandUnitBase.UpgradeGear(EquipmentIndex.Leg, this);
            CalculateSoldierPrice();
        }

        public void ChangeMount()
        {
            MyWarbandUnitBase.UpgradeGear(EquipmentIndex.Horse, this);
            CalculateSoldierPrice();
        }

        public void ChangeHarness()
        {
            MyWarbandUnitBase.UpgradeGear(EquipmentIndex.HorseHarness, this);
            CalculateSoldierPrice();
        }

        /// <summary>
        /// Index 0 selects the equipment category and index 1 the skill category. Any other index
        /// changes nothing.
        /// </summary>
        public void SetSelectedCategory(int index)
        {
            if (index == 0)
            {
                IsEquipmentSelected = true;
                IsSkillSelected = false;
            }

            if (index == 1)
            {
                IsEquipmentSelected = false;
                IsSkillSelected = true;
                // One OneHanded SkillChange with false and one with true are applied back to back,
                // and Updata then rebuilds all bound values for the skill view.
                MyWarbandUnitBase.SkillChange(DefaultSkills.OneHanded, false);
                MyWarbandUnitBase.SkillChange(DefaultSkills.OneHanded, true);
                Updata();
            }
        }

        [DataSourceProperty]
        public bool IsEquipmentSelected
        {
            get => _isEquipmentSelected;
            set
            {
                if (value != _isEquipmentSelected)
                {
                    _isEquipmentSelected = value;
                    OnPropertyChangedWithValue(value, "IsEquipmentSelected");
                }
            }
        }

        [DataSourceProperty]
        public bool IsSkillSelected
        {
            get => _isSkillSelected;
            set
            {
                if (value != _isSkillSelected)
                {
                    _isSkillSelected = value;
                    OnPropertyChangedWithValue(value, "IsSkillSelected");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Weapon1
        {
            get => _weapons1;
            set
            {
                if (value != _weapons1)
                {
                    _weapons1 = value;
                    OnPropertyChangedWithValue(value, "Weapon1");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<BindingListStringItem> Weapon1Name
        {
            get => _weapon1_name;
            set
            {
                if (value != _weapon1_name)
                {
                    _weapon1_name = value;
                    // The name-label setters raise OnPropertyChanged with only the property name,
                    // while the item-list setters use OnPropertyChangedWithValue.
                    OnPropertyChanged("Weapon1Name");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Weapon2
        {
            get => _weapons2;
            set
            {
                if (value != _weapons2)
                {
                    _weapons2 = value;
                    OnPropertyChangedWithValue(value, "Weapon2");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Weapon3
        {
            get => _weapons3;
            set
            {
                if (value != _weapons3)
                {
                    _weapons3 = value;
                    OnPropertyChangedWithValue(value, "Weapon3");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Weapon4
        {
            get => _weapons4;
            set
            {
                if (value != _weapons4)
                {
                    _weapons4 = value;
                    OnPropertyChangedWithValue(value, "Weapon4");
                }
            }
        }

        public MBBindingList<BindingListStringItem> Weapon2Name
        {
            get => _weapon2_name;
            set
            {
                if (value != _weapon2_name)
                {
                    _weapon2_name = value;
                    OnPropertyChanged("Weapon2Name");
                }
            }
        }

        public MBBindingList<BindingListStringItem> Weapon3Name
        {
            get => _weapon3_name;
            set
            {
                if (value != _weapon3_name)
                {
                    _weapon3_name = value;
                    OnPropertyChanged("Weapon3Name");
                }
            }
        }

        public MBBindingList<BindingListStringItem> Weapon4Name
        {
            get => _weapon4_name;
            set
            {
                if (value != _weapon4_name)
                {
                    _weapon4_name = value;
                    OnPropertyChanged("Weapon4Name");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Mount
        {
            get => _mount;
            set
            {
                if (value != _mount)
                {
                    _mount = value;
                    OnPropertyChangedWithValue(value, "Mount");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Harness
        {
            get => _harness;
            set
            {
                if (value != _harness)
                {
                    _harness = value;
                    OnPropertyChangedWithValue(value, "Harness");
                }
            }
        }

        public MBBindingList<BindingListStringItem> MountName
        {
            get => _mount_name;
            set
            {
                if (value != _mount_name)
                {
                    _mount_name = value;
                    OnPropertyChanged("MountName");
                }
            }
        }

        public MBBindingList<BindingListStringItem> HarnessName
        {
            get => _harness_name;
            set
            {
                if (value != _harness_name)
                {
                    _harness_name = value;
                    OnPropertyChanged("HarnessName");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Helmet
        {
            get => _helmet;
            set
            {
                if (value != _helmet)
                {
                    _helmet = value;
                    OnPropertyChangedWithValue(value, "Helmet");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Cape
        {
            get => _cape;
            set
            {
                if (value != _cape)
                {
                    _cape = value;
                    OnPropertyChangedWithValue(value, "Cape");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Chest
        {
            get => _chest;
            set
            {
                if (value != _chest)
                {
                    _chest = value;
                    OnPropertyChangedWithValue(value, "Chest");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Gloves
        {
            get => _gloves;
            set
            {
                if (value != _gloves)
                {
                    _gloves = value;
                    OnPropertyChangedWithValue(value, "Gloves");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<CharacterEquipmentItemVM> Boots
        {
            get => _boots;
            set
            {
                if (value != _boots)
                {
                    _boots = value;
                    OnPropertyChangedWithValue(value, "Boots");
                }
            }
        }

        public MBBindingList<BindingListStringItem> HelmetName
        {
            get => _helmet_name;
            set
            {
                if (value != _helmet_name)
                {
                    _helmet_name = value;
                    OnPropertyChanged("HelmetName");
                }
            }
        }

        public MBBindingList<BindingListStringItem> CapeName
        {
            get => _cape_name;
            set
            {
                if (value != _cape_name)
                {
                    _cape_name = value;
                    OnPropertyChanged("CapeName");
                }
            }
        }

        public MBBindingList<BindingListStringItem> ChestName
        {
            get => _chest_name;
            set
            {
                if (value != _chest_name)
                {
                    _chest_name = value;
                    OnPropertyChanged("ChestName");
                }
            }
        }

        public MBBindingList<BindingListStringItem> GlovesName
        {
            get => _gloves_name;
            set
            {
                if (value != _gloves_name)
                {
                    _gloves_name = value;
                    OnPropertyChanged("GlovesName");
                }
            }
        }

        public MBBindingList<BindingListStringItem> BootsName
        {
            get => _boots_name;
            set
            {
                if (value != _boots_name)
                {
                    _boots_name = value;
                    OnPropertyChanged("BootsName");
                }
            }
        }

        /// <summary>
        /// Bound flag for whether the edited unit currently has a mount in slot 10; Updata and the
        /// constructor are the only code here that set it.
        /// </summary>
        [DataSourceProperty]
        public bool HasMount
        {
            get => _hasMount;
            set
            {
                if (value != _hasMount)
                {
                    _hasMount = value;
                    OnPropertyChangedWithValue(value, "HasMount");
                }
            }
        }

        /// <summary>
        /// The per-soldier base price, kept as text for display. CalculateSoldierPrice writes it,
        /// and Recruit turns it back into a number with int.Parse, so it must always hold a plain
        /// integer string.
        /// </summary>
        [DataSourceProperty]
        public string Gold
        {
            get => _gold;
            set
            {
                if (value != _gold)
                {
                    _gold = value;
                    OnPropertyChangedWithValue(value, "Gold");
                }
            }
        }

        public delegate void setPropertyValue(SkillObject s, int x);
    }
}
