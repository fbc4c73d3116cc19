/*
 * Backs one background menu dialog for Gauntlet data binding. The constructor copies the title,
 * text, background, button visibility and labels, sound path and both callbacks out of a
 * BackgroundMenuInquiryData, plus a flag. Each bound property raises a change notification only
 * when its value really changes. The two Execute methods are the button handlers. Each runs a
 * callback, calls UnregisterActiveStateDisableRequest with this instance and pops the current
 * screen.
 */
using ZenneLin.BackgroundMenu.Datas;

using System;

using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.ScreenSystem;

namespace ZenneLin.BackgroundMenu.ViewModelS
{
    public class BackgroundMenuItemVM : ViewModel
    {
        /// <summary>
        /// Values go straight into the backing fields, so no change notifications fire during
        /// construction. The data object is kept in BackgroundMenuInquiryData, but the other
        /// properties hold only the values read here.
        /// </summary>
        public BackgroundMenuItemVM(BackgroundMenuInquiryData backgroundMenuInquiryData,bool flag)
        {
            BackgroundMenuInquiryData = backgroundMenuInquiryData;
            _titleText = backgroundMenuInquiryData.TitleText;
            _text = backgroundMenuInquiryData.Text;
            _background= backgroundMenuInquiryData.Background;
            _isAffirmativeOptionShown = backgroundMenuInquiryData.IsAffirmativeOptionShown;
            _isNegativeOptionShown = backgroundMenuInquiryData.IsNegativeOptionShown;
            _affirmativeText = backgroundMenuInquiryData.AffirmativeText;
            _negativeText = backgroundMenuInquiryData.NegativeText;
            _affirmativeAction = backgroundMenuInquiryData.AffirmativeAction;
            _negativeAction = backgroundMenuInquiryData.NegativeAction;
            _soundEventPath = backgroundMenuInquiryData.SoundEventPath;
            _flag = flag;
        }
        /// <summary>
        /// Passes the current InputText to the affirmative callback, then unregisters this instance
        /// and pops the screen; the callback runs before the screen is removed.
        /// </summary>
        public void ExecuteCancelProcess()
        {
            _affirmativeAction(InputText);
            Game.Current.GameStateManager.UnregisterActiveStateDisableRequest(this);
            ScreenManager.PopScreen();
        }
        /// <summary>
        /// The negative callback is optional: it runs only when one was supplied, and the dialog
        /// closes either way.
        /// </summary>
        public void ExecuteProcess()
        {
            if (_negativeAction != null)
            {
                _negativeAction();
            }
            // In both handlers the disable request is removed before the screen is popped.
            Game.Current.GameStateManager.UnregisterActiveStateDisableRequest(this);
            ScreenManager.PopScreen();
        }
        /// <summary>
        /// Text entered in the dialog; this is the string handed to the affirmative callback.
        /// </summary>
        [DataSourceProperty]
        public string InputText
        {
            get
            {
                return this._inputText;
            }
            set
            {
                if (value != this._inputText)
                {
                    this._inputText = value;
                    base.OnPropertyChangedWithValue(value, "InputText");
                    // An edit also notifies IsAffirmativeOptionShown, so the view re-reads that
                    // binding on every change of text even though its value is not changed here.
                    OnPropertyChanged(nameof(IsAffirmativeOptionShown));
                }
            }
        }
        /// <summary>
        /// The constructor does not set this, so it stays null until assigned.
        /// </summary>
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
        /// <summary>
        /// Replacing the data object raises its own notification but does not refresh the values
        /// copied from it.
        /// </summary>
        [DataSourceProperty]
        public BackgroundMenuInquiryData BackgroundMenuInquiryData
        {
            get
            {
                return this._backgroundMenuInquiryData;
            }
            set
            {
                if (value != this._backgroundMenuInquiryData)
                {
                    this._backgroundMenuInquiryData = value;
                    base.OnPropertyChangedWithValue(value, "BackgroundMenuInquiryData");
                }
            }
        }
        /// <summary>
        /// Starts from the constructor's flag argument; the field's own default is false.
        /// </summary>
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
                    base.OnPropertyChangedWithValue(value, "Flag"); ;
                }
            }
        }
        /// <summary>
        /// Both callbacks are private events assigned from the data object, so each holds the
        /// delegate that the data supplied at construction.
        /// </summary>
        private event Action<string> _affirmativeAction;
        private event Action _negativeAction;



        private string _titleText;

        private string _text;

        private string _background;

        private bool _isAffirmativeOptionShown;

        private bool _isNegativeOptionShown;

        private string _affirmativeText;

        private string _negativeText;

        private string _soundEventPath;

        private BackgroundMenuInquiryData _backgroundMenuInquiryData;

        private string _notificationSoundId;

        private string _inputText;

        private bool _flag=false;
    }
}
