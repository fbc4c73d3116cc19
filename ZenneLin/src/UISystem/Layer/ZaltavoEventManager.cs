/*
 * Shows the EventUI Gauntlet movie on a global layer bound to an EventView, and keeps the
 * StopGameOnFocusLost setting off while Islock is true. The layer, movie and data source are
 * static, so each new instance replaces the ones built by the previous instance.
 */
using SandBox.View;
using SandBox.ViewModelCollection;
using TaleWorlds.Core;
using TaleWorlds.Core.ViewModelCollection;
using TaleWorlds.Engine.GauntletUI;
using TaleWorlds.GauntletUI;
using TaleWorlds.GauntletUI.Data;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.ScreenSystem;
using ZenneLin.UISystem.ViewModels;
using TaleWorlds.MountAndBlade;
using TaleWorlds.CampaignSystem;

namespace ZenneLin.UISystem.Layer
{
    public class ZaltavoEventManager : GlobalLayer
    {
        private static EventView _dataSource;
        public bool Islock=true;
        private static GauntletLayer _layer;
        private static IGauntletMovie _movie;
        internal static bool StopGameOnFocusLost;
        /// <summary>
        /// A null eventView is replaced by a new EventView. The setting's current value is copied
        /// to the static field before OnTick starts overwriting it. The layer is created before
        /// LoadMovie, because LoadMovie loads the movie into that layer.
        /// </summary>
        public ZaltavoEventManager(EventView eventView) : base()
        {
            _dataSource = eventView;
            if (_dataSource ==null)
            {
                _dataSource = new EventView();
            }
            _dataSource.AddEventManager(this);
            ZaltavoEventManager.StopGameOnFocusLost = BannerlordConfig.StopGameOnFocusLost;
            _layer = new GauntletLayer(4007, "GauntletLayer", false);
            LoadMovie(false);
            _layer.IsFocusLayer = true;
            base.Layer = _layer;
            _layer.InputRestrictions.SetInputRestrictions(false, InputUsageMask.Mouse);
            Game.Current.GameStateManager.RegisterActiveStateDisableRequest(this);
            


        }
        
        /// <summary>
        /// Releases any previous movie first, so only one movie is loaded at a time. Both branches
        /// load the same EventUI movie.
        /// </summary>
        public void LoadMovie(bool forMultiplayer)
        {
            if (_movie != null)
            {
                _layer.ReleaseMovie(_movie);
            }
            if (forMultiplayer)
            {
                _movie = _layer.LoadMovie("EventUI", _dataSource);
                return;
            }
            _movie = _layer.LoadMovie("EventUI", _dataSource);
        }
        /// <summary>
        /// Runs on every tick, so the setting is switched off again if anything turns it back on
        /// while Islock is set.
        /// </summary>
        protected override void OnTick(float dt)
        {
            if (Islock)
            {
                if (BannerlordConfig.StopGameOnFocusLost)
                {
                    BannerlordConfig.StopGameOnFocusLost = false;
                }
            }

        }



    }
}
