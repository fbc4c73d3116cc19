/*
 * Binds a single piece of text to the UI with a brush name and a visibility flag, and carries the
 * same start, skippable and finish event cycle as the other views. The constructor assigns through
 * the notifying properties, so every new item gets a default brush and IsDisplay false. Fluent
 * setters return the instance so calls can be chained. Each DataSourceProperty setter notifies
 * only when the value changes.
 */
using ZenneLin.SceneUI.ActivityCycle;
using System;
using TaleWorlds.Library;

namespace ZenneLin.SceneUI.ViewModels
{
    internal class TextVM : ViewModel, IActivityCycle
    {
        string text { get; set; }

        string brush { get; set; }

        bool isDisplay { get; set; } = false;

        public TextVM(string text)
        {
            this.Text = text;
            // This default brush is applied to every new item; TextObjectView.SetBrush overwrites
            // it only for items that exist when it runs.
            this.Brush = "Text26LeftTop";
        }

        public TextVM SetBrush(string brush)
        {
            this.Brush = brush;
            return this;
        }



        public ActivityCycleState activityCycleState { get; private set; }

        public event Action Start;
        public event Action Skippable;
        public event Action Finish;

        public TextVM SetIsDisplay(bool isDisplay)
        {
            this.IsDisplay = isDisplay;
            return this;
        }

        public void OnStart()
        {
            // ORs the flag in; none of these methods clears activityCycleState, so flags from
            // earlier stages stay set.
            activityCycleState |= ActivityCycleState.Start;
            if (Start != null) Start();
        }

        public void OnSkippable()
        {
            activityCycleState |= ActivityCycleState.Skippable;
            if (Skippable != null) Skippable();
        }

        public void OnFinish()
        {
            activityCycleState |= ActivityCycleState.Finish;
            if (Finish != null) Finish();
        }

        public TextVM AddStart(Action start)
        {
            Start += start;
            return this;
        }

        public TextVM AddSkippable(Action skippable)
        {
            Skippable += skippable;
            return this;
        }
        public TextVM AddFinish(Action finish)
        {
            Finish += finish;
            return this;
        }

        ///<summary>
        /// <para> Name:文本 </para>
        /// <para> Require:无 </para>
        /// <para> Type:string </para>
        /// <para> Explain: 字符 </para>
        /// </summary>
        [DataSourceProperty]
        public string Text
        {
            get => text;
            set
            {
                // Strings compare by value here, so assigning equal text raises no change
                // notification.
                if (value != text)
                {
                    text = value;
                    OnPropertyChangedWithValue(value, "Text");
                }
            }
        }
        ///<summary>
        /// <para> Name:字体样式 </para>
        /// <para> Require:无 </para>
        /// <para> Type:string </para>
        /// <para> Explain:字体样式 </para>
        /// </summary>
        [DataSourceProperty]
        public string Brush
        {
            get => brush;
            set
            {
                if (value != brush)
                {
                    brush = value;
                    OnPropertyChangedWithValue(value, "Brush");
                }
            }
        }

        [DataSourceProperty]
        public bool IsDisplay
        {
            get => isDisplay;
            set
            {
                if (value != isDisplay)
                {
                    isDisplay = value;
                    OnPropertyChangedWithValue(value, "IsDisplay");
                }
            }
        }
    }
}
