/*
 * Loot drop contract: fetch a typed DropSystemComponent, or Run with a victory count.
 */
namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.DropSystemPackage
{
    internal interface IDropSystem
    {
        T GetDropSystemComponent<T>() where T : DropSystemComponent;
        void Run(float victoryTimes);
    }
}
