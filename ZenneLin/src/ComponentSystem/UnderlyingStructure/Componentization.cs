/*
 * Base for a componentization that holds components keyed by their runtime type name and is
 * identified by an id and an AllowList number, which a relay device uses as its routing key. The
 * setters and registration methods return this so calls can be chained. The three-argument
 * constructor registers the new object with a relay device once its id and AllowList are set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Authentication;

using ZenneLin.ComponentSystem.Base;

using TaleWorlds.Localization;

using SandBox.View;



namespace ZenneLin.ComponentSystem.UnderlyingStructure
{
    abstract class Componentization : ComponentizationBase
    {
        /// <summary>
        /// Only one component per type name is held; RegistrationComponent ignores a second
        /// instance of the same type and keeps the first.
        /// </summary>
        protected virtual Dictionary<string, ComponentBase> Components { get; set; } = new Dictionary<string, ComponentBase>();

        public virtual string ComponentizationId { get; set; }
        public virtual int AllowList { get; set; } 

        public Componentization() { }

        public Componentization(string componentizationId) 
        {
            ComponentizationId = componentizationId;
        }

        public Componentization(string componentizationId, int allowList)
        {
            ComponentizationId = componentizationId;
            AllowList = allowList;
        }

        public Componentization(string componentizationId, int allowList, RelayDeviceBase relayDeviceBase)
        {
            ComponentizationId = componentizationId; 
            AllowList = allowList;

            // AllowList is assigned before this call because the relay device files this object
            // under that number.
            relayDeviceBase.RegistrationComponentizationFunction(this); 
        }

        public virtual ComponentizationBase Clear()
        {
            foreach (ComponentBase component in Components.Values)
            {
                // Each component is told to clear, but the components stay registered and the
                // dictionary is not emptied.
                component.Clear();
            }
            return this;
        }

        public virtual T FindComponent<T>() where T : ComponentBase
        {
            // The key is typeof(T).Name, so T must be the registered runtime type itself; the
            // indexer throws KeyNotFoundException when nothing is registered under that name.
            return (T)Components[typeof(T).Name];
        }

        public virtual ComponentizationBase RegistrationComponent(ComponentBase componentBase)
        {
            Type type = componentBase.GetType();
            if (!Components.ContainsKey(type.Name))
            {
                Components.Add(type.Name, componentBase);
            }
            
            return this;
        }

        public virtual ComponentizationBase RegistrationRelayComponentization(RelayDeviceBase relayDeviceBase)
        {
            relayDeviceBase.RegistrationComponentizationFunction(this);
            return this;
        }

        public virtual ComponentizationBase SetAllowList(int allowList)
        {
            AllowList = allowList; 
            return this;
        }

        public virtual ComponentizationBase SetComponentizationId(string componentizationId)
        {
            ComponentizationId = componentizationId; 
            return this;
        }
    }

}
