/*
 * Backs a Gauntlet dialog with bindable title, body text, background, option visibility, option
 * labels and sound path, all copied once from a BackgroundMenuInquiryData in the constructor. The
 * view binds to the DataSourceProperty members, and each setter raises a change notice only when
 * the value really differs. Each Execute method runs one of the two stored callbacks, then calls
 * UnregisterActiveStateDisableRequest with this object and pops the top screen. The static
 * StoryMenuItemBaseScreen._dataSource holds the instance while its screen is built.
 */
using System;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.ScreenSystem;
using ZenneLin.BackgroundMenu;
using ZenneLin.BackgroundMenu.Datas;

namespace ZenneLin.BackgroundMenu.ViewModelS
{
    public class StoryMenuItemVM : ViewModel
    {
        /// <summary>
        /// Declared as private events but assigned directly in the constructor, so each holds
        /// whatever delegate the data object had at that moment: a single callback, a multicast
        /// chain, or null.
        /// </summary>
        private event Action _affirmativeAction;

        private event Action _negativeAction;

        private string _titleText;

        private string _text;
        
        private string _background ;

        private bool _isAffirmativeOptionShown;

        private bool _isNegativeOptionShown ;

        private string _affirmativeText;

        private string _negativeText;

        private string _soundEventPath;

        /// <summary>
        /// Keeps a reference to the source object, while every other field is a copy, so later
        /// SetText or Add calls on that object do not reach this view model.
        /// </summary>
        private BackgroundMenuInquiryData _backgroundMenuInquiryData;

        private string _notificationSoundId;

        private string _inputText;

        /// <summary>
        /// Passed in through the constructor and exposed unchanged as Flag; nothing in this class
        /// reads it.
        /// </summary>
        private bool _flag = false;

        /// <summary>
        /// Runs the delegate copied from AffirmativeAction2, skipping it when null. It then calls
        /// UnregisterActiveStateDisableRequest with this object and pops whatever screen is topmost
        /// at that moment.
        /// </summary>
        public void ExecuteCancelProcess()
        {
            _affirmativeAction?.Invoke();
            Game.Current.GameStateManager.UnregisterActiveStateDisableRequest(this);
            ScreenManager.PopScreen();
        }

        /// <summary>
        /// Follows the same closing sequence as ExecuteCancelProcess, but first runs the delegate
        /// copied from NegativeAction.
        /// </summary>
        public void ExecuteProcess()
        {
            _negativeAction?.Invoke();
            Game.Current.GameStateManager.UnregisterActiveStateDisableRequest(this);
            ScreenManager.PopScreen();
        }

        /// <summary>
        /// Writes the backing fields directly instead of going through the properties, so no change
        /// notices fire before a view is bound; only BackgroundMenuInquiryData goes through its
        /// property. Delegates are immutable, so a callback added to the data object later is not
        /// seen here. For example, if the data holds action a now and b is added afterwards, the
        /// affirmative path still runs only a. The Action&lt;string&gt; AffirmativeAction is not
        /// copied.
        /// </summary>
        public StoryMenuItemVM(BackgroundMenuInquiryData backgroundMenuInquiryData, bool flag)
        {
            BackgroundMenuInquiryData = backgroundMenuInquiryData;
            _titleText = backgroundMenuInquiryData.TitleText;
            _text = backgroundMenuInquiryData.Text;
            _background = backgroundMenuInquiryData.Background;
            _isAffirmativeOptionShown = backgroundMenuInquiryData.IsAffirmativeOptionShown;
            _isNegativeOptionShown = backgroundMenuInquiryData.IsNegativeOptionShown;
            _affirmativeText = backgroundMenuInquiryData.AffirmativeText;
            _negativeText = backgroundMenuInquiryData.NegativeText;
            _affirmativeAction = backgroundMenuInquiryData.AffirmativeAction2;
            _negativeAction = backgroundMenuInquiryData.NegativeAction;
            _soundEventPath = backgroundMenuInquiryData.SoundEventPath;
            _flag = flag;
        }

        [DataSourceProperty]
        public string InputText
        {
            get
            {
                return this._inputText;
            }
            set
            {
                // The equality check skips notifying when the same value is assigned again; every
                // setter below repeats this pattern.
                if (value != this._inputText)
                {
                    this._inputText = value;
                    base.OnPropertyChangedWithValue(value, "InputText");
                    // Also tells the view to re-read IsAffirmativeOptionShown whenever the input
                    // text changes, so any binding on that flag is refreshed.
                    base.OnPropertyChanged("IsAffirmativeOptionShown");

                }
            }
        }

        [DataSourceProperty]
        public string NotificationSoundId
        {
            get
            {
                return this._notificationSoundId;
            }
            set
            {
                if (value != this._notificationSoundId)
                {
                    this._notificationSoundId = value;
                    base.OnPropertyChangedWithValue(value, "NotificationSoundId");
                }
            }
        }

        [DataSourceProperty]
        public string TitleText
        {
            get
            {
                return this._titleText;
            }
            set
            {
                if (value != this._titleText)
                {
                    this._titleText = value;
                    base.OnPropertyChangedWithValue(value, "TitleText");
                }
            }
        }

        [DataSourceProperty]
        public string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                if (value != this._text)
                {
                    this._text = value;
                    base.OnPropertyChangedWithValue(value, "Text");
                }
            }
        }

        [DataSourceProperty]
        public string Background
        {
            get
            {
                return this._background;
            }
            set
            {
                if (value != this._background)
                {
                    this._background = value;
                    base.OnPropertyChangedWithValue(value, "Background");
                }
            }
        }

        [DataSourceProperty]
        public bool IsAffirmativeOptionShown
        {
            get
            {
                return this._isAffirmativeOptionShown;
            }
            set
            {
                if (value != this._isAffirmativeOptionShown)
                {
                    this._isAffirmativeOptionShown = value;
                    base.OnPropertyChangedWithValue(value, "IsAffirmativeOptionShown");
                }
            }
        }

        [DataSourceProperty]
        public bool IsNegativeOptionShown
        {
            get
            {
                return this._isNegativeOptionShown;
            }
            set
            {
                if (value != this._isNegativeOptionShown)
                {
                    this._isNegativeOptionShown = value;
                    base.OnPropertyChangedWithValue(value, "IsNegativeOptionShown");
                }
            }
        }

        [DataSourceProperty]
        public string AffirmativeText
        {
            get
            {               
                return this._affirmativeText;
            }
            set
            {
                if (value != this._affirmativeText)
                {
                    this._affirmativeText = value;
                    base.OnPropertyChangedWithValue(value, "AffirmativeText");
                }
            }
        }

        [DataSourceProperty]
        public string NegativeText
        {
            get
            {
                return this._negativeText;
            }
            set
            {
                if (value != this._negativeText)
                {
                    this._negativeText = value;
                    base.OnPropertyChangedWithValue(value, "NegativeText");
                }
            }
        }

        [DataSourceProperty]
        public string SoundEventPath
        {
            get
            {
                return this._soundEventPath;
            }
            set
            {
                if (value != this._soundEventPath)
                {
                    this._soundEventPath = value;
                    base.OnPropertyChangedWithValue(value, "SoundEventPath");
                }
            }
        }

        [DataSourceProperty]
        public BackgroundMenuInquiryData BackgroundMenuInquiryData
        {
            get
            {
                return this._backgroundMenuInquiryData;
            }
            set
            {
                // BackgroundMenuInquiryData defines no equality operator, so this compares
                // references; assigning a different object with identical contents still notifies.
                if (value != this._backgroundMenuInquiryData)
                {
                    this._backgroundMenuInquiryData = value;
                    base.OnPropertyChangedWithValue(value, "BackgroundMenuInquiryData");
                }
            }
        }

        [DataSourceProperty]
        public bool Flag
        {
            get
            {
                return this._flag;
            }
            set
            {
                if (value != this._flag)
                {
                    this._flag = value;
                    base.OnPropertyChangedWithValue(value, "Flag");
                }
            }
        }
    }
}
