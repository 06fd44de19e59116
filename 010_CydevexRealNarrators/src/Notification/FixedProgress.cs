using System;

namespace Cydevex.RealNarrators.Notification
{
    internal class FixedProgress : IProgress<ProgressData>
    {
        private readonly IProgress<ProgressData> _self;
        private readonly double                       _progress;
        
        public FixedProgress(IProgress<ProgressData> self, double progress)
        {
            _self    = self;
            _progress = progress;
        }

        /// <inheritdoc />
        public void Report(ProgressData value)
        {
            var withMessage = new ProgressData(_progress, value.Message);
            _self.Report(withMessage);
        }
    }
}
