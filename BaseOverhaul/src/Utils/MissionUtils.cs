/*
 * Classes the starting mission from the campaign state: the player's map event (siege assault,
 * hideout battle, else field battle), else the settlement the player is in (the town's centre or
 * arena scene, a village), else unknown.
 */
using BaseOverhaul.SceneMissionLogic;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.CampaignSystem.Settlements.Locations;
using TaleWorlds.MountAndBlade;

namespace BaseOverhaul.Utils
{
    public static class MissionUtils
    {
        public static TorchFlagSetting.MissionType GetMissionType(Mission mission)
        {
            MapEvent mapEvent = MapEvent.PlayerMapEvent;
            if (mapEvent != null)
            {
                if (mapEvent.IsSiegeAssault)
                {
                    return TorchFlagSetting.MissionType.Siege;
                }
                return mapEvent.IsHideoutBattle ? TorchFlagSetting.MissionType.Hideout : TorchFlagSetting.MissionType.FieldBattle;
            }
            Settlement settlement = Settlement.CurrentSettlement;
            if (settlement != null && settlement.IsTown && LocationComplex.Current != null)
            {
                int level = settlement.Town.GetWallLevel();
                if (mission.SceneName == LocationComplex.Current.GetLocationWithId("center")?.GetSceneName(level))
                {
                    return TorchFlagSetting.MissionType.TownVisit;
                }
                if (mission.SceneName == LocationComplex.Current.GetLocationWithId("arena")?.GetSceneName(level))
                {
                    return TorchFlagSetting.MissionType.Tournament;
                }
            }
            if (settlement != null && settlement.IsVillage)
            {
                return TorchFlagSetting.MissionType.VillageVisit;
            }
            return TorchFlagSetting.MissionType.Unknown;
        }
    }
}
