/*
 * Registers this module's pool, status, event and behavior types, plus the delegate types their
 * fields hold, with the game's save system, and declares the list types used by saved fields. Each
 * registered type gets a local id combined with the base id from the constructor. Save data refers
 * to types by these ids, so existing numbers must stay fixed and new types need fresh ones.
 */
using ZenneLin.RandomEvents.Behaviors;
using ZenneLin.RandomEvents.RandomEventModule;
using ZenneLin.RandomEvents.RandomEventPoolModule;
using System;
using System.Collections.Generic;
using ZenneLin.RandomEvents.StatusModule;
using ZenneLin.RandomEvents.StatusPoolModule;
using TaleWorlds.SaveSystem;

namespace ZenneLin.RandomEvents.SaveSystem
{
    internal class SaveTypeDefiner : SaveableTypeDefiner
    {
        /// <summary>
        /// Base id shared by every local id below; it must not collide with ids from other
        /// definers.
        /// </summary>
        public SaveTypeDefiner() : base(98989898)
        {

        }

        protected override void DefineClassTypes()
        {
            base.DefineClassTypes();

            AddClassDefinition(typeof(StatusPoolBase), 1);
            AddClassDefinition(typeof(StatusPool), 2);

            AddClassDefinition(typeof(Status), 3);
            AddClassDefinition(typeof(StatusBase), 4);

            AddClassDefinition(typeof(RandomEventPool), 5);
            AddClassDefinition(typeof(RandomEventPoolBase), 6);

            AddClassDefinition(typeof(RandomEvent), 7);
            AddClassDefinition(typeof(RandomEventBase), 8);

            AddClassDefinition(typeof(RandomEventsBehaviors), 9);
            AddClassDefinition(typeof(Action), 10);
            AddClassDefinition(typeof(Action<List<RandomEventBase>>), 11);
            AddClassDefinition(typeof(Action<bool>), 12);
            AddClassDefinition(typeof(Action<RandomEventPoolBase>), 13);
        }


        protected override void DefineContainerDefinitions()
        {
            base.DefineGenericClassDefinitions();

            // List containers matching the saved list fields: the event pools' RandomEventBase
            // list and StatusPoolBase's StatusBase and Action lists.
            base.ConstructContainerDefinition(typeof(List<RandomEventBase>));
            base.ConstructContainerDefinition(typeof(List<StatusBase>));
            base.ConstructContainerDefinition(typeof(List<Action>));
        }
    }
}
