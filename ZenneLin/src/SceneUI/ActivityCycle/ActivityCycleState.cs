/*
 * Activity phases as bit flags, so states can combine; for example, Start | Finish gives 1 + 4 =
 * 5.
 */
using System;

namespace ZenneLin.SceneUI.ActivityCycle
{
    [Flags]
    internal enum ActivityCycleState
    {
        Start=1,Skippable=2, Finish=4,
    }
}
