/*
 * Abstract base for story zones that stores the chosen scene id, opens a mission for it through
 * NewSelfSettlementMissionMethod, and raises GameSuccess or GameOver to subscribers. Each of its
 * methods returns the instance so calls can be chained.
 */
using ZenneLin.ComponentSystem.Base;
using ZenneLin.ComponentSystem.UnderlyingStructure;
using ZenneLin.InstanceZonesSystem.Interfaces;
using ZenneLin.Utils;
using System;

namespace ZenneLin.InstanceZonesSystem.Abstracts
{
    // 父接口/父方法：无法封装根据不同情景更改场景的差异
    internal abstract class ABInstanceZones : Componentization, IFInstanceZones
    {
        public ABInstanceZones() : base() { }

        public ABInstanceZones(string componentizationId)
        {
            ComponentizationId = componentizationId;
        }

        public ABInstanceZones(string componentizationId, int allowList) : base()
        {
            ComponentizationId = componentizationId;
            AllowList = allowList;
        }

        public ABInstanceZones(string componentizationId, int allowList, RelayDeviceBase relayDeviceBase)
        {
            ComponentizationId = componentizationId;
            AllowList = allowList;
            // Runs after the id and allow list are set, so the relay device receives an identified
            // instance. A null relayDeviceBase throws here.
            relayDeviceBase.RegistrationComponentizationFunction(this);
        }

        /// <summary>
        /// Stays null until SceneEnvironment is called.
        /// </summary>
        public String SceneId { get; private set; }

        public event Action GameSuccess;
        public event Action GameOver;

        public virtual IFInstanceZones SceneEnvironment(string sceneId)
        {
            SceneId = sceneId;
            // Every scene id goes to the same mission opener, so subclasses override
            // SceneEnvironment when a scene needs different handling.
            NewSelfSettlementMissionMethod.OpenZaltavoFirstNight2(sceneId);
            return this;
        }

        public virtual IFInstanceZones Success()
        {
            // An event with no subscribers is null, and invoking it would throw.
            if (GameSuccess != null) GameSuccess();
            return this;
        }

        public virtual IFInstanceZones Over()
        {
            if (GameOver != null) GameOver();
            return this;
        }
    }
}
