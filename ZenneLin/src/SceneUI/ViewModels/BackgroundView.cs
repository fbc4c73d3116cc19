/*
 * View model for the scene's background image: PngName is bound to the movie, and the fluent Add
 * methods collect handlers for the three lifecycle events that SceneUIView forwards to it.
 */
using ZenneLin.SceneUI.ActivityCycle;
using System;
using TaleWorlds.Core;
using TaleWorlds.Library;
using System.Runtime;

namespace ZenneLin.SceneUI.ViewModels
{
    internal class BackgroundView : ViewModel, IActivityCycle
    {
        /// <summary>
        /// Set to the most recently constructed instance.
        /// </summary>
        public static BackgroundView Current { get; private set; }
        public BackgroundView()
        {
            Current = this;
        }
        public string pngName { get; private set; }
        public event Action Start;
        public event Action Skippable;
        public event Action Finish;
        public ActivityCycleState activityCycleState { get; private set; }
        public BackgroundView AddStart(Action start)
        {
            Start += start;
            return this;
        }
        public BackgroundView AddSkippable(Action skippable)//跳过动画接口
        {
            Skippable += skippable;
            return this;
        }
        public BackgroundView AddFinish(Action finish)
        {
            Finish += finish;
            return this;
        }
        /// <summary>
        /// SceneUIView.OnStart calls this on every tick while the scene's Start flag is set, so
        /// Start handlers here repeat each frame; the OR keeps any flags already set.
        /// </summary>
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
        [DataSourceProperty]//背景的图片名
        public string PngName
        {
            get => pngName;
            set
            {
                // Skip redundant notifications so setting the same name again does not refresh the
                // bound image.
                if (value != pngName)
                {
                    pngName = value;
                    OnPropertyChangedWithValue(value, "PngName");
                }
            }
        }
        public BackgroundView SetPngName(string pngName)
        {
            PngName = pngName;
            return this;
        }
    }
}
