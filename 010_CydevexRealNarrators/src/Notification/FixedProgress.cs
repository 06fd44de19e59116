/*
 * Forwards each report to an inner sink, keeping the message but replacing the progress with the
 * value given at construction, so every report from it shows, say, 0.5.
 */
using System;

namespace Cydevex.RealNarrators.Notification
{
    internal class FixedProgress : IProgress<ProgressData>
    {
        private readonly IProgress<ProgressData> _inner;
        private readonly double                       _progress;
        
        public FixedProgress(IProgress<ProgressData> inner, double progress)
        {
            _inner   = inner;
            _progress = progress;
        }

        /// <inheritdoc />
        public void Report(ProgressData value)
        {
            var withMessage = new ProgressData(_progress, value.Message);
            _inner.Report(withMessage);
        }
    }
}
