/*
 * Abstract component with an id, an allow-list number and a protected ComponentizationBase.
 * Constructors and fluent setters fill these in and return the instance typed as ComponentBase, so
 * calls can be chained.
 */
using ZenneLin.ComponentSystem.Base;

namespace ZenneLin.ComponentSystem.UnderlyingStructure
{
    abstract class Component : ComponentBase
    {
        /// <summary>
        /// Leaves the id null and the allow list zero until a setter runs.
        /// </summary>
        public Component() { }
        public Component(string componentId)
        {
            ComponentId = componentId;
        }
        public Component(string componentId, int allowList)
        {
            ComponentId = componentId;
            AllowList = allowList;
        }
        /// <summary>
        /// The id and allow list are assigned before registration, so the relay device sees them
        /// already set.
        /// </summary>
        public Component(string componentId, int allowList, RelayDeviceBase relayDeviceBase)
        {
            ComponentId = componentId;
            AllowList = allowList;
            relayDeviceBase.RegistrationComponent(this);
        }
        /// <summary>
        /// Accepts any ComponentizationBase subtype but stores it under the base type.
        /// </summary>
        public virtual ComponentBase SetBrain<T>(T componentizationBase) where T : ComponentizationBase
        {
            ComponentizationBase = componentizationBase;
            return this;
        }
        public virtual ComponentBase SetAllowList(int allowList)
        {
            AllowList = allowList;
            return this;
        }
        public virtual ComponentBase RegistrationRelayComponent(RelayDeviceBase relayDeviceBase)
        {
            relayDeviceBase.RegistrationComponent(this);
            return this;
        }
        public virtual ComponentBase SetComponentId(string componentId)
        {
            ComponentId = componentId;
            return this;
        }
        public virtual string ComponentId { get; set; }
        public virtual int AllowList { get; set; }
        protected virtual ComponentizationBase ComponentizationBase { get; set; }

        /// <summary>
        /// Each subclass defines what clearing resets.
        /// </summary>
        public abstract ComponentBase Clear();

    }
}
