/*
 * A mission logic with no behavior of its own, built from an array of troop suppliers.
 */
using TaleWorlds.MountAndBlade;

namespace SettlementSelfBuild.SettlementMissionLogic
{
    public class newMissionController : MissionLogic
    {
        public newMissionController(IMissionTroopSupplier[] troopSuppliers)
        {
        }
    }
}
