using ZenneLin.RandomEvents.RandomEventPoolModule;
using System;
using TaleWorlds.Library;
using TaleWorlds.SaveSystem;

namespace ZenneLin.RandomEvents.RandomEventModule
{
    public class RandomEvent : RandomEventBase
    {
        public RandomEvent(string _stringId, int _proportion, int _numberOfRuns, Action _eventResults) : base(_stringId, _proportion, _numberOfRuns, _eventResults)
        {

        }
        ///<summary>
        /// <para> Name:添加事件结果委托 </para>
        /// <para> Require:无</para>
        /// <para> Type:void </para>
        /// </summary>
        public override void AddEventResults(Action _eventResults)
        {
            base.AddEventResults(_eventResults);
        }

        ///<summary>
        /// <para> Name:发生事件 </para>
        /// <para> Require:无</para>
        /// <para> Type:void </para>
        /// </summary>
        public override void EventResults()
        {
            base.EventResults();
        }
        public override void SetEventResults(Action _eventResults)
        {
            base.SetEventResults(_eventResults);
        }
    }
}
