/*
 * Shorthand for reporting a progress value with a message, and for wrapping a sink so that it
 * always reports a fixed progress value.
 */
using System;

namespace Cydevex.RealNarrators.Notification
{
    public static class ProgressExtension
    {
        public static void Report(this IProgress<ProgressData> self, double progress, string message)
        {
            self.Report(new ProgressData(progress, message));
        }
        
        public static IProgress<ProgressData> FixProgress(this IProgress<ProgressData> self, double progress)
        {
            return new FixedProgress(self, progress);
        }
    }
}
