/*
 * Opens the scene for a location entered inside a settlement and chooses the mission kind from the
 * location's string id. Outdoor areas open as village missions and interior ones as indoor
 * missions. Each loads the location's scene variant for an upgrade level read from
 * Settlement.CurrentSettlement, so that settlement must be set whenever a mission is opened. The
 * base LocationEncounter is built from the settlement passed to the constructor.
 */
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.Settlements.Locations;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Localization;
using SandBox;

namespace SettlementSelfBuild.Utils
{
    public class ZaltavoSettlementEncounter : LocationEncounter
    {
        public override IMission CreateAndOpenMissionController(Location nextLocation, Location previousLocation = null, CharacterObject talkToChar = null, string playerSpecialSpawnTag = null)
        {
            IMission result = null;
            if (nextLocation.StringId == "player_settlement_center")
            {
                // A town uses its wall level to pick the scene variant, and any other kind of
                // settlement uses level 1. The same rule is repeated in every branch below except
                // the lords hall.
                int upgradeLevel = Settlement.CurrentSettlement.IsTown ? Settlement.CurrentSettlement.Town.GetWallLevel() : 1;
                // Outdoor areas go through OpenVillageMission, while the house, updated house,
                // witch house and lords hall go through OpenIndoorMission.
                result = SandBoxMissions.OpenVillageMission(nextLocation.GetSceneName(upgradeLevel), nextLocation);
            }
            else if (nextLocation.StringId == "player_settlement_house")
            {
                int upgradeLevel = Settlement.CurrentSettlement.IsTown ? Settlement.CurrentSettlement.Town.GetWallLevel() : 1;
                result = SandBoxMissions.OpenIndoorMission(nextLocation.GetSceneName(upgradeLevel), nextLocation);
            }
            else if (nextLocation.StringId == "player_settlement_resource")
            {
                int upgradeLevel = Settlement.CurrentSettlement.IsTown ? Settlement.CurrentSettlement.Town.GetWallLevel() : 1;
                result = SandBoxMissions.OpenVillageMission(nextLocation.GetSceneName(upgradeLevel), nextLocation);
            }
            else if (nextLocation.StringId == "settlment_after_resource")
            {
                int upgradeLevel = Settlement.CurrentSettlement.IsTown ? Settlement.CurrentSettlement.Town.GetWallLevel() : 1;
                result = SandBoxMissions.OpenVillageMission(nextLocation.GetSceneName(upgradeLevel), nextLocation);
            }
            else if (nextLocation.StringId == "player_settlement_lordshall")
            {
                // The lords hall fetches its tag for civilian upgrade level 1 and passes it as the
                // fourth argument of OpenIndoorMission, but its scene name is always taken for
                // level 0, whatever kind of settlement this is.
                string stringId2 = Campaign.Current.Models.LocationModel.GetCivilianUpgradeLevelTag(1);
                int upgradeLevel = 0;
                result = SandBoxMissions.OpenIndoorMission(nextLocation.GetSceneName(upgradeLevel), nextLocation, null, stringId2);
            }
            else if (nextLocation.StringId == "settlment_elf_village")
            {
                int upgradeLevel = Settlement.CurrentSettlement.IsTown ? Settlement.CurrentSettlement.Town.GetWallLevel() : 1;
                result = SandBoxMissions.OpenVillageMission(nextLocation.GetSceneName(upgradeLevel), nextLocation);
            }
            else if (nextLocation.StringId == "player_settlement_updatedhouse")
            {
                int upgradeLevel = Settlement.CurrentSettlement.IsTown ? Settlement.CurrentSettlement.Town.GetWallLevel() : 1;
                result = SandBoxMissions.OpenIndoorMission(nextLocation.GetSceneName(upgradeLevel), nextLocation);
            }
            else if (nextLocation.StringId == "settlment_witch_house")
            {
                int upgradeLevel = Settlement.CurrentSettlement.IsTown ? Settlement.CurrentSettlement.Town.GetWallLevel() : 1;
                result = SandBoxMissions.OpenIndoorMission(nextLocation.GetSceneName(upgradeLevel), nextLocation);
            }
            // This is still null for any location id not listed above.
            return result;
        }


        /// <summary>
        /// The constructor only passes the settlement on to LocationEncounter.
        /// </summary>
        public ZaltavoSettlementEncounter(Settlement settlement) : base(settlement)
        {
        }
    }
}
