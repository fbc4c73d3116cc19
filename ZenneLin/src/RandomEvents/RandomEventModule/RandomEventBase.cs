using ZenneLin.RandomEvents.RandomEventPoolModule;
using System;
using TaleWorlds.Library;
using TaleWorlds.SaveSystem;

namespace ZenneLin.RandomEvents.RandomEventModule
{
    public abstract class RandomEventBase
    {

        ///<summary>
        /// <para> Name: 自定义id </para>
        /// <para> Require:无</para>
        /// <para> Type:string </para>
        /// <para> Explain:自定义 </para>
        /// </summary>
        [SaveableField(0)]
        public string _stringId;

        ///<summary>
        /// <para> Name: 事件权重值</para>
        /// <para> Require:无</para>
        /// <para> Type:int </para>
        /// <para> Explain:理论上所有事件应为100找个值 </para>
        /// </summary>
        [SaveableField(1)]
        public int _proportion;

        ///<summary>
        /// <para> Name: 有效次数 </para>
        /// <para> Require:无</para>
        /// <para> Type:int </para>
        /// <para> Explain:该事件可触发次数 </para>
        /// </summary>
        [SaveableField(2)]
        public int _numberOfRuns;

        ///<summary>
        /// <para> Name:事件结束条件 </para>
        /// <para> Require:无</para>
        /// <para> Type:bool </para>
        /// <para> Explain:无 </para>
        /// </summary>
        [SaveableField(3)]
        public bool _conditionsEnd = false;

        ///<summary>
        /// <para> Name: 事件结果Action委托</para>
        /// <para> Require:无</para>
        /// <para> Type:Action </para>
        /// <para> Explain:事件触发可调取 </para>
        /// </summary>
        [SaveableField(4)]
        public Action _eventResults;

        ///<summary>
        /// <para> Name: 该事件所属事件池</para>
        /// <para> Require:无</para>
        /// <para> Type:RandomEventPoolBase </para>
        /// <para> Explain:随机事件是如果发生，必须属于某个随机事件池 </para>
        /// </summary>
        [SaveableField(5)]
        public RandomEventPoolBase _myrandonEventPoolBase;

        public RandomEventBase(string _stringId, int _proportion, int _numberOfRuns, Action _eventResults)
        {
            this._stringId = _stringId;
            this._proportion = _proportion;
            this._numberOfRuns = _numberOfRuns;
            this._eventResults = _eventResults;
        }


        ///<summary>
        /// <para> Name:添加事件结果委托</para>
        /// <para> Require:无</para>
        /// <para> Type:void </para>
        /// </summary>
        public virtual void AddEventResults(Action _eventResults)
        {
            this._eventResults += _eventResults;
        }

        public virtual void SetEventResults(Action _eventResults)
        {
            this._eventResults = _eventResults;
        }

        ///<summary>
        /// <para> Name: 事件结果</para>
        /// <para> Require:无</para>
        /// <para> Type:void</para>
        /// </summary>
        public virtual void EventResults()
        {
            if (_numberOfRuns != 0 && _conditionsEnd == false)
            {
                if (_eventResults != null)
                {
                    _eventResults();
                    this._numberOfRuns -= 1;
                }
            }
            else
            {
                this._myrandonEventPoolBase.DeleteEvent(this);
            }
        }
    }
}
