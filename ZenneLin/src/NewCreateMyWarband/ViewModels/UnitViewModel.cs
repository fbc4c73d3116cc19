/*
 * Wraps one troop as a list row, copying its name, availability, portrait and level into bound
 * properties at construction and keeping both the troop and the owning screen's view model for
 * later use. Choosing the row runs ExchangeUnit: it hands the troop to that screen, lowers and
 * then raises its One Handed skill, and asks the screen to refresh. Each bound property raises a
 * change notification only when the new value differs from the stored one.
 */
using ZenneLin.NewCreateMyWarband.MyWarbandUnit;
using TaleWorlds.Core;
using TaleWorlds.Library;

namespace ZenneLin.NewCreateMyWarband.ViewModels
{
    public class UnitViewModel : ViewModel
    {
        private bool isEnable;

        private string name;

        private string level;

        private ImageIdentifierVM image;

        private MyWarbandUnitBase MyWarbandUnitBase { get; set; }

        private CreateMyWarbandBaseVM CreateMyWarbandBaseVM { get; set; }

        public UnitViewModel(MyWarbandUnitBase myWarbandUnitBase, CreateMyWarbandBaseVM createMyWarbandBaseVM)
        {
            Name = myWarbandUnitBase.Name;
            IsEnable = myWarbandUnitBase.IsEnable;
            // The portrait is built from a character code made from the troop's CharacterObject,
            // not from its name.
            Image = new ImageIdentifierVM(CharacterCode.CreateFrom(myWarbandUnitBase.CharacterObject));
            MyWarbandUnitBase = myWarbandUnitBase;
            // Writes the backing field instead of Level, so no change notification fires here. The
            // level is stored as text, so level 21 becomes "21".
            level = myWarbandUnitBase.CharacterObject.Level.ToString();
            CreateMyWarbandBaseVM = createMyWarbandBaseVM;
        }

        public void ExchangeUnit()
        {
            // Set before Updata so the refresh runs with this troop as the screen's edited unit.
            CreateMyWarbandBaseVM.MyWarbandUnitBase = MyWarbandUnitBase;
            MyWarbandUnitBase.SkillChange(DefaultSkills.OneHanded, CounterEffect: true);
            MyWarbandUnitBase.SkillChange(DefaultSkills.OneHanded, CounterEffect: false);
            CreateMyWarbandBaseVM.Updata();
        }

        [DataSourceProperty]
        public ImageIdentifierVM Image
        {
            get
            {
                return image;
            }
            set
            {
                // Equal values are skipped so the UI is not notified needlessly. Level, Name and
                // IsEnable use the same guard.
                if (value != image)
                {
                    image = value;
                    OnPropertyChangedWithValue(value, "Image");
                }
            }
        }

        [DataSourceProperty]
        public string Level
        {
            get
            {
                return level;
            }
            set
            {
                if (value != level)
                {
                    level = value;
                    OnPropertyChangedWithValue(value, "Level");
                }
            }
        }

        [DataSourceProperty]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (value != name)
                {
                    name = value;
                    OnPropertyChangedWithValue(value, "Name");
                }
            }
        }

        [DataSourceProperty]
        public bool IsEnable
        {
            get
            {
                return isEnable;
            }
            set
            {
                if (value != isEnable)
                {
                    isEnable = value;
                    OnPropertyChangedWithValue(value, "IsEnable");
                }
            }
        }

    }
}
