/*
 * Shows a string as a bindable list of one-character TextVM items, with position, orientation,
 * brush and visibility exposed to the UI. SetText appends items and SetBrush restyles only the
 * items already present, so the order of these fluent calls matters. SetIsVerticalBottomToTop
 * keeps IsNormal as its inverse. Each DataSourceProperty setter notifies only when the value
 * differs. OnStart, OnSkippable and OnFinish OR their flag into activityCycleState and raise the
 * matching event.
 */
using ZenneLin.SceneUI.ActivityCycle;
using System;
using System.Linq;
using TaleWorlds.Library;

namespace ZenneLin.SceneUI.ViewModels
{
    internal class TextObjectView : ViewModel , IActivityCycle
    {
        public bool isVerticalBottomToTop { get; private set; } = false;
        public bool isNormal { get; private set; } = true;
        /// <summary>
        /// The public setter on this backing value changes it without notifying the UI; IsDisplay
        /// and SetIsDisplay do notify.
        /// </summary>
        public bool isDisplay { get; set; } = false;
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
        /// <summary>
        /// The list starts empty, so SetText can append without a null check. The Text setter
        /// replaces the whole list and notifies with the new reference.
        /// </summary>
        private MBBindingList<TextVM> text { get; set; } = new MBBindingList<TextVM>();
        private string brush { get; set; }
        public int x { get;  private set; }
        public int y { get;  private set; }

        public ActivityCycleState activityCycleState { get; private set; }

        public event Action Start;
        public event Action Skippable;
        public event Action Finish;
        public void OnStart()
        {
            activityCycleState |= ActivityCycleState.Start;
            if (Start != null)
                Start();
        }
        public void OnSkippable()
        {
            activityCycleState |= ActivityCycleState.Skippable;
            if (Skippable != null)
                Skippable();
        }
        public void OnFinish()
        {
            activityCycleState |= ActivityCycleState.Finish;
            if (Finish != null)
                Finish();
        }
        public TextObjectView AddStart(Action start)
        {
            Start += start;
            return this;
        }
        public TextObjectView AddSkippable(Action skippable)
        {
            Skippable += skippable;
            return this;
        }
        public TextObjectView AddFinish(Action finish)
        {
            Finish += finish;
            return this;
        }
        [DataSourceProperty]
        public MBBindingList<TextVM> Text
        {
            get => text;
            set
            {
                if(value != text)
                {
                    text = value;
                    OnPropertyChangedWithValue(value, "Text");
                }
            }
        }
        [DataSourceProperty]
        public bool IsVerticalBottomToTop
        {
            get => isVerticalBottomToTop;
            set
            {
                if (value != isVerticalBottomToTop)
                {
                    isVerticalBottomToTop = value;
                    OnPropertyChangedWithValue(value, "IsVerticalBottomToTop");
                }
            }
        }
        [DataSourceProperty]
        public bool IsNormal
        {
            get => isNormal;
            set
            {
                if (value != isNormal)
                {
                    isNormal = value;
                    OnPropertyChangedWithValue(value, "IsNormal");
                }
            }
        }
        [DataSourceProperty]
        public int X
        {
            get => x;
            set
            {
                if (value != x)
                {
                    x = value;
                    OnPropertyChangedWithValue(value, "X");
                }
            }
        }
        [DataSourceProperty]
        public int Y
        {
            get => y;
            set
            {
                if (value != y)
                {
                    y = value;
                    OnPropertyChangedWithValue(value, "Y");
                }
            }
        }
        /// <summary>
        /// This Brush is separate from the items' brushes: SetBrush leaves it untouched and
        /// restyles only the TextVM items.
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
        /// <summary>
        /// Sets both flags so that exactly one of IsVerticalBottomToTop and IsNormal is true;
        /// passing true gives (true, false).
        /// </summary>
        public TextObjectView SetIsVerticalBottomToTop(bool isVerticalBottomToTop)
        {
            IsVerticalBottomToTop = isVerticalBottomToTop;
            IsNormal = !isVerticalBottomToTop;
            return this;
        }
        /// <summary>
        /// Appends one TextVM per char without clearing, so SetText("ab") then SetText("c") yields
        /// three items: a, b and c. Each char is one UTF-16 unit, so a character outside the basic
        /// plane becomes two items. A null string throws.
        /// </summary>
        public TextObjectView SetText(string text)
        {
            foreach (var t in text.ToList<char>())
            {
                Text.Add(new TextVM(t.ToString()));
            }
            return this;
        }
        /// <summary>
        /// Affects only items already in Text; items appended afterward keep TextVM's default
        /// brush, so call SetText first.
        /// </summary>
        public TextObjectView SetBrush(string brush)
        {
            foreach (TextVM item in Text)
            {
                item.SetBrush(brush);
            }
            return this;
        }
        public TextObjectView SetX(int x)
        {
            X = x;
            return this;
        }
        public TextObjectView SetY(int y)
        {
            Y = y;
            return this;
        }
        /// <summary>
        /// Changes only this container's flag; the TextVM items keep their own IsDisplay.
        /// </summary>
        public TextObjectView SetIsDisplay(bool isDisplay)
        {
            IsDisplay = isDisplay;
            return this;
        }
    }
}
