/*
 * Checks whether two time spans differ by less than a threshold, comparing them in ticks.
 */
using System;

namespace Cydevex.RealNarrators
{
    public static class TimeSpanExtentions
    {
        public static bool DiffLower(this TimeSpan self, TimeSpan other, TimeSpan threshold)
        {
            var dticks = self.Ticks;
            var oticks = other.Ticks;
            var thresholdTicks = threshold.Ticks;
            // The test is strict: 100 ms against 150 ms with a 50 ms threshold gives false.
            return Math.Abs(dticks - oticks) < thresholdTicks;
        }
    }
}
