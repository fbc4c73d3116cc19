/*
 * Treats two doubles as equal when their absolute difference is at most Accuracy, which defaults
 * to 0.01f.
 */
using System;

namespace ZenneLin.NewRandomEvents.Tool
{
    internal static class FloatTool
    {
        public static bool Comparison(this double one, double two, double Accuracy = 0.01f)
        {
            double a = Math.Abs(one - two);
            if (a <= Accuracy && a >= 0)
            {
                return true;
            }
            else return false;
        }
    }
}
