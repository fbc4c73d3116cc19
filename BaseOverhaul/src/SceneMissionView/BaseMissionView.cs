/*
 * Installs a private camera as the mission screen's custom camera. CreateCamera makes the camera,
 * copies the combat camera's parameters when there is one, and turns off mouse-wheel input on the
 * scene layer. After that, every screen tick sets it as the custom camera whenever none is set, so
 * it is put back if it gets cleared.
 */
using TaleWorlds.Engine;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.MountAndBlade.View;
using TaleWorlds.MountAndBlade.View.MissionViews;
using BaseOverhaul.SceneMissionLogic;

namespace BaseOverhaul.SceneMissionView
{
    [DefaultView]
    public class BaseMissionView : MissionView
    {
        private Camera _camera;
        public override void OnCreated()
        {
            base.OnCreated();
        }
        public override void OnMissionScreenTick(float dt)
        {
            base.OnMissionScreenTick(dt);
            // Nothing happens until CreateCamera has set _camera.
            if (this._camera != null)
            {
                this.UpdateCamera();
            }
        }
        private void CreateCamera()
        {
            this._camera = Camera.CreateCamera();
            Camera combatCamera = base.MissionScreen.CombatCamera;
            bool hasCombatCamera = combatCamera != null;
            if (hasCombatCamera)
            {
                this._camera.FillParametersFrom(combatCamera);
            }
            base.MissionScreen.SceneLayer.Input.IsMouseWheelAllowed = false;
        }
        private void UpdateCamera()
        {
            bool noCustomCamera = base.MissionScreen.CustomCamera == null;
            if (noCustomCamera)
            {
                base.MissionScreen.CustomCamera = this._camera;
            }
        }
    }
}
