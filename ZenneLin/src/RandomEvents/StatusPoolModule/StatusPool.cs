/*
 * Concrete status pool with no behavior of its own: each override forwards to StatusPoolBase.
 * Adding a status therefore also registers its JudgmentConditions and RandomProcessing callbacks,
 * and deleting a status leaves those callbacks in place.
 */
using ZenneLin.RandomEvents.StatusModule;
using System;
using System.Collections.Generic;

namespace ZenneLin.RandomEvents.StatusPoolModule
{
    public class StatusPool : StatusPoolBase
    {
        public StatusPool(string _stringId) : base(_stringId)
        {

        }

        public override void AddJudgmentConditions(params Action[] actions)
        {
            base.AddJudgmentConditions(actions);
        }


        public override void AddRandomProcessing(params Action[] actions)
        {
            base.AddRandomProcessing(actions);
        }



        public override void AddStatusBases(params StatusBase[] statusBases)
        {
            base.AddStatusBases(statusBases);
        }

        public override void DeleteEvent(StatusBase statusBase)
        {
            base.DeleteEvent(statusBase);
        }

        public override void DeleteJudgmentConditions(Action action)
        {
            base.DeleteJudgmentConditions(action);
        }

        /// <summary>
        /// Returns the base pool's live list, so invoking its entries runs each registered status's
        /// JudgmentConditions.
        /// </summary>
        public override List<Action> GetJudgmentConditions()
        {
            return base.GetJudgmentConditions();
        }

        public override List<Action> GetRandomProcessing()
        {
            return base.GetRandomProcessing();
        }
    }
}
