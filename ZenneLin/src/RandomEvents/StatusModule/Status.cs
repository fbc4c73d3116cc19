/*
 * Concrete status with no behavior of its own: every override forwards to StatusBase.
 * JudgmentConditions passes _conditions to the conditions callback and then lets EventResults
 * remove the status from its pool once _conditionsEnd is set. RandomProcessing passes the stored
 * event pool to the processing callback.
 */
using ZenneLin.RandomEvents.RandomEventPoolModule;
using System;
using TaleWorlds.Library;
using TaleWorlds.SaveSystem;

namespace ZenneLin.RandomEvents.StatusModule
{
    public class Status : StatusBase
    {

        /// <summary>
        /// randonEventPool is the pool later handed to randomProcessingChanged. A null
        /// conditionsChanged makes JudgmentConditions skip everything, including the removal check.
        /// </summary>
        public Status(string stringId, RandomEventPoolBase randonEventPool, Action<bool> conditionsChanged, Action<RandomEventPoolBase> randomProcessingChanged) : base(stringId, randonEventPool, conditionsChanged, randomProcessingChanged)
        {

        }

        public override void AddConditionsChanged(Action<bool> _conditionsChanged)
        {
            base.AddConditionsChanged(_conditionsChanged);
        }

        public override void AddRandomProcessingChanged(Action<RandomEventPoolBase> _randomProcessingChanged)
        {
            base.AddRandomProcessingChanged(_randomProcessingChanged);
        }


        public override void EventResults()
        {
            base.EventResults();
        }


        public override void JudgmentConditions()
        {
            base.JudgmentConditions();
        }

        public override void RandomProcessing()
        {
            base.RandomProcessing();
        }

        public override void SetConditionsChanged(Action<bool> _conditionsChanged)
        {
            base.SetConditionsChanged(_conditionsChanged);
        }

        public override void SetRandomProcessingChanged(Action<RandomEventPoolBase> _randomProcessingChanged)
        {
            base.SetRandomProcessingChanged(_randomProcessingChanged);
        }
    }
}
