/*
 * Saves each instance zone's victory count with the game and writes it back into the live zones
 * when a session starts. SaveBehaviors syncs the static dictionary SaveGlobals.saveFunctions with
 * the save file, and each entry is keyed by a zone id. On session launch it matches each stored
 * SaveFunction by Id against the zones in SaveGlobals.SaveDatas and calls Extract for each match.
 * SaveFunction carries the two saveable values, and SaveTypeDefiner registers that class and its
 * dictionary container so the save system can write them.
 */
using ZenneLin.Attributes;
using ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage;
using ZenneLin.NewBanditSystem.CreateNewBanditModule.Extends;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.SaveSystem;

namespace ZenneLin.InstanceZonesSystem.Save.Globals
{
    public class SaveBehaviors:CampaignBehaviorBase
    {
        public override void RegisterEvents()
        {
            CampaignEvents.OnSessionLaunchedEvent.AddNonSerializedListener(this, InitializationCreate);
        }

        public override void SyncData(IDataStore dataStore)
        {
            // The field is passed by ref, so on load the whole dictionary is replaced by the one
            // read from the save under this key.
            dataStore.SyncData<Dictionary<string, SaveFunction>>("SaveInstanceZones",ref SaveGlobals.saveFunctions);
        }

        /// <summary>
        /// For every stored entry, finds each zone in SaveDatas whose ComponentizationId equals the
        /// entry's Id and passes that zone to Extract. Only zones already in SaveDatas when this
        /// runs get a value, and zones with no stored entry keep their own count.
        /// </summary>
        public void UnitGeneration()
        {
            for (int i = 0; i < SaveGlobals.saveFunctions.Keys.Count; i++)
            {
                foreach (var item in SaveGlobals.SaveDatas)
                {
                    if (item.ComponentizationId == SaveGlobals.saveFunctions[SaveGlobals.saveFunctions.Keys.ToList()[i]].Id)
                    {
                        SaveGlobals.saveFunctions[SaveGlobals.saveFunctions.Keys.ToList()[i]].Extract(item);
                    }
                }
            }
        }

        public void InitializationCreate(CampaignGameStarter campaignGameSystemStarter)
        {
            UnitGeneration();
        }
    }

    /// <summary>
    /// 保存全局变量，保存所有实例化的副本对象内容
    /// </summary>
    internal static class SaveGlobals
    {
        [Clear]
        public static List<InstanceZonesSystem.Realization.InstanceZones> SaveDatas { get; set; } = new List<InstanceZonesSystem.Realization.InstanceZones>();

        [SaveableField(1)]
        [Clear]
        public static Dictionary<string, SaveFunction> saveFunctions = new Dictionary<string, SaveFunction>();
    }

    /// <summary>
    /// 创建用于存档的无属性控制的对象，用于提供必须属性（已实例化对象）
    /// </summary>
    internal class SaveFunction
    {
        [SaveableProperty(1)]
        public int victoryTimes { get; set; } = 1;

        [SaveableProperty(2)]
        public string Id { get; set; } = "";

        /// <summary>
        /// This property has no saveable attribute, so the zone reference is not written to the
        /// save.
        /// </summary>
        public InstanceZonesSystem.Realization.InstanceZones InstanceZones { get; set; } = null;

        /// <summary>
        /// Copies the zone's values like Save does, but does not add the object to saveFunctions.
        /// </summary>
        public SaveFunction(InstanceZonesSystem.Realization.InstanceZones instanceZones)
        {
            this.victoryTimes = instanceZones.victoryTimes;
            Id = instanceZones.ComponentizationId;
            InstanceZones = instanceZones;
        }

        public void Save(InstanceZonesSystem.Realization.InstanceZones instanceZones)
        {
            this.victoryTimes = instanceZones.victoryTimes;
            Id = instanceZones.ComponentizationId;
            InstanceZones = instanceZones;
            SaveGlobals.saveFunctions.ADD(Id, this);
        }

        public void Save()
        {
            this.victoryTimes = InstanceZones.victoryTimes;
            Id = InstanceZones.ComponentizationId;
            SaveGlobals.saveFunctions.ADD(Id, this);
        }

        /// <summary>
        /// Works in the restore direction: it writes the stored count into the live zone through
        /// SetVictoryTimes, then registers this entry under that zone's id.
        /// </summary>
        public void Extract(InstanceZonesSystem.Realization.InstanceZones instanceZones)
        {
            instanceZones.SetVictoryTimes(victoryTimes);
            SaveGlobals.saveFunctions.ADD(instanceZones.ComponentizationId, this);
        }
    }

    /// <summary>
    /// 创建容器用于存档
    /// </summary>
    internal class SaveTypeDefiner : SaveableTypeDefiner
    {
        public SaveTypeDefiner()
          : base(20220428)
        {
        }

        protected override void DefineClassTypes()
        {
            base.DefineClassTypes();
            //被用于存档的对象，需要使用此函数进行声明
            base.AddClassDefinition(typeof(SaveFunction), 1);
        }

        protected override void DefineContainerDefinitions()
        {
            base.DefineGenericClassDefinitions();
            //创建泛型保存容器
            base.ConstructContainerDefinition(typeof(Dictionary<string, SaveFunction>));
        }
    }
}
