/*
 * Swings a bound image's horizontal position back and forth along a parabola, one step per Start
 * event. The constructor subscribes Move to Start, so every OnStart call advances Count by 0.01
 * and rewrites X as Originalx plus an offset. The fluent setters configure the image, the curve
 * and the base position before stepping begins. Width, height, name, X and Y reach the UI through
 * DataSourceProperty members that notify only on real changes. OnStart, OnSkippable and OnFinish
 * each OR a flag into activityCycleState before raising their event, and none of them clears
 * earlier flags.
 */
using ZenneLin.SceneUI.ActivityCycle;
using System;
using TaleWorlds.Library;

namespace ZenneLin.SceneUI.ViewModels
{
    internal class DynamicView : ViewModel, IActivityCycle
    {

        public DynamicView()
        {
            // Move is subscribed first, so in each OnStart call it runs before any handler added
            // later through AddStart.
            this.Start += Move;
        }

        public string pngName { get; private set; }
        public int pngWidth { get; private set; }
        public int pngHeight { get; private set; }
        public float x { get; private set; }
        public float y { get; private set; }

        public float Originalx { get; private set; }
        public float Originaly { get; private set; }

        public float Slope { get; private set; } = 0;

        public float TransformationNumber { get; private set; } = 0;

        public float Count { get; private set; } = 0;

        public float OffsetDegree { get; private set; } = 0;

        public float SlopeCalculation { get; private set; } = 0;

        public bool IsReverseMove { get; private set; } = false;

        public ActivityCycleState activityCycleState { get; private set; }

        /// <summary>
        /// One step of the swing. While Count is within SlopeCalculation, the offset follows the
        /// parabola m; past that point the phase flips and Count restarts. With slope 1 and offset
        /// degree 4, SlopeCalculation is 2. At Count 1, m = -1*(1-2)^2+4 = 3, so X becomes
        /// Originalx+3 in the outward phase (TransformationNumber 0) or Originalx+1 in the return
        /// phase (TransformationNumber 4).
        /// </summary>
        private void Move()
        {
            if (Count <= SlopeCalculation)
            {
                // m rises from 0 at Count 0 to OffsetDegree at Count equal to SlopeCalculation,
                // because the setters make Slope times SlopeCalculation squared equal
                // OffsetDegree.
                float m = -Slope * (MathF.Pow(Count - SlopeCalculation, 2)) + OffsetDegree;
                // Taking the distance from TransformationNumber makes the offset grow from 0 to
                // OffsetDegree in the outward phase and shrink back to 0 in the return phase.
                // IsReverseMove only flips the sign of that offset.
                this.AddX(IsReverseMove ? -MathF.Abs(TransformationNumber - m) : MathF.Abs(TransformationNumber - m));
            }
            else
            {
                // The phase toggles between 0 and OffsetDegree. X is not updated on this step, so
                // the image holds its last position for one call.
                if (TransformationNumber == 0)
                {
                    TransformationNumber = OffsetDegree;
                }
                else
                {
                    TransformationNumber = 0;
                }
                Count = 0;
            }
            // This runs on both branches, so each new phase starts from Count 0.01 rather than 0.
            // At 0.01 per call, a phase with SlopeCalculation 2 lasts about 200 calls.
            Count += 0.01f;
        }

        public event Action Start;
        public event Action Skippable;
        public event Action Finish;
        public void OnStart()
        {
            // The state is ORed, so flags set by earlier stages stay set.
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

        public DynamicView AddStart(Action start)
        {
            Start += start;
            return this;
        }

        public DynamicView AddSkippable(Action skippable)
        {
            Skippable += skippable;
            return this;
        }
        public DynamicView AddFinish(Action finish)
        {
            Finish += finish;
            return this;
        }

        /// <summary>
        /// Setters notify the UI only when the value changes. Assigning the lowercase backing
        /// property inside this class skips the notification.
        /// </summary>
        [DataSourceProperty]
        public int PngWidth
        {
            get => pngWidth;
            set
            {
                if (value != pngWidth)
                {
                    pngWidth = value;
                    OnPropertyChangedWithValue(value, "PngWidth");
                }
            }
        }
        [DataSourceProperty]
        public int PngHeight
        {
            get => pngHeight;
            set
            {
                if (value != pngHeight)
                {
                    pngHeight = value;
                    OnPropertyChangedWithValue(value, "PngHeight");
                }
            }
        }
        [DataSourceProperty]
        public string PngName
        {
            get => pngName;
            set
            {
                if (value != pngName)
                {
                    pngName = value;
                    OnPropertyChangedWithValue(value, "PngName");
                }
            }
        }
        [DataSourceProperty]
        public float X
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
        public float Y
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
        public DynamicView SetPngName(string pngName)
        {
            this.PngName = pngName;
            return this;
        }
        public DynamicView SetPngWidth(int pngWidth)
        {
            this.PngWidth = pngWidth;
            return this;
        }
        public DynamicView SetPngHeight(int pngHeight)
        {
            this.PngHeight = pngHeight;
            return this;
        }
        ///<summary>
        /// <para> Name:欧拉方程  </para>
        /// <para> Require:SetX</para>
        /// <para> Type:自身 </para>
        /// </summary>
        public DynamicView SetSlopeAndOffsetDegree(float slope, float offsetDegree)
        {
            this.Slope = slope;
            this.OffsetDegree = offsetDegree;
            // SlopeCalculation is the Count at which the parabola reaches OffsetDegree: sqrt(4/1)
            // = 2 for offset 4 and slope 1. A zero slope or a negative ratio gives a non-finite or
            // NaN value. With NaN, the Count comparison in Move is always false, so every step
            // only toggles the phase.
            this.SlopeCalculation = MathF.Sqrt(offsetDegree / slope);
            return this;
        }
        public DynamicView SetSlope(float slope)
        {
            this.Slope = slope;
            // SetSlope and SetOffsetDegree recompute SlopeCalculation from the other value as it
            // currently stands. For example, with OffsetDegree still 0, SetSlope gives
            // SlopeCalculation 0.
            this.SlopeCalculation = MathF.Sqrt(this.OffsetDegree / slope);
            return this;
        }
        public DynamicView SetOffsetDegree(float offsetDegree)
        {
            this.OffsetDegree = offsetDegree;
            this.SlopeCalculation = MathF.Sqrt(offsetDegree / this.Slope);
            return this;
        }
        public DynamicView SetX(float x)
        {
            // SetX also records Originalx, the base that AddX and Move offset from. Assigning X
            // directly leaves that base unchanged.
            X = x;
            Originalx = x;
            return this;
        }
        public DynamicView AddX(float x)
        {
            // Offsets do not accumulate: AddX(3) followed by AddX(1) leaves X at Originalx+1.
            X = Originalx + x;
            return this;
        }
        public DynamicView SetY(float y)
        {
            Y = y;
            Originaly = y;
            return this;
        }

        public DynamicView AddY(float y)
        {
            Y = Originaly + y;
            return this;
        }
        public DynamicView SetReverseMove(bool isReverseMove)
        {
            IsReverseMove = isReverseMove;
            return this;
        }
    }
}
