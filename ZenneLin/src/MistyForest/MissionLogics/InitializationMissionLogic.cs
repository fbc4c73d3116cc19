/*
 * Mission logic that runs one-time setup on the first mission tick and blocks leaving the mission
 * until the shared sign-out flag is set. Setup moves the player, initializes the current instance
 * zone and its monster spawn points, then fogs the scene.
 */
using Helpers;

using ZenneLin.MistyForest.Globals;

using TaleWorlds.Core;
using TaleWorlds.Localization;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;

namespace ZenneLin.MistyForest.MissionLogics
{
    class InitializationMissionLogic : MissionLogic
    {
        private bool IsInitialization = false;

        public override void OnMissionTick(float dt)
        {
            // The flag set at the end of this block limits setup to the first tick.
            if (!IsInitialization)
            {
                Agent.Main.TeleportToPosition(new Vec3(529, 630, 41));
                ZenneLin.InstanceZonesSystem.Realization.InstanceZones.Current.Initialize();
                // Spawn points are created only after Initialize, using the zone's victoryTimes
                // value.
                ZenneLin.InstanceZonesSystem.Realization.InstanceZones.Current.FindComponent<ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.MonsterSystemComponent>().CreateSpawnPoint(ZenneLin.InstanceZonesSystem.Realization.InstanceZones.Current.victoryTimes);


                Vec3 vec3 = new Vec3(0.4f, 0.5f, 0.4f);
                base.Mission.Scene.SetFog(500, ref vec3, 2);
                base.Mission.Scene.SetFogAdvanced(0, 0, -38);
                IsInitialization = true;
            }



        }

        public override InquiryData OnEndMissionRequest(out bool canLeave)
        {
            // Until IsSignOut is set elsewhere, every leave request is refused with a hint to kill
            // monsters.
            if (GlobalDatas.IsSignOut == false)
            {
                canLeave = false;
                MBInformationManager.AddQuickInformation(new TextObject("{=strMistyForest002}你需要击杀怪物才能找到脱离的方法……"), 0, null, "");
            }
            else
            {
                canLeave = true;
            }
            return default;
        }
    }
}
