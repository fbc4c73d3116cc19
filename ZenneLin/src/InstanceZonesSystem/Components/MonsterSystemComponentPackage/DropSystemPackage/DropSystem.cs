/*
 * Collects drop components, at most one per concrete type, and runs them all in insertion order
 * with the same victory count.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.DropSystemPackage
{
    internal class DropSystem : IDropSystem
    {
        List<DropSystemComponent> Components { get; set; } = new List<DropSystemComponent>();
        public DropSystem AddDropSystemComponent<T>(T components) where T : DropSystemComponent
        {
            // Duplicates are judged by type name, so a second GoldDropSystemComponet is ignored
            // and the first one keeps its count.
            if (Components.Count == 0 || Components.All(d => d.Name != components.Name)) Components.Add(components);
            return this;
        }

        public T GetDropSystemComponent<T>() where T : DropSystemComponent
        {
            for (int i = 0; i < Components.Count; i++)
            {
                // Matches T or any subclass of it, and returns null when none is held.
                if (Components[i] is T s) return s;
            }

            return null;
        }

        public void Run(float victoryTimes)
        {
            foreach (var DropTools in Components) DropTools.Run(victoryTimes);
        }
    }
}
