using ZenneLin.RandomEvents.RandomEventPoolModule;
using ZenneLin.RandomEvents.StatusPoolModule;
using System;
using TaleWorlds.Library;
using TaleWorlds.SaveSystem;

namespace ZenneLin.RandomEvents.StatusModule
{
    public abstract class StatusBase
    {
        ///<summary>
        /// <para> Name: 自定义id </para>
        /// <para> Require:无</para>
        /// <para> Type:string </para>
        /// <para> Explain:自定义 </para>
        /// </summary>
        [SaveableField(1)]
        public string _stringId;
        ///<summary>
        /// <para> Name: 判定条件</para>
        /// <para> Require:无</para>
        /// <para> Type:bool </para>
        /// <para> Explain:传递一个bool值 </para>
        /// </summary>
        [SaveableField(2)]
        public bool _conditions;

        ///<summary>
        /// <para> Name:是否结束计算 </para>
        /// <para> Require:无</para>
        /// <para> Type:bool </para>
        /// <para> Explain:无 </para>
        /// </summary>
        [SaveableField(3)]
        public bool _conditionsEnd = false;

        ///<summary>
        /// <para> Name:该事件的所属事件池 </para>
        /// <para> Require:无</para>
        /// <para> Type:RandomEventPoolBase </para>
        /// <para> Explain:所在的随机事件池 </para>
        /// </summary>
        [SaveableField(4)]
        public RandomEventPoolBase _randonEventPool;
        ///<summary>
        /// <para> Name: 事件所属判定池</para>
        /// <para> Require:无</para>
        /// <para> Type:StatusPoolBase </para>
        /// <para> Explain:无 </para>
        /// </summary>
        [SaveableField(5)]
        public StatusPoolBase _myStatusPoolBase;
        ///<summary>
        /// <para> Name: 判定Action委托</para>
        /// <para> Require:无</para>
        /// <para> Type:Action </para>
        /// <para> Explain:调用该事件都会调用一次，传递一个bool,传递值为_conditions字段值 </para>
        /// </summary>
        [SaveableField(6)]
        public Action<bool> _conditionsChanged;

        ///<summary>
        /// <para> Name:事件判定成功调用Action委托 </para>
        /// <para> Require:无</para>
        /// <para> Type:Action </para>
        /// <para> Explain:当判断值_conditions为真调用一次，传递该事件所属随机事件池 </para>
        /// </summary>
        [SaveableField(7)]
        public Action<RandomEventPoolBase> _randomProcessingChanged;

        public StatusBase(string stringId, RandomEventPoolBase randonEventPool, Action<bool> conditionsChanged, Action<RandomEventPoolBase> randomProcessingChanged)
        {
            this._stringId = stringId;
            this._randonEventPool = randonEventPool;
            this._conditionsChanged = conditionsChanged;
            this._randomProcessingChanged = randomProcessingChanged;
        }

        public virtual void AddConditionsChanged(Action<bool> _conditionsChanged)
        {
            this._conditionsChanged += _conditionsChanged;
        }

        public virtual void AddRandomProcessingChanged(Action<RandomEventPoolBase> _randomProcessingChanged)
        {
            this._randomProcessingChanged += _randomProcessingChanged;
        }

        public virtual void SetConditionsChanged(Action<bool> _conditionsChanged)
        {
            this._conditionsChanged = _conditionsChanged;
        }

        public virtual void SetRandomProcessingChanged(Action<RandomEventPoolBase> _randomProcessingChanged)
        {
            this._randomProcessingChanged = _randomProcessingChanged;
        }

        public virtual void JudgmentConditions()
        {
            if (_conditionsChanged != null)
            {
                _conditionsChanged(this._conditions);
                EventResults();
            }
        }
        public virtual void RandomProcessing()
        {
            if (_randomProcessingChanged != null)
            {
                _randomProcessingChanged(this._randonEventPool);
            }
        }
        public virtual void EventResults()
        {
            if (_conditionsEnd == true)
            {
                this._myStatusPoolBase.DeleteEvent(this);
                this._myStatusPoolBase.DeleteJudgmentConditions(this.JudgmentConditions);
            }
        }
    }
}
