/*
 * Contract for a staged activity: its current phase flags, the Start, Skippable and Finish events,
 * and matching On methods.
 */
using System;

namespace ZenneLin.SceneUI.ActivityCycle
{
    internal interface IActivityCycle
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
