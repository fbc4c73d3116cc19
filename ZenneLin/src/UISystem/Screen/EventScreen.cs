/*
 * Shows the EventUI Gauntlet movie for an EventView as its own screen. OnInitialize builds the
 * layer, adds it to the top screen and registers an active-state disable request. Activation and
 * deactivation toggle focus and input. OnFinalize withdraws the request and clears the static data
 * source and layer. All fields are static, so every instance shares them.
 */
using ZenneLin.UISystem.ViewModels;
using TaleWorlds.Core;
using TaleWorlds.Engine.GauntletUI;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.ScreenSystem;
using TaleWorlds.SaveSystem;
using System.Linq;
using static TaleWorlds.GauntletUI.Data.GauntletMovie;

namespace ZenneLin.UISystem.Screen
{
    public class EventScreen : ScreenBase
    {
        [SaveableField(0)]
        public static EventView _dataSource;
        [SaveableField(1)]
        public static GauntletLayer _gauntletLayer;
        [SaveableField(2)]
        public static TaleWorlds.GauntletUI.Data.GauntletMovie _movie;
        /// <summary>
        /// Only stores the view; a null view is replaced later in OnInitialize.
        /// </summary>
        public EventScreen(EventView eventView)
        {
            _dataSource = eventView;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            if (_dataSource == null)
            {
                _dataSource = new EventView();
            }
            // The layer is made the focus layer and given input usage for all input types, so it
            // handles input while the screen is open.
            _gauntletLayer = new GauntletLayer(0, "EventUI", true)
            {
                IsFocusLayer = true
            };
            _movie = (TaleWorlds.GauntletUI.Data.GauntletMovie)_gauntletLayer.LoadMovie("EventUI", _dataSource);

            _gauntletLayer.Input.RegisterHotKeyCategory(HotKeyManager.GetCategory("GenericPanelGameKeyCategory"));
            _gauntletLayer.InputRestrictions.SetInputRestrictions(true, InputUsageMask.All);

            _gauntletLayer.IsFocusLayer = true;
            Game.Current.GameStateManager.RegisterActiveStateDisableRequest(this);

            ScreenManager.TopScreen.AddLayer(_gauntletLayer);
            ScreenManager.TrySetFocus(_gauntletLayer);
        }

        /// <summary>
        /// Returns true from the moment a view is stored, either by construction or by
        /// OnInitialize, until OnFinalize sets the data source to null.
        /// </summary>
        public bool isActive()
        {
            if (_dataSource == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Assumes OnInitialize has already run, since _gauntletLayer is used here without a null
        /// check.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();

            _gauntletLayer.InputRestrictions.SetInputRestrictions(true, InputUsageMask.All);
            _gauntletLayer.Input.RegisterHotKeyCategory(HotKeyManager.GetCategory("GenericCampaignPanelsGameKeyCategory"));
            _gauntletLayer.IsFocusLayer = true;
            ScreenManager.TrySetFocus(_gauntletLayer);
            ScreenManager.TrySetFocus(_gauntletLayer);
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            _gauntletLayer.IsFocusLayer = false;
            ScreenManager.TryLoseFocus(_gauntletLayer);
        }

        protected override void OnFinalize()
        {
            base.OnFinalize();
            // Balances the disable request registered in OnInitialize.
            Game.Current.GameStateManager.UnregisterActiveStateDisableRequest(this);
            RemoveLayer(_gauntletLayer);
            _dataSource = null;
            _gauntletLayer = null;
        }



    }
}
