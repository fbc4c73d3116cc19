/*
 * Contract that picks which InstanceZonesMonster to spawn at a given SpawnPoint, drawing from a
 * MonsterProbabilityQueue.
 */
using ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.MosnterPackage;

namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.SpawnPointPackage.MosterProBabitityHandlePackage
{
    internal interface IMonsterProBabilityHandle
    {
        InstanceZonesMonster Handle(MonsterProbabilityQueue monsterProbabilityQueue, SpawnPoint spawnPoint);

    }
}
