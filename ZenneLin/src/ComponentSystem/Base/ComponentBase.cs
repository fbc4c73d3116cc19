namespace ZenneLin.ComponentSystem.Base
{
    /// <summary>
    /// the ComponentBase is the components base
    /// </summary>
    interface ComponentBase
    {
        /// <summary>
        /// the componentId is the components unique identification
        /// </summary>
        string ComponentId { get; set; }

        /// <summary>
        /// the allowList is the components allow list for other components to add or not
        /// </summary>
        int AllowList { get; set; }

        /// <summary>
        /// the RegistrationRelayComponent method is  use for components registration in RelayDevice for other method
        /// </summary>
        /// <param name="relayDeviceBase">register to RelayDeviceBase instance</param>
        /// <returns>return self</returns>
        ComponentBase RegistrationRelayComponent(RelayDeviceBase relayDeviceBase);

        /// <summary>
        /// the SetComponentId method is to set componentId
        /// </summary>
        /// <param name="componentId">the unique identification</param>
        /// <returns>return self</returns>
        ComponentBase SetComponentId(string componentId);

        /// <summary>
        /// the SetAllowList method is to set allowList
        /// </summary>
        /// <param name="allowList">the allow list for other components to add or not</param>
        /// <returns>return self</returns>
        ComponentBase SetAllowList(int allowList);

        /// <summary>
        /// the SetBrain method is to set brain 
        /// </summary>
        /// <typeparam name="T">the componentBase implements </typeparam>
        /// <param name="componentizationBase">register toBrain </param>
        /// <returns> return self</returns>
        ComponentBase SetBrain<T>(T componentizationBase) where T : ComponentizationBase;

        /// <summary>
        /// the Clear method is to clear object
        /// </summary>
        /// <returns>return self</returns>
        ComponentBase Clear();
    }
}
