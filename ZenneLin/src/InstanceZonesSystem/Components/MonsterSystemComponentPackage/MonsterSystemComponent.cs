/*
 * Holds an ordered list of spawn points for an instance zone and drives them all at once. Points
 * are registered through AddSpawnPoint, CreateSpawnPoint hands one victory count to every point in
 * insertion order, and Clear resets each point. Clear keeps the list entries, so the same points
 * can spawn again after a reset.
 */
using System;
using System.Collections.Generic;
using ZenneLin.ComponentSystem.Base;
using ZenneLin.ComponentSystem.UnderlyingStructure;
using ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.SpawnPointPackage;

namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage
{
    #region Class: MonsterSystemComponent

    /// <summary>
    /// 怪物系统组件。
    /// </summary>
    internal class MonsterSystemComponent : Component
    {
        #region Properties

        public List<SpawnPoint> SpawnPoints
        {
            get;
            private set;
        } = new List<SpawnPoint>();

        #endregion

        #region Constructors

        public MonsterSystemComponent() { }

        public MonsterSystemComponent(string componentId) : base(componentId) { }

        public MonsterSystemComponent(string componentId, int allowList) : base(componentId, allowList) { }

        public MonsterSystemComponent(string componentId, int allowList, RelayDeviceBase relayDeviceBase) : base(componentId, allowList, relayDeviceBase) { }

        #endregion

        #region Events

        public event Action GameSuccess;

        public event Action GameOver;

        #endregion

        #region Methods

        /// <summary>
        /// Appends in argument order without checking for duplicates, so a point passed twice is
        /// spawned and reset twice. Returns this so calls can be chained.
        /// </summary>
        public MonsterSystemComponent AddSpawnPoint(params SpawnPoint[] spawnPoints)
        {
            foreach (SpawnPoint spawnPoint in spawnPoints)
            {
                this.SpawnPoints.Add(spawnPoint);
            }
            return this;
        }

        /// <summary>
        /// Every point gets the same victoryTimes, for example 3 for each. An empty list does
        /// nothing.
        /// </summary>
        public MonsterSystemComponent CreateSpawnPoint(int victoryTimes)
        {
            foreach (SpawnPoint spawnPoint in this.SpawnPoints)
            {
                spawnPoint.Spawn(victoryTimes);
            }
            return this;
        }

        public override ComponentBase Clear()
        {
            foreach (SpawnPoint spawnPoint in this.SpawnPoints)
            {
                spawnPoint.Reset();
            }
            return this;
        }

        #endregion
    }

    #endregion
}
