using System;

namespace ZenneLin.SceneUI.ActivityCycle
{
    public interface IActivityCycle
    {
        event Action Start;
        event Action Skippable;
        event Action Finish;

        ActivityCycleState activityCycleState { get; }

        void OnStart();
        void OnSkippable();
        void OnFinish();
    }
}
