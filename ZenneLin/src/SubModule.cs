/*
 * Hooks the mod into the game's lifecycle callbacks. On module load it sets the map camera vector,
 * applies every Harmony patch in the assembly and loads interface images. On campaign start it
 * registers the campaign behaviors, and during missions it adds an extra view to one named scene.
 * Each application tick it drains a static queue of deferred actions. When a campaign ends it
 * clears the saved globals and resets the static scene-preset fields.
 */
using ZenneLin.ComponentSystem.Example;
using System;
using System.Collections.Generic;
using TaleWorlds.CampaignSystem;
using HarmonyLib;
using ZenneLin.NewGlobals;
using ZenneLin.NewRandomEvents.Behaviors;
using ZenneLin.NewRandomEvents.Globals;
using ZenneLin.ScenePresetMissionLogics;
using ZenneLin.MistyForest.Behaviors;
using ZenneLin.Utils;
using ZenneLin.NewCreateMyWarband.Behaviors;
using ZenneLin.NewCreateMyWarband.Globals;
using ZenneLin.UISystem.UILoadPNGPackage;
using TaleWorlds.Library;
using ZenneLin.NewBanditSystem.CreateNewBanditModule.Behaviors;
using ZenneLin.Behaviors;
using ZenneLin.CampaignBehaviors;
using ZenneLin.LordDecision.Behaviors;
using ZenneLin.DialogBox.GlobalLayerS;

using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;

namespace ZenneLin
{
    internal class SubModule : MBSubModuleBase
    {
        /// <summary>
        /// Static queue filled by ExecuteActionOnNextTick and drained in OnApplicationTick; being
        /// static, it outlives any single game or campaign.
        /// </summary>
        private static List<Action> ActionsToExecuteNextTick = new List<Action>();
        internal static Harmony harmony;
        private bool _initialized = false;
        protected override void OnSubModuleLoad()
        {
            float MyMapCameraSacle = 850;
            float MyMapCameraSpace = 850;

            // Both components are 850, so the vector handed to HarmonyComputeMapCamera is (850,
            // 850); it is assigned before patching, so the value is already in place whenever
            // patched code runs.
            HarmonyComputeMapCamera.vec2 = new Vec2(MyMapCameraSacle, MyMapCameraSpace);
            harmony = new Harmony("PritaRex.MB2.TheLandOfZaltavo");
            // Applies every Harmony patch class in this assembly under the id above; the instance
            // is kept in a static field so other code can reach it.
            harmony.PatchAll();
            LoadPNGUtils.Instance.LoadPNG("EventUI");


        }

        protected override void OnGameStart(Game game, IGameStarter gameStarterObject)
        {
            // Behaviors are registered only for campaign games; any other kind of game starter
            // gets none of them.
            if (gameStarterObject is CampaignGameStarter gameInitializer)
            {
                AddBehaviors(gameInitializer);

                gameInitializer.AddBehavior(new CreateNewBanditBehaviors());

                gameInitializer.AddBehavior(new TryTry());
                gameInitializer.AddBehavior(new LordDecisionBehaviors());
                gameInitializer.AddBehavior(new SaveBehaviors());
                gameInitializer.AddBehavior(new MistyForestStartLoadBehavior());
                gameInitializer.AddBehavior(new InstanceZonesSystem.Save.Globals.SaveBehaviors());
                gameInitializer.AddBehavior(new MistyForest.Behaviors.cs());

            }



        }

        public override void OnMissionBehaviorInitialize(Mission mission)
        {
            // The scene name must match exactly; every other mission runs without the extra view.
            if (mission.SceneName == "zaltavo_first_night")
            {
                Mission.Current.AddMissionBehavior(new AddAdditionalMissionBehaviourView());
            }
        }
        public static void ExecuteActionOnNextTick(Action action)
        {
            // Null actions are dropped here, so the tick loop never invokes null.
            if (action == null) return;
            ActionsToExecuteNextTick.Add(action);
        }

        private void AddBehaviors(CampaignGameStarter gameInitializer)
        {
            gameInitializer.AddBehavior(new CreateMyWarbandBaseBehaviors());


        }


        protected override void OnBeforeInitialModuleScreenSetAsRoot()
        {
            base.OnBeforeInitialModuleScreenSetAsRoot();

        }

        protected override void OnApplicationTick(float dt)
        {
            // Queued actions run in the order they were added; the list is cleared before they
            // run so each one runs once.
            if (ActionsToExecuteNextTick.Count > 0)
            {
                List<Action> actions = new List<Action>(ActionsToExecuteNextTick);
                ActionsToExecuteNextTick.Clear();
                foreach (Action action in actions)
                {
                    action();
                }
            }
        }

        public override void OnInitialState()
        {
            DialogBoxManager.OnInitialize();
        }
        public override void OnGameEnd(Game game)
        {
            // State is reset only when a campaign ends, not when other game types end.
            if (game.GameType is TaleWorlds.CampaignSystem.Campaign campaign)
            {


                // Registers the three global types with clearFieldsT, and AutoClear on the next
                // line then clears them.
                Global.clearFieldsT.Add(new Type[] { typeof(SaveGlobals), typeof(GlobalsDatas), typeof(InstanceZonesSystem.Save.Globals.SaveGlobals) });
                Global.clearFieldsT.AutoClear();
                RelayDeviceExample.Instance.Clear();
                FirstScenePreset.formation1 = null;
                FirstScenePreset.formation2 = null;
                FirstScenePreset.formation3 = null;
                // Collections are replaced with new empty ones instead of being nulled, and flags
                // and the counter are set to fixed values, so the next campaign's scene preset
                // begins from the same state.
                FirstScenePreset.CoordinatePoints = new List<Vec3>();
                FirstScenePreset.agent2 = null;
                FirstScenePreset.agent3 = null;
                FirstScenePreset.agent10 = null;
                FirstScenePreset.agents3 = new List<Agent>();
                FirstScenePreset.flag10 = false;
                FirstScenePreset.flag12 = true;
                FirstScenePreset.flag13 = true;
                FirstScenePreset.flag14 = false;
                FirstScenePreset.agents = new Dictionary<int, Agent>();
                FirstScenePreset.i = 0;
            }

        }

        public override void OnBeforeMissionBehaviorInitialize(Mission mission)
        {
            _initialized = true;

        }
    }

}
