/*
 * Rescales each reported progress from the 0..1 range into the min..max band before forwarding it,
 * keeping the message unchanged.
 */
using System;

namespace Cydevex.RealNarrators.Notification
{
    internal class RangeLimitedProgress : IProgress<ProgressData>
    {
        private readonly IProgress<ProgressData> _inner;
        private readonly double                       _min;
        private readonly double                       _max;
        
        public RangeLimitedProgress(IProgress<ProgressData> inner, double min, double max)
        {
            _inner   = inner;
            _min     = min;
            _max     = max;
        }

        /// <inheritdoc />
        public void Report(ProgressData value)
        {
            // For example, min 0.2, max 0.6 and progress 0.5 give 0.2 + 0.4 * 0.5 = 0.4; values
            // are not clamped.
            var progress = _min + (_max - _min) * value.Progress;
            var limited = new ProgressData(progress, value.Message);
            _inner.Report(limited);
        }
    }
}
