/*
 * Keeps a serializable snapshot of one random event's counters and flags, refreshed by Save and
 * filed by Id in SaveGlobals.saveFunctions. After a load, Extract copies it back onto a live
 * event. SaveTypeDefiner registers the snapshot class and its Id-keyed dictionary with the game's
 * save system, so SaveBehaviors can sync that dictionary.
 */
using System.Collections.Generic;
using ZenneLin.NewRandomEvents.RandomEventSetting;
using ZenneLin.NewRandomEvents.Globals;
using ZenneLin.NewBanditSystem.CreateNewBanditModule.Extends;
using TaleWorlds.SaveSystem;

namespace ZenneLin.NewRandomEvents.SaveSystem
{
    class SaveFunction
    {
        [SaveableProperty(1)]
        public string Id { get; set; } = "";

        [SaveableProperty(2)]
        public bool IsPermittedOperation { get; set; } = false;

        [SaveableProperty(3)]
        public int Count { get; set; } = 0;

        [SaveableProperty(4)]
        public bool IsPermanent { get; set; } = false;

        /// <summary>
        /// Has no SaveableProperty, so only the seven attributed values round-trip. After a load,
        /// the tie to a live event comes from the Id match in SaveBehaviors. The parameterless Save
        /// reads through this property.
        /// </summary>
        public RandomEventBase RandomEventBase { get; set; } = null;

        [SaveableProperty(5)]
        public int IntervalTime { get; set; } = 0;

        [SaveableProperty(6)]
        public int IntervalTimeCount { get; set; } = 0;

        [SaveableProperty(7)]
        public float Weight { get; set; } = 0;

        public SaveFunction(RandomEventBase randomEventBase)
        {
            this.Id = randomEventBase.Id;
            this.Count = randomEventBase.Count;
            this.IsPermanent = randomEventBase.IsPermanent;
            this.IsPermittedOperation = randomEventBase.IsPermittedOperation;
            this.RandomEventBase = randomEventBase;
            this.IntervalTime = randomEventBase.IntervalTime;
            this.IntervalTimeCount= randomEventBase.IntervalTimeCount;
            this.Weight= randomEventBase.Weight;
        }

        /// <summary>
        /// Copies the event's state and relinks the snapshot to that event before filing it under
        /// the event's Id.
        /// </summary>
        public void Save(RandomEventBase randomEventBase)
        {
            this.Id = randomEventBase.Id;
            this.Count = randomEventBase.Count;
            this.IsPermanent = randomEventBase.IsPermanent;
            this.IsPermittedOperation = randomEventBase.IsPermittedOperation;
            this.RandomEventBase = randomEventBase;
            this.IntervalTime = randomEventBase.IntervalTime;
            this.IntervalTimeCount = randomEventBase.IntervalTimeCount;
            this.Weight = randomEventBase.Weight;
            SaveGlobals.saveFunctions.ADD(this.Id,this);
        }

        public void Save()
        {
            this.Id = RandomEventBase.Id;
            this.Count = RandomEventBase.Count;
            this.IsPermanent = RandomEventBase.IsPermanent;
            this.IsPermittedOperation = RandomEventBase.IsPermittedOperation;
            this.IntervalTime = RandomEventBase.IntervalTime;
            this.IntervalTimeCount = RandomEventBase.IntervalTimeCount;
            this.Weight = RandomEventBase.Weight;
            SaveGlobals.saveFunctions.ADD(this.Id, this);
        }

        /// <summary>
        /// Writes the saved values back, Id included. IntervalRange, Count2, FluctuationValue, the
        /// callbacks and the children are not stored, so the live event keeps its constructed
        /// values for those.
        /// </summary>
        public void Extract(RandomEventBase randomEventBase)
        {
            randomEventBase.Id = this.Id;
            randomEventBase.Count = this.Count;
            randomEventBase.IsPermanent=this.IsPermanent;
            randomEventBase.IsPermittedOperation = this.IsPermittedOperation;
            randomEventBase.IntervalTime = this.IntervalTime;
            randomEventBase.IntervalTimeCount = this.IntervalTimeCount;
            randomEventBase.Weight = this.Weight;
        }
    }

    internal class SaveTypeDefiner : SaveableTypeDefiner
    {
        public SaveTypeDefiner()
          : base(2022030116)
        {
        }

        protected override void DefineClassTypes()
        {
            base.DefineClassTypes();
            AddClassDefinition(typeof(SaveFunction), 1, null);
        }

        protected override void DefineContainerDefinitions()
        {
            base.DefineGenericClassDefinitions();
            // Registering this container type is what lets SaveBehaviors.SyncData store
            // SaveGlobals.saveFunctions.
            ConstructContainerDefinition(typeof(Dictionary<string,SaveFunction>));
        }
    }
}
