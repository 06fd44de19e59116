/*
 * Computes the larger of two time spans and scales a time span by a count. Both go through
 * millisecond doubles.
 */
using System;

namespace Cydevex.RealNarrators
{
    public static class TimeSpanMath
    {
        public static TimeSpan Max(TimeSpan x, TimeSpan y)
        {
            var ams = x.TotalMilliseconds;
            var bms = y.TotalMilliseconds;
            // TimeSpan.FromMilliseconds rounds to whole milliseconds, so ticks below one
            // millisecond are lost.
            return TimeSpan.FromMilliseconds(Math.Max(ams, bms));
        }

        public static TimeSpan Multiply(TimeSpan blockLengthFix, int count)
        {
            // For example, 250 ms times 4 gives 1000 ms; a negative count gives a negative span.
            return TimeSpan.FromMilliseconds(blockLengthFix.TotalMilliseconds * count);
        }
    }
}
