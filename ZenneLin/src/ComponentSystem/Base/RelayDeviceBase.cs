namespace ZenneLin.ComponentSystem.Base
{
    /// <summary>
    /// the RelayDeviceBase is the RelayDevice base
    /// </summary>
    interface RelayDeviceBase
    {
        /// <summary>
        /// the RegistrationComponent method is use for components registration in Componentization
        /// </summary>
        /// <param name="componentBases">register to ComponentBase params</param>
        /// <returns>return self</returns>
        RelayDeviceBase RegistrationComponent(params ComponentBase[] componentBases);

        /// <summary>
        /// the RegistrationComponentizationFunction method is use for componentizations registration
        /// </summary>
        /// <param name="componentizationBases">register to ComponentizationBase params</param>
        /// <returns>return self</returns>
        RelayDeviceBase RegistrationComponentizationFunction(params ComponentizationBase[] componentizationBases);

        /// <summary>
        /// the RegisterList method is use for components registration in Componentization
        /// </summary>
        /// <param name="registerList">register to Componentization and ComponentBase params</param>
        /// <returns>return self</returns>
        RelayDeviceBase RegisterList(params (ComponentizationBase,ComponentBase[])[] registerList);
    }
}
