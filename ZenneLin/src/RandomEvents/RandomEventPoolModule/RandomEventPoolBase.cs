using ZenneLin.RandomEvents.RandomEventModule;
using System;
using System.Collections.Generic;
using TaleWorlds.SaveSystem;

namespace ZenneLin.RandomEvents.RandomEventPoolModule
{
    public abstract class RandomEventPoolBase
    {
        ///<summary>
        /// <para> Name:事件池唯一stringId  </para>
        /// <para> Require:无</para>
        /// <para> Type:string </para>
        /// <para> Explain:自定义 </para>
        /// </summary>
        [SaveableField(0)]
        public string _stringId;

        ///<summary>
        /// <para> Name:随机事件 </para>
        /// <para> Require:无</para>
        /// <para> Type:List&lt;RandomEventBase&gt; </para>
        /// <para> Explain:随机事件 </para>
        /// </summary>
        [SaveableField(1)]
        public List<RandomEventBase> randomEvents = new List<RandomEventBase>();

        ///<summary>
        /// <para> Name:事件百分比计算委托 </para>
        /// <para> Require:无</para>
        /// <para> Type:Action&lt;List&lt;RandomEventBase&gt;&gt; </para>
        /// <para> Explain:当该事件池进行判断是调用 </para>
        /// </summary>
        [SaveableField(2)]
        public Action<List<RandomEventBase>> _percentageCalculation;

        public RandomEventPoolBase(string _stringId, Action<List<RandomEventBase>> _percentageCalculation)
        {
            this._stringId = _stringId;
            this._percentageCalculation = _percentageCalculation;
        }

        ///<summary>
        /// <para> Name:添加随机事件 </para>
        /// <para> Require:无 </para>
        /// <para> Type:void </para>
        /// <para> Explain: 添加多个随机事件，参数应为RandomEventBase类型 </para>
        /// </summary>
        public virtual void AddRandomEvents(params RandomEventBase[] randomEventBases)
        {
            foreach (var a in randomEventBases)
            {
                a._myrandonEventPoolBase = this;
                if (randomEvents.Contains(a) == false)
                {
                    randomEvents.Add(a);
                }
                else
                {
                    randomEvents[randomEvents.IndexOf(a)] = a;
                }
            }
        }

        ///<summary>
        /// <para> Name:触发概率计算 </para>
        /// <para> Require:无 </para>
        /// <para> Type:void </para>
        /// <para> Explain: 根据权重触发随机事件 </para>
        /// </summary>
        public virtual void PercentageCalculation()
        {
            if (_percentageCalculation != null)
            {
                this._percentageCalculation(randomEvents);
            }
        }

        ///<summary>
        /// <para> Name:删除随机事件 </para>
        /// <para> Require:无 </para>
        /// <para> Type:void </para>
        /// <para> Explain: 删除找到的随机事件 </para>
        /// </summary>
        public virtual void DeleteEvent(RandomEventBase randomEvent)
        {
            if (randomEvents.Contains(randomEvent) == true)
            {
                randomEvents.Remove(randomEvent);
            }
        }
    }
}
