/*
 * Concrete event pool whose overrides all forward to RandomEventPoolBase. Adding events sets each
 * event's pool back-reference, deletion removes by reference, and PercentageCalculation hands the
 * live event list to the delegate given at construction, doing nothing when that delegate is null.
 */
using ZenneLin.RandomEvents.RandomEventModule;
using System;
using System.Collections.Generic;

namespace ZenneLin.RandomEvents.RandomEventPoolModule
{
    public class RandomEventPool : RandomEventPoolBase
    {
        public RandomEventPool(string _stringId, Action<List<RandomEventBase>> _percentageCalculation) : base(_stringId, _percentageCalculation)
        {

        }

        public override void AddRandomEvents(params RandomEventBase[] randomEventBases)
        {
            base.AddRandomEvents(randomEventBases);
        }

        public override void DeleteEvent(RandomEventBase randomEvent)
        {
            base.DeleteEvent(randomEvent);
        }

        public override void PercentageCalculation()
        {
            base.PercentageCalculation();
        }
    }
}
