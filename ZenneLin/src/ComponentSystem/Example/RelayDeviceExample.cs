/*
 * Provides a singleton relay device. The first read of Instance builds one RelayDeviceExample
 * through Lazy with the empty constructor, and Lazy's default mode makes that creation
 * thread-safe.
 */
using System;

using ZenneLin.ComponentSystem.UnderlyingStructure;
using ZenneLin.ComponentSystem.Base;

using SandBox.View.Map;

namespace ZenneLin.ComponentSystem.Example
{
    class RelayDeviceExample : RelayDevice
    {
        static RelayDeviceExample relayDeviceExample;
        static readonly Lazy<RelayDeviceExample> relayDevice = new Lazy<RelayDeviceExample>(()=> new RelayDeviceExample());
        public static RelayDeviceExample Instance
        {
            get { return relayDevice.Value; }
        }

        RelayDeviceExample() {}

        /// <summary>
        /// These constructors are private and only forward to the base registration methods, so
        /// only code inside this class can call them.
        /// </summary>
        RelayDeviceExample(params ComponentBase[] componentBases)
        {
            RegistrationComponent(componentBases);
        }

        RelayDeviceExample(params ComponentizationBase[] componentizationBases)
        {
            RegistrationComponentizationFunction(componentizationBases);
        }

        RelayDeviceExample(params (ComponentizationBase, ComponentBase[])[] registerList)
        {
            RegisterList(registerList);
        }
    }
}
