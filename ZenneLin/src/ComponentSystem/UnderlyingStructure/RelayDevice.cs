/*
 * Routes components to componentizations by matching AllowList numbers. A component whose
 * componentization is not yet known waits in Components under its number and is handed over when
 * that componentization registers. Distribution does the hand-over: it copies the component's
 * subscribed event handlers onto same-named events of the componentization, registers the
 * component there and calls SetBrain. RegisterList registers each pair's componentization before
 * its components, so those go straight through.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using ZenneLin.ComponentSystem.Base;

namespace ZenneLin.ComponentSystem.UnderlyingStructure
{
    abstract class RelayDevice : RelayDeviceBase
    {
        protected Dictionary<int, ComponentizationBase> ComponentizationFunctions { get; set; } = new Dictionary<int, ComponentizationBase>();
        /// <summary>
        /// Holds only waiting components; a number's list is removed once its componentization
        /// arrives.
        /// </summary>
        protected Dictionary<int, List<ComponentBase>> Components { get; set; } = new Dictionary<int, List<ComponentBase>>();

        public RelayDevice() {}

        public RelayDevice(params ComponentBase[] componentBases)
        {
            RegistrationComponent(componentBases);
        }

        public RelayDevice(params ComponentizationBase[] componentizationBases)
        {
            RegistrationComponentizationFunction(componentizationBases);
        }

        public RelayDevice(params (ComponentizationBase, ComponentBase[])[] registerList)
        {
            RegisterList(registerList);
        }

        protected virtual RelayDeviceBase Distribution(ComponentBase component)
        {
            ComponentizationBase componentization = null;
            // Both callers check or have just added this key, so the indexer finds the target.
            componentization = ComponentizationFunctions[component.AllowList];

            Type type = component.GetType();
            EventInfo[] events = type.GetEvents(BindingFlags.Instance | BindingFlags.Public);
            foreach (EventInfo eventInfo in events)
            {
                // A field-like C# event keeps its delegate in a same-named field; a null value
                // means nothing has subscribed, so that event is skipped.
                FieldInfo fieldInfo = type.GetField(eventInfo.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                if (fieldInfo != null && fieldInfo.GetValue(component) != null)
                {   
                    Type type1 = componentization.GetType();
                    EventInfo eventInfo1 = type1.GetEvent(eventInfo.Name, BindingFlags.Instance | BindingFlags.Public);
                    // The whole multicast delegate is subscribed to the componentization's event,
                    // so raising it there calls every handler the component had attached.
                    eventInfo1.AddEventHandler(componentization, fieldInfo.GetValue(component) as Delegate);
                }
            }

            componentization.RegistrationComponent(component);
            component.SetBrain(componentization);

            return this;
        }

        public virtual RelayDeviceBase RegistrationComponent(params ComponentBase[] componentBases)
        {
            foreach (var item in componentBases)
            {
                if (ComponentizationFunctions.ContainsKey(item.AllowList))
                {
                    Distribution(item);
                }
                else
                {
                    // Example: two components with AllowList 3 that arrive before any
                    // componentization 3 end up together in one list under key 3.
                    List<ComponentBase> components = new List<ComponentBase>(); 

                    if (Components.ContainsKey(item.AllowList))
                    {
                        components = Components[item.AllowList];

                        components.Add(item);
                        Components[item.AllowList] = components;
                    }
                    else
                    {
                        components.Add(item);

                        Components.Add(item.AllowList, components);
                    }
                }
            }

            return this;
        }

        public virtual RelayDeviceBase RegistrationComponentizationFunction(params ComponentizationBase[] componentizationBases)
        {
            foreach (var item in componentizationBases)
            {
                if (ComponentizationFunctions.ContainsKey(item.AllowList))
                {
                    // A second componentization with the same AllowList replaces the first, and
                    // components already handed to the old one stay with it.
                    ComponentizationFunctions[item.AllowList] = item;
                }
                else
                {
                    ComponentizationFunctions.Add(item.AllowList, item);
                }

                if (Components.ContainsKey(item.AllowList))
                {
                    foreach(var item1 in Components[item.AllowList])
                    {
                        Distribution(item1);
                    }
                    // The entry is removed only after the loop, because the list is still being
                    // enumerated inside it.
                    Components.Remove(item.AllowList);
                }
            }

            return this;
        }

        public virtual RelayDeviceBase RegisterList(params (ComponentizationBase, ComponentBase[])[] registerList)
        {
            foreach (var item in registerList)
            {
                RegistrationComponentizationFunction(item.Item1);
                RegistrationComponent(item.Item2);
            }

            return this;
        }

        public virtual RelayDeviceBase Clear()
        {
            // Only the routing tables are emptied; components and componentizations keep their
            // links and wired handlers.
            ComponentizationFunctions.Clear();
            Components.Clear();

            return this;
        }
    }
}
