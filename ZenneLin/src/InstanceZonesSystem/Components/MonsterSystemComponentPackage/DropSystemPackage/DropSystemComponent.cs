/*
 * Base drop reward. Name, the runtime type name, lets DropSystem refuse duplicates, and the
 * default Run does nothing.
 */
namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.DropSystemPackage
{
    internal abstract class DropSystemComponent
    {
        public string Name => GetType().Name;
        public virtual DropSystemComponent Run(float victoryTimes) { return this; }

        public DropSystemComponent(int count)
        {

        }
    }
}
