/*
 * Declares a mission logic type with no members of its own, so everything it does comes from
 * MissionLogic.
 */
using SandBox;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;

namespace SettlementSelfBuild.SettlementMissionLogic
{
    public class SpecialBattleMissionController : MissionLogic
    {
        
    }
}
