/*
 * Estimates the pitch period of 16-bit samples by average magnitude difference. For each candidate
 * lag it sums the absolute differences between the signal and a copy shifted by that lag, and the
 * lag with the smallest sum is taken as the period. DetectPitchFrequency then turns that lag into
 * Hz.
 */
using System;
using NLog;

namespace Cydevex.RealNarrators.Audio.Utility
{
    public class AmdfPitchDetection : IPitchDetector16
    {
        private readonly ILogger _logger;

        public AmdfPitchDetection(double minHz = 60, double maxHz = 250)
        {
            DetectMaxHz = maxHz;
            DetectMinHz = minHz;

            _logger = LogManager.GetCurrentClassLogger();
        }

        public double DetectMaxHz { get; }
        public double DetectMinHz { get; }


        public double DetectPitchFrequency(ReadOnlySpan<short> data, int sampleRate)
        {
            var p = DetectPitchIndex(data, sampleRate);
            if (p <= 0)
            {
                return 0;
            }

            return sampleRate / (double) p;
        }

        public int DetectPitchIndex(ReadOnlySpan<short> data, int sampleRate)
        {
            // Lags are counted in samples. With the defaults at 48000 Hz, minTau is 192 and maxTau
            // is 800, and GetDiffSum then reads up to index 799 + 799, so data must hold at least
            // 1599 samples.
            var minTau = (int) (sampleRate / DetectMaxHz);
            var maxTau = (int) (sampleRate / DetectMinHz);

            var tau = minTau;
            var endTau = maxTau;

            var diff = int.MaxValue;
            for (var offset = minTau; offset < endTau; offset++)
            {
                var diffTmp = GetDiffSum(data, offset, maxTau);
                // The strict less-than keeps the smallest lag when sums tie, and an empty lag
                // range returns minTau unchanged.
                if (diffTmp < diff)
                {
                    diff = diffTmp;
                    tau = offset;
                }
            }

            return tau;
        }


        private int GetDiffSum(ReadOnlySpan<short> buf, int offset, int length)
        {
            var diffSum = 0;
            for (var i = 0; i < length; i++)
            {
                var diff = buf[offset + i] - buf[i];
                diffSum += Math.Abs(diff);
            }

            return diffSum;
        }
    }
}
