/*
 * Full-screen Gauntlet UI for editing the warband. On initialize it copies saved character data
 * into the shared unit list, builds the view model and layer, loads the CreateMyWarband movie and
 * takes input focus. Activate and deactivate hand focus back and forth, and finalize releases the
 * movie and layer. The view model, layer and movie sit in static fields, so only one screen's
 * state exists at a time, and isActive reports whether that state is currently set.
 */
using ZenneLin.NewCreateMyWarband.Globals;
using ZenneLin.NewCreateMyWarband.MyWarbandUnit;
using ZenneLin.NewCreateMyWarband.ViewModels;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Engine.GauntletUI;
using TaleWorlds.GauntletUI.Data;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.ScreenSystem;
using TaleWorlds.SaveSystem;

namespace ZenneLin.NewCreateMyWarband.Screens
{
    public class CreateMyWarbandBaseScreen : ScreenBase
    {
        [SaveableField(0)]
        public static CreateMyWarbandBaseVM _dataSource;
        [SaveableField(1)]
        public static GauntletLayer _gauntletLayer;
        [SaveableField(2)]
        public static GauntletMovie _movie;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Runs before the view model is created, so units already carry their saved data when
            // it is built.
            LoadWork();
            _dataSource = new CreateMyWarbandBaseVM();
            _gauntletLayer = new GauntletLayer(1000, "GauntletLayer");
            _gauntletLayer.IsFocusLayer = true;
            _movie = (GauntletMovie)_gauntletLayer.LoadMovie("CreateMyWarband", _dataSource);
            _gauntletLayer.Input.RegisterHotKeyCategory(HotKeyManager.GetCategory("GenericPanelGameKeyCategory"));
            _gauntletLayer.InputRestrictions.SetInputRestrictions(true, (InputUsageMask)7);
            _gauntletLayer.IsFocusLayer = true;
            // Paired with the unregister call in OnFinalize, so each screen instance must be
            // finalized to lift the request.
            Game.Current.GameStateManager.RegisterActiveStateDisableRequest(this);
            AddLayer(_gauntletLayer);
            ScreenManager.TrySetFocus(_gauntletLayer);
        }
        //存档的时候的读取，下面的函数可以先继承GlobalsDatas.SaveCharacterObjects信息，方便多次打开ui更改人物配置
        public static void LoadWork()
        {
            // A null dictionary skips restoring. Saved ids with no matching unit are ignored, and
            // every unit sharing an id receives the same saved object.
            if (GlobalsDatas.SaveCharacterObjects != null)
            // Character id与SaveCharacterObject一一对应
            foreach (string Id in GlobalsDatas.SaveCharacterObjects.Keys)
                {
                    foreach (MyWarbandUnitBase mm in GlobalsDatas.MyWarbandUnitBase)
                    {
                        if (mm.Id == Id)
                        {
                            mm.MySaveCharacterObject = GlobalsDatas.SaveCharacterObjects[Id];
                            mm.ReadSaveCharacterObject();
                        }
                    }
                }
        }
        public bool isActive()
        {
            // True only between OnInitialize and OnFinalize, because finalize clears the static
            // view model.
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
            _gauntletLayer.InputRestrictions.SetInputRestrictions(true, (InputUsageMask)7);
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
            if (LoadingWindow.GetGlobalLoadingWindowState())
            {
                LoadingWindow.DisableGlobalLoadingWindow();
            }
            Game.Current.GameStateManager.UnregisterActiveStateDisableRequest(this);
            // The movie is released while the layer still exists, and only then is the layer
            // removed. Clearing the statics afterwards makes isActive return false.
            _gauntletLayer.ReleaseMovie(_movie);
            RemoveLayer(_gauntletLayer);
            _movie = null;
            _dataSource = null;
            _gauntletLayer = null;
        }
    }
}
