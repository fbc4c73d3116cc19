/*
 * Contract for a staged activity: its current phase flags, the Start, Skippable and Finish events,
 * and matching On methods.
 */
using System;

namespace ZenneLin.SceneUI.ActivityCycle
{
    internal interface IActivityCycle
    {
        ActivityCycleState activityCycleState { get; }
        event Action Start;
        event Action Skippable;
        event Action Finish;
        void OnStart();
        void OnSkippable();
        void OnFinish();
    }
}
