/*
 * Hosts the background inquiry dialog. BackgroundMenuEvent.AddOnShowInquiry stores a
 * BackgroundMenuItemVM in the static _dataSource and pushes this screen, whose OnInitialize loads
 * the BackgroundMenu movie on a layer at order 1000 that takes focus and restricts all input.
 * Activation re-applies the restrictions and focus, deactivation releases focus, and finalization
 * removes the layer and nulls the statics. The statics hold one dialog at a time, so staging
 * another replaces the view model.
 */
using System.Linq;
using ZenneLin.BackgroundMenu.Behaviors;
using ZenneLin.BackgroundMenu.ViewModelS;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.Core;
using TaleWorlds.Engine.GauntletUI;
using TaleWorlds.GauntletUI.Data;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade.View;
using TaleWorlds.SaveSystem;
using TaleWorlds.ScreenSystem;

namespace ZenneLin.BackgroundMenu.Screens
{
    public class BackgroundMenuBaseScreen : ScreenBase
    {
        [SaveableField(0)]
        public static BackgroundMenuItemVM? _dataSource;

        [SaveableField(1)]
        public static GauntletLayer? _gauntletLayer;

        [SaveableField(2)]
        public static GauntletMovie? _movie;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            BackgroundMenu.Behaviors.BackgroundMenuBaseBehaviors.backgroundMenuItemVM = _dataSource;
            _gauntletLayer = new GauntletLayer(1000, "GauntletLayer");
            _gauntletLayer.IsFocusLayer = true;
            // _dataSource must already be set when this runs, because it is passed here as the
            // movie's data source.
            _movie = (GauntletMovie)_gauntletLayer.LoadMovie("BackgroundMenu", (ViewModel)_dataSource);
            _gauntletLayer.Input.RegisterHotKeyCategory(HotKeyManager.GetCategory("GenericPanelGameKeyCategory"));
            _gauntletLayer.InputRestrictions.SetInputRestrictions(true, InputUsageMask.All);
            _gauntletLayer.IsFocusLayer = true;
            Game.Current.GameStateManager.RegisterActiveStateDisableRequest(_dataSource);
            ScreenManager.TopScreen.AddLayer(_gauntletLayer);
            ScreenManager.TrySetFocus(_gauntletLayer);
        }
        public bool isActive()
        {
            if (_dataSource == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Runs when the screen becomes topmost again, for example after a screen above it pops, so
        /// the restrictions and focus are re-applied. It registers
        /// GenericCampaignPanelsGameKeyCategory in addition to the category registered in
        /// OnInitialize.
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
            RemoveLayer(_gauntletLayer);
            _dataSource = null;
            _gauntletLayer = null;
        }
    }
}
