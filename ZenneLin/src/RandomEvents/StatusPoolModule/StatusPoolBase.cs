/*
 * Groups status objects and keeps two lists of parameterless callbacks bound to them: each added
 * status contributes its JudgmentConditions and RandomProcessing methods, which callers fetch
 * through the getters and invoke. Adding sets the status's back-reference to this pool, which
 * StatusBase.EventResults uses to remove the status once _conditionsEnd is set. Removal drops the
 * status from _statusBases and records its judgment callback in actions1, while both callback
 * lists keep their entries.
 */
using ZenneLin.RandomEvents.StatusModule;
using System;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.Library;
using TaleWorlds.SaveSystem;

namespace ZenneLin.RandomEvents.StatusPoolModule
{
    public abstract class StatusPoolBase
    {
        ///<summary>
        /// <para> Name:事件池唯一stringId  </para>
        /// <para> Require:无</para>
        /// <para> Type:string </para>
        /// <para> Explain:自定义 </para>
        /// </summary>
        [SaveableField(1)]
        public string _stringId;

        [SaveableField(2)]
        private List<StatusBase> _statusBases = new List<StatusBase>();
        [SaveableField(3)]
        private List<Action> _judgmentConditions = new List<Action>();
        [SaveableField(4)]
        private List<Action> _randomProcessing = new List<Action>();

        /// <summary>
        /// Neither list carries SaveableField, so unlike the three private lists they are not
        /// written to saves.
        /// </summary>
        public List<Action> actions1 = new List<Action>();
        public List<Action> actions2 = new List<Action>();


        public StatusPoolBase(string _stringId)
        {

            this._stringId = _stringId;
           
        }

        ///<summary>
        /// <para> Name: 添加事件 </para>
        /// <para> Require:无 </para>
        /// <para> Type:void </para>
        /// <para> Explain: 接受多个参数，其参数必须为StatusBase类型 </para>
        /// </summary>
        public virtual void AddStatusBases(params StatusBase[] statusBases)
        {
            // The back-reference is set before the duplicate check, so re-adding a status only
            // repoints it. A status added to a second pool stays in the first pool's list but now
            // reports to this one.
            foreach (var a in statusBases)
            {
                a._myStatusPoolBase = this;
                if (_statusBases.Contains(a) == false)
                {
                    _statusBases.Add(a);
                }
                else
                {
                    _statusBases[_statusBases.IndexOf(a)] = a;
                }
                // Each call builds a new delegate, but delegates with the same target and method
                // compare equal, so adding one status twice leaves a single entry in each callback
                // list.
                this.AddJudgmentConditions(a.JudgmentConditions);
                this.AddRandomProcessing(a.RandomProcessing);
            }
        }
        public virtual void AddJudgmentConditions(params Action[] actions)
        {
            foreach (var a in actions)
            {
                if (_judgmentConditions.Contains(a) == false)
                {
                    _judgmentConditions.Add(a);
                }
                else
                {
                    _judgmentConditions[_judgmentConditions.IndexOf(a)] = a;
                }
            }
        }
        public virtual void AddRandomProcessing(params Action[] actions)
        {
            foreach (var a in actions)
            {
                if (_randomProcessing.Contains(a) == false)
                {
                    _randomProcessing.Add(a);
                }
                else
                {
                    _randomProcessing[_randomProcessing.IndexOf(a)] = a;
                }
            }
        }
        /// <summary>
        /// Returns the live list, not a copy, so changes made by callers affect the pool.
        /// </summary>
        public virtual List<Action> GetJudgmentConditions()
        {
            return _judgmentConditions;
        }
        public virtual List<Action> GetRandomProcessing()
        {
            return _randomProcessing;
        }
        public virtual void DeleteEvent(StatusBase statusBase)
        {
            if (_statusBases.Contains(statusBase) == true)
            {
                _statusBases.Remove(statusBase);
            }
        }
        /// <summary>
        /// Records the action in actions1 only when it is in _judgmentConditions. The judgment list
        /// itself is left unchanged, and calling twice records the action twice.
        /// </summary>
        public virtual void DeleteJudgmentConditions(Action action)
        {
            if (_judgmentConditions.Contains(action) == true)
            {
                actions1.Add(action);
            }
        }
    }
}
