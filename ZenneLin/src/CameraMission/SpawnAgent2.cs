/*
 * Subclass of SpawnAgent that only forwards its troop suppliers to the base constructor.
 */
namespace ZenneLin.CameraMission
{
    using TaleWorlds.MountAndBlade;

    public class SpawnAgent2 : SpawnAgent
    {
        public SpawnAgent2(IMissionTroopSupplier[] troopSuppliers) : base(troopSuppliers)
        {
        }
    }
}
