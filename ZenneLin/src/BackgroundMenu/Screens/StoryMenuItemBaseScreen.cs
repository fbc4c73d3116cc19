/*
 * Hosts the story dialog as a full screen. BackgroundMenuEvent.AddOnStoryMenu stores a
 * StoryMenuItemVM in the static _dataSource and pushes this screen, and OnInitialize then loads
 * the StoryMenu movie with it on a focused layer that captures all input. OnActivate and
 * OnDeactivate regain and release focus as other screens cover it, and OnFinalize removes the
 * layer and clears the statics. Because this state is static, only one such dialog can be staged
 * at a time.
 */
using ZenneLin.BackgroundMenu.ViewModelS;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Engine.GauntletUI;
using TaleWorlds.GauntletUI.Data;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade.View;
using TaleWorlds.SaveSystem;
using TaleWorlds.ScreenSystem;

namespace ZenneLin.BackgroundMenu.Screens
{
    public class StoryMenuItemBaseScreen : ScreenBase
    {
        [SaveableField(0)]
        public static StoryMenuItemVM? _dataSource;

        [SaveableField(1)]
        public static GauntletLayer? _gauntletLayer;

        [SaveableField(2)]
        public static GauntletMovie? _movie;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Publishes the view model through the behavior's static field before the movie is
            // loaded.
            BackgroundMenu.Behaviors.StoryMenuItemBaseBehaviors.backgroundMenuItemVM = _dataSource;
            _gauntletLayer = new GauntletLayer(1000, "GauntletLayer");
            _gauntletLayer.IsFocusLayer = true;
            _movie = (GauntletMovie)_gauntletLayer.LoadMovie("StoryMenu", (ViewModel)_dataSource);
            _gauntletLayer.Input.RegisterHotKeyCategory(HotKeyManager.GetCategory("GenericPanelGameKeyCategory"));
            _gauntletLayer.InputRestrictions.SetInputRestrictions(true, InputUsageMask.All);
            _gauntletLayer.IsFocusLayer = true;
            // Registers a disable request on the active game state, keyed on the view model.
            Game.Current.GameStateManager.RegisterActiveStateDisableRequest(_dataSource);
            ScreenManager.TopScreen.AddLayer(_gauntletLayer);
            ScreenManager.TrySetFocus(_gauntletLayer);
        }

        /// <summary>
        /// Returns true from the moment a view model is staged until OnFinalize clears it. It reads
        /// static state, so every instance gives the same answer.
        /// </summary>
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
