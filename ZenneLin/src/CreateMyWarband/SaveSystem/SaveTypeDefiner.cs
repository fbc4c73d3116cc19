/*
 * Registers the warband record, the snapshot class and the related types with the save system.
 * Each class gets its own number, combined with the base id 99988888. The dictionary shapes held
 * in saveable fields are also declared as containers so the save system can store them.
 */
using ZenneLin.CreateMyWarband.Behaviors;
using ZenneLin.CreateMyWarband.Datas;
using ZenneLin.CreateMyWarband.Uitls;
using System.Collections.Generic;
using TaleWorlds.Core;
using TaleWorlds.SaveSystem;

namespace ZenneLin.CreateMyWarband.SaveSystem
{
    public class SaveTypeDefiner : SaveableTypeDefiner
    {

        /// <summary>
        /// The base id and the per-type numbers below identify these types in saved games. If they
        /// change, saves written with the old numbers no longer resolve to these classes.
        /// </summary>
        public SaveTypeDefiner() : base(99988888)
        {
        }
        protected override void DefineClassTypes()
        {
            base.DefineClassTypes();
            base.AddClassDefinition(typeof(CreateMyWarbandBaseDatas), 2);
            base.AddClassDefinition(typeof(CreateMyWarbandDatas), 3);
            base.AddClassDefinition(typeof(CreateMyWarbandBaseBehaviors), 4);
            base.AddClassDefinition(typeof(CreateMyWarbandCharacterObject), 8);
        }
        protected override void DefineContainerDefinitions()
        {
            base.DefineGenericClassDefinitions();
            // Each generic dictionary type that appears in a saveable field needs its own
            // container definition. Here that is the string-keyed record and snapshot maps.
            base.ConstructContainerDefinition(typeof(Dictionary<ItemRosterElement, ItemObject.ItemTypeEnum>));
            base.ConstructContainerDefinition(typeof(Dictionary<string, CreateMyWarbandBaseDatas>));
            base.ConstructContainerDefinition(typeof(Dictionary<string, CreateMyWarbandCharacterObject>));
        }
    }
}
