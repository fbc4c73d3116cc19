/*
 * Fluent contract for an instance zone: set the main scene id, then signal Over or Success. Each
 * method returns an IFInstanceZones, so calls can chain, as in
 * zone.SceneEnvironment(id).Success().
 */
namespace ZenneLin.InstanceZonesSystem.Interfaces
{
    internal interface IFInstanceZones
    {
        /// <summary>
        ///  set the mian scene's id
        /// </summary>
        /// <param name="sceneId">the scene unique identifier</param>
        /// <returns>return self</returns>
        IFInstanceZones SceneEnvironment(string sceneId);

        /// <summary>
        /// the event is triggered while  instance zone is over
        /// </summary>
        /// <returns>return self</returns>
        IFInstanceZones Over();

        /// <summary>
        /// the event is triggered while instance zone is  successfully cleared
        /// </summary>
        /// <returns>return self</returns>
        IFInstanceZones Success();
    }
}
