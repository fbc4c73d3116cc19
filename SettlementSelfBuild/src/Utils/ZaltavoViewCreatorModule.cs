/*
 * Supplies the mission views for missions opened with the type name "SepcialMission", which the
 * camp opener uses. The game's view creator system finds the class through its ViewCreatorModule
 * attribute and the method through its ViewMethod attribute. It then calls the method with the new
 * mission to get the UI, camera, sound and marker views to display. The list is built fresh on
 * each call, so every mission gets its own view instances.
 */
using Helpers;
using HarmonyLib;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade.View.MissionViews;
using SandBox;
using TaleWorlds.CampaignSystem.Map;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.CampaignSystem.Settlements.Locations;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Library;
using TaleWorlds.CampaignSystem.Actions;
using SettlementSelfBuild.SettlementMissionLogic;
using TaleWorlds.MountAndBlade.View.Screens;
using SandBox.View.Missions;
using TaleWorlds.Engine;
using TaleWorlds.MountAndBlade.View;
using System.Collections.Generic;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.MountAndBlade;
using SandBox.View;
using TaleWorlds.CampaignSystem.Extensions;
using TaleWorlds.MountAndBlade.View.MissionViews.Sound.Components;
using TaleWorlds.MountAndBlade.View.MissionViews.Sound;
using SandBox.View.Missions.Sound.Components;
using TaleWorlds.ObjectSystem;
using SettlementSelfBuild.Utils;

namespace SettlementSelfBuild.Utils
{
    [ViewCreatorModule]
    internal class ZaltavoViewCreatorModule
    {
        /// <summary>
        /// This string must match the mission type name passed to MissionState.OpenNew exactly,
        /// spelling included, or these views are not picked for that mission.
        /// </summary>
        [ViewMethod("SepcialMission")]
        public static MissionView[] OpenVillageMission(Mission mission)
        {
            List<MissionView> list = new List<MissionView>();
            list.Add(new MissionCampaignView());
            // The conversation camera and conversation view go with the MissionConversationLogic
            // that the camp mission adds, so talking to an agent has both a camera and a UI.
            list.Add(new MissionConversationCameraView());
            list.Add(SandBoxViewCreator.CreateMissionConversationView(mission));
            // The escape menu receives the campaign's ironman setting as it stands when the
            // mission opens.
            list.Add(ViewCreator.CreateMissionSingleplayerEscapeMenu(CampaignOptions.IsIronmanMode));
            list.Add(ViewCreator.CreateOptionsUIHandler());
            list.Add(ViewCreator.CreateMissionMainAgentEquipDropView(mission));
            list.Add(new MissionSingleplayerViewHandler());
            list.Add(ViewCreator.CreateMissionAgentStatusUIHandler(mission));
            list.Add(ViewCreator.CreateMissionMainAgentEquipmentController(mission));
            list.Add(ViewCreator.CreateMissionAgentLockVisualizerView(mission));
            // Music for this mission comes only from the settlement and alley-fight components.
            list.Add(new MusicMissionView(new MusicBaseComponent[]
            {
                new MusicMissionSettlementComponent(),
                new MusicMissionAlleyFightComponent()
            }));
            list.Add(SandBoxViewCreator.CreateMissionBarterView());
            list.Add(ViewCreator.CreateMissionLeaveView());
            list.Add(new MissionBoundaryWallView());
            list.Add(SandBoxViewCreator.CreateMissionNameMarkerUIHandler(mission));
            list.Add(new MissionItemContourControllerView());
            list.Add(new MissionAgentContourControllerView());
            list.Add(new MissionCampaignBattleSpectatorView());
            list.Add(ViewCreator.CreatePhotoModeView());
            list.Add(ViewCreator.CreateSingleplayerMissionKillNotificationUIHandler());
            return list.ToArray();
        }
    }

}
