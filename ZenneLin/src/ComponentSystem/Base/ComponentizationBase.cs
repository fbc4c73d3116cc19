namespace ZenneLin.ComponentSystem.Base
{
    /// <summary>
    /// the ComponentizationBase is the Componentization base
    /// </summary>
    interface ComponentizationBase
    {
        /// <summary>
        /// to get ComponentizationId
        /// </summary>
        string ComponentizationId { get; set; }

        /// <summary>
        /// to get AllowList
        /// </summary>
        int AllowList { get; set; }

        /// <summary>
        /// the FindComponent method is use for components find in Componentization
        /// </summary>
        /// <typeparam name="T">the componentBase implements </typeparam>
        /// <returns>return the component of T </returns>
        T FindComponent<T>() where T : ComponentBase;

        /// <summary>
        /// the RegistrationRelayComponentization method is  use for components registration in RelayDevice for other method
        /// </summary>
        /// <param name="relayDeviceBase">register to RelayDeviceBase instance</param>
        /// <returns>return self</returns>
        ComponentizationBase RegistrationRelayComponentization(RelayDeviceBase relayDeviceBase);

        /// <summary>
        /// the SetComponentizationId method is to set componentizationId
        /// </summary>
        /// <param name="componentizationId">the unique identification</param>
        /// <returns>return self</returns>
        ComponentizationBase SetComponentizationId(string componentizationId);

        /// <summary>
        /// the SetAllowList method is to set allowList
        /// </summary>
        /// <param name="allowList">the allow list for other components to add or not</param>
        /// <returns>return self</returns>
        ComponentizationBase SetAllowList(int allowList);


        /// <summary>
        /// the RegistrationComponent method is use for components registration in Componentization
        /// </summary>
        /// <param name="componentBase">register to ComponentBase instance</param>
        /// <returns>return self</returns>
        ComponentizationBase RegistrationComponent(ComponentBase componentBase);

        /// <summary>
        /// the Clear method is to clear object
        /// </summary>
        /// <returns>return self</returns>
        ComponentizationBase Clear();
    }
}
