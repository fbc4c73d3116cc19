/*
 * Shows a SceneUIView on screen as a global layer. The constructor binds the view to the SceneUI
 * Gauntlet movie, limits the layer's input to the mouse and registers a disable request on the
 * active game state. OnTick then hands each frame's dt to the view, whose lifecycle runs until its
 * OnFinish removes the layer.
 */
using ZenneLin.SceneUI.ViewModels;
using TaleWorlds.Core;
using TaleWorlds.Engine.GauntletUI;
using TaleWorlds.GauntletUI.Data;
using TaleWorlds.Library;
using TaleWorlds.ScreenSystem;

namespace ZenneLin.SceneUI.Layer
{
    internal class SceneUIManager : GlobalLayer
    {
        /// <summary>
        /// Static so SceneUIView.OnFinish can find the layer to remove; each new manager replaces
        /// the previous one.
        /// </summary>
        public static SceneUIManager Current { get; private set; }
        private static SceneUIView _dataSource;
        private static GauntletLayer _layer;
        private static IGauntletMovie _movie;
        public SceneUIManager(SceneUIView eventView)
        {
            Current = this;
            _dataSource = eventView;
            if (_dataSource == null)
            {
                _dataSource = new SceneUIView();
            }
            _layer = new GauntletLayer(4007, "GauntletLayer", false);
            LoadMovie(false);
            base.Layer = _layer;
            _layer.InputRestrictions.SetInputRestrictions(false, InputUsageMask.Mouse);
            Game.Current.GameStateManager.RegisterActiveStateDisableRequest(this);
        }

        public void LoadMovie(bool forMultiplayer)
        {
            if (_movie != null)
            {
                _layer.ReleaseMovie(_movie);
            }
            if (forMultiplayer)
            {
                _movie = _layer.LoadMovie("SceneUI", _dataSource);
            }
            else
                _movie = _layer.LoadMovie("SceneUI", _dataSource);
        }
        protected override void OnTick(float dt)
        {
            _dataSource.OnTick(dt);
        }
    }
}
