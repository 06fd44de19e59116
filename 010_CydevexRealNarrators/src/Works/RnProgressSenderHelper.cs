/*
 * Maps a local progress fraction into the window between MinPercent and MaxPercent before
 * forwarding it to the wrapped sender, so several stages can share one bar. Callers set a window
 * with SetLimit, report values from 0 to 1 within it, and move to the next window with
 * AdvanceLimit. Dispose sends the reset.
 */
using System;

namespace Cydevex.RealNarrators.Works
{
    public class RnProgressSenderHelper : IDisposable
    {
        private readonly RnProgressSender _inner;

        public RnProgressSenderHelper(RnProgressSender inner)
        {
            _inner = inner;
        }

        public double MinPercent { get; private set; }

        public double MaxPercent { get; private set; }

        /// <summary>
        /// Splits the span left above MaxPercent into count equal steps. For example, MaxPercent
        /// 0.4 and count 3 give 0.2 each. A count of zero yields infinity, or NaN when nothing
        /// remains.
        /// </summary>
        public double CalcFrame(int count , double max = 1.0)
        {
            return (max - MaxPercent) / count;
        }

        public void SetLimit(double minPercent, double maxPercent)
        {
            // Equal bounds are rejected as well, so a window always has positive width.
            if(minPercent >= maxPercent)
            {
                throw new ArgumentException();
            }

            MinPercent = minPercent;
            MaxPercent = maxPercent;
        }

        /// <summary>
        /// Opens a window of width advance right after the current one, capped at 1.0; for example,
        /// 0.2–0.5 with advance 0.3 becomes 0.5–0.8. Once MaxPercent reaches 1.0, the window
        /// collapses to zero width at 1.0.
        /// </summary>
        public void AdvanceLimit(double advance)
        {
            if (MaxPercent >= 1.0)
            {
                MinPercent = MaxPercent;
                return;
            }
            SetLimit(MaxPercent, Math.Min(MaxPercent + advance, 1.0));
        }

        public async void Report(string message, double progressPercent)
        {
            var pp = Fix(progressPercent, MinPercent, MaxPercent);
            _inner.Report(message, pp);
            // Since the method is async void, the caller resumes at this await and is not held by
            // the delay.
            await System.Threading.Tasks.Task.Delay(50).ConfigureAwait(true);
        }

        /// <summary>
        /// Linear interpolation: a window of 0.2–0.6 with progress 0.5 gives 0.2 + 0.4 × 0.5 = 0.4.
        /// Input outside 0 to 1 is not clamped.
        /// </summary>
        private double Fix(double progressPercent, double minPercent, double maxPercent) 
        {
            var d = (maxPercent - minPercent) * progressPercent;
            return minPercent + d;
        }

        public void Dispose()
        {
            _inner.ReportEnd();
        }

    }

}
