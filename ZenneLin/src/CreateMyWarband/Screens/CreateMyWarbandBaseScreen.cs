/*
 * Opens the warband panel as a Gauntlet layer. The layer loads the "CreateMyWarband" movie bound
 * to a CreateMyWarbandBaseVM. The view model, layer and movie sit in static fields, so every
 * instance of this screen shares them. The same view model is also handed to
 * CreateMyWarbandBaseBehaviors. OnInitialize creates everything and takes focus. OnActivate and
 * OnDeactivate take and release input focus. OnFinalize removes the layer and clears the shared
 * view model and layer, which is what makes isActive return false again.
 */
using HarmonyLib;
using ZenneLin.CreateMyWarband.Behaviors;
using ZenneLin.CreateMyWarband.ViewModels;
using System.Linq;
using TaleWorlds.Core;
using TaleWorlds.Engine.GauntletUI;
using TaleWorlds.GauntletUI.Data;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.ScreenSystem;
using TaleWorlds.SaveSystem;

namespace ZenneLin.CreateMyWarband.Screens
{
    public class CreateMyWarbandBaseScreen : ScreenBase
    {
        /// <summary>
        /// Static, so a second screen instance overwrites the references held by the first.
        /// </summary>
        [SaveableField(0)]
        public static CreateMyWarbandBaseVM _dataSource;
        [SaveableField(1)]
        public static GauntletLayer _gauntletLayer;
        [SaveableField(2)]
        public static GauntletMovie _movie;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            _dataSource = new CreateMyWarbandBaseVM("wsz");
            // Published so the behavior works on the same view model instance the movie is bound
            // to.
            CreateMyWarbandBaseBehaviors.createMyWarbandBaseVM = _dataSource;
            // Drawn at layer order 1000 and marked as the focus layer as soon as it is created.
            _gauntletLayer = new GauntletLayer(1000, "GauntletLayer", false) { IsFocusLayer = true };
            _movie = (GauntletMovie)_gauntletLayer.LoadMovie("CreateMyWarband", _dataSource);
            _gauntletLayer.Input.RegisterHotKeyCategory(HotKeyManager.GetCategory("GenericPanelGameKeyCategory"));
            // Restricts input for all usage types to this layer while the panel is open.
            _gauntletLayer.InputRestrictions.SetInputRestrictions(true, InputUsageMask.All);
            _gauntletLayer.IsFocusLayer = true;
            // The view model itself is passed as the requester, so the same object identifies this
            // request.
            Game.Current.GameStateManager.RegisterActiveStateDisableRequest(_dataSource);
            ScreenManager.TopScreen.AddLayer(_gauntletLayer);

            ScreenManager.TrySetFocus(_gauntletLayer);

        }

        /// <summary>
        /// True from OnInitialize until OnFinalize clears the shared view model, for any instance,
        /// since the field is static.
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
            // Reapplies the input restrictions on each activation. Note that it registers a
            // different hotkey category from the one OnInitialize registers.
            _gauntletLayer.InputRestrictions.SetInputRestrictions(true, InputUsageMask.All);
            _gauntletLayer.Input.RegisterHotKeyCategory(HotKeyManager.GetCategory("GenericCampaignPanelsGameKeyCategory"));
            _gauntletLayer.IsFocusLayer = true;
            ScreenManager.TrySetFocus(_gauntletLayer);
            ScreenManager.TrySetFocus(_gauntletLayer);
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            // Releases focus so other layers can receive input while this screen is inactive.
            _gauntletLayer.IsFocusLayer = false;
            ScreenManager.TryLoseFocus(_gauntletLayer);
        }

        protected override void OnFinalize()
        {
            base.OnFinalize();
            this.RemoveLayer(_gauntletLayer);
            // After this, isActive returns false. Using _gauntletLayer in OnActivate or
            // OnDeactivate would then dereference null.
            _dataSource = null;
            _gauntletLayer = null;
        }
    }
}
