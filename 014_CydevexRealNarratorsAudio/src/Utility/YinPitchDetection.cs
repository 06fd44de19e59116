/*
 * Estimates pitch from a window of samples with the YIN method, for either 16-bit or double input.
 * Each public method runs two estimators: YinPitchDetectionImpl16 or YinPitchDetectionImpl32D,
 * whose result only goes to a trace log, and YinPitchDetectionImplOrigin, whose result is returned
 * after the samples are copied into a float array. Both Impl classes follow the same five steps:
 * size a lag buffer, fill it with summed squared differences per lag, normalise by the running
 * sum, pick the first deep dip, and refine it with a parabola.
 */
using System;
using NLog;

namespace Cydevex.RealNarrators.Audio.Utility
{
    public class YinPitchDetection : IPitchDetector16, IPitchDetector32D
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Double samples are converted to float without rescaling, so their range is whatever the
        /// caller passes in.
        /// </summary>
        public int DetectPitchIndex(ReadOnlySpan<double> data, int sampleRate)
        {
            var ngPitch = YinPitchDetectionImpl32D.GetPitchIndex(data, sampleRate);

            var source = new float[data.Length];
            for (var i = 0; i < data.Length; i++)
            {
                source[i] = Convert.ToSingle(data[i]);
            }

            var okTau = YinPitchDetectionImplOrigin.GetBetterTau(source, 0.1f, 0.1f);
            // When no tau is found the index is -1, whereas the frequency overloads return 0.0 in
            // that case.
            var okPitch = -1;
            if (okTau != null)
            {
                okPitch = Convert.ToInt32(Math.Round(okTau.Value));
            }

            _logger.Trace(
                $" okIndex = {okPitch}, ngIndex = {ngPitch}, missmatch = {okPitch != ngPitch}");

            return okPitch;
        }

        public double DetectPitchFrequency(ReadOnlySpan<double> data, int sampleRate)
        {
            var ngPitch = YinPitchDetectionImpl32D.GetPitchFrequency(data, sampleRate);

            var source = new float[data.Length];
            for (var i = 0; i < data.Length; i++)
            {
                source[i] = Convert.ToSingle(data[i]);
            }

            var okTau = YinPitchDetectionImplOrigin.DetectPitch(source, 0.1f, sampleRate, 0.1f);
            var okPitch = 0.0;
            if (okTau != null)
            {
                // The nullable value is returned directly as the frequency, and 0.0 stands for no
                // result.
                okPitch = Convert.ToDouble(okTau.Value);
            }

            _logger.Trace(
                $" okPitch = {okPitch}, ngPitch = {ngPitch}, missmatch = {Math.Abs(okPitch - ngPitch) > double.Epsilon}");
            return okPitch;
        }

        public int DetectPitchIndex(ReadOnlySpan<short> data, int sampleRate)
        {
            var ngPitch = YinPitchDetectionImpl16.GetPitchIndex(data, sampleRate);

            var source = new float[data.Length];
            for (var i = 0; i < data.Length; i++)
            {
                // Shorts are divided by 32767, so -32768 maps to slightly below -1.
                source[i] = (data[i] / 32767f);
            }

            var okTau = YinPitchDetectionImplOrigin.GetBetterTau(source, 0.1f, 0.1f);
            var okPitch = -1;
            if (okTau != null)
            {
                okPitch = Convert.ToInt32(Math.Round(okTau.Value));
            }

            _logger.Trace(
                $" okIndex = {okPitch}, ngIndex = {ngPitch}, missmatch = {ngPitch != -1}");

            return okPitch;
        }

        public double DetectPitchFrequency(ReadOnlySpan<short> data, int sampleRate)
        {
            var ngPitch = YinPitchDetectionImpl16.GetPitchFrequency(data, sampleRate);

            var source = new float[data.Length];
            for (var i = 0; i < data.Length; i++)
            {
                source[i] = (data[i] / 32767f);
            }

            var okTau = YinPitchDetectionImplOrigin.DetectPitch(source, 0.1f, sampleRate, 0.1f);
            var okPitch = 0.0;
            if (okTau != null)
            {
                okPitch = Convert.ToDouble(okTau.Value);
            }

            _logger.Trace(
                $" okPitch = {okPitch}, ngPitch = {ngPitch}, missmatch = {Math.Abs(okPitch - ngPitch) > double.Epsilon}");
            return okPitch;
        }
    }

    internal static class YinPitchDetectionImpl16
    {
        /// <summary>
        /// Step4 compares both thresholds against the normalised buffer values.
        /// </summary>
        private static readonly double threshold = 0.1;
        private static readonly double probabilityThreshold = 0.1;

        /// <summary>
        /// The frequency is sampleRate divided by the refined lag, so 48000 Hz with a lag of 240
        /// gives 200 Hz. The result is 0 when Step4 finds no lag.
        /// </summary>
        public static double GetPitchFrequency(ReadOnlySpan<short> source, int sampleRate)
        {
            var yinBuffer = Step1(source.Length);
            Step2(yinBuffer, source);
            Step3(yinBuffer);
            var tau = Step4(yinBuffer);
            if (tau == null)
            {
                return 0;
            }

            var betterTau = Step5(yinBuffer, tau.Value);
            var pitch = sampleRate / betterTau;

            return pitch;
        }

        /// <summary>
        /// Runs the same steps as GetPitchFrequency but returns the refined lag rounded to the
        /// nearest sample, or -1.
        /// </summary>
        public static int GetPitchIndex(ReadOnlySpan<short> source, int sampleRate)
        {
            var yinBuffer = Step1(source.Length);
            Step2(yinBuffer, source);
            Step3(yinBuffer);
            var tau = Step4(yinBuffer);
            if (tau == null)
            {
                return -1;
            }

            var betterTau = Step5(yinBuffer, tau.Value);

            return (int) Math.Round(betterTau);
        }


        /// <summary>
        /// Takes the smallest power of two that is not below sampleCount and quarters it, so 1000
        /// samples give 1024 and then 256 lags. That power halved is below sampleCount, so the
        /// largest index Step2 reads, 2 * (size - 1), stays inside the source.
        /// </summary>
        private static int[] Step1(int sampleCount)
        {
            var yinBufferSize = 1;
            for (; yinBufferSize < sampleCount; yinBufferSize *= 2)
            {
            }

            yinBufferSize = yinBufferSize / 2;
            return new int[yinBufferSize / 2];
        }

        /// <summary>
        /// Entry tau sums, over the first yinBuffer.Length samples, the squared difference between
        /// each sample and the one tau later. Entry 0 stays 0 here and is overwritten in Step3.
        /// </summary>
        private static void Step2(Span<int> yinBuffer, ReadOnlySpan<short> source)
        {
            for (var i = 0; i < yinBuffer.Length; i++)
            {
                yinBuffer[i] = 0;
            }

            for (var tau = 1; tau < yinBuffer.Length; tau++)
            {
                for (var j = 0; j < yinBuffer.Length; j++)
                {
                    var delta = source[j] - source[j + tau];
                    yinBuffer[tau] += delta * delta;
                }
            }
        }

        /// <summary>
        /// Multiplies each entry by tau over the running sum of entries 1 through tau; here tau /
        /// runningSum is integer division, evaluated before the multiplication. Entry 1 is set to 1
        /// before the loop, so the running sum starts at 1 rather than at the Step2 value.
        /// </summary>
        private static void Step3(Span<int> yinBuffer)
        {
            yinBuffer[0] = 1;
            yinBuffer[1] = 1;
            var runningSum = 0;

            for (var tau = 1; tau < yinBuffer.Length; tau++)
            {
                runningSum += yinBuffer[tau];
                yinBuffer[tau] *= tau / runningSum;
            }
        }

        /// <summary>
        /// Scans from lag 2 for the first entry below threshold, then moves forward while the next
        /// entry is smaller, to reach the bottom of that dip, and sets probability to 1 minus that
        /// value. It returns null when no entry falls below threshold or when the probability is
        /// under probabilityThreshold.
        /// </summary>
        private static int? Step4(ReadOnlySpan<int> yinBuffer)
        {
            var probability = 0d;

            var tau = 0;
            for (tau = 2; tau < yinBuffer.Length; tau++)
            {
                if (yinBuffer[tau] < threshold)
                {
                    for (; tau + 1 < yinBuffer.Length && yinBuffer[tau + 1] < yinBuffer[tau]; tau++)
                    {
                    }

                    probability = 1 - yinBuffer[tau];
                    break;
                }
            }

            // A scan that finds no hit leaves tau equal to the length, so the lookup is skipped.
            if (tau == yinBuffer.Length || yinBuffer[tau] >= threshold)
            {
                return null;
            }

            if (probability < probabilityThreshold)
            {
                return null;
            }

            return tau;
        }

        /// <summary>
        /// Fits a parabola through tau and its two neighbours. At either end of the buffer it
        /// instead keeps the lower of tau and its single neighbour. In this int version the
        /// parabola offset is computed with integer division.
        /// </summary>
        private static double Step5(ReadOnlySpan<int> yinBuffer, int tau)
        {
            var befor = 0;
            var after = 0;

            if (tau < 1)
            {
                befor = tau;
            }
            else
            {
                befor = tau - 1;
            }

            if (tau + 1 < yinBuffer.Length)
            {
                after = tau + 1;
            }
            else
            {
                after = tau;
            }

            var betterTau = 0d;
            if (befor == tau)
            {
                if (yinBuffer[tau] <= yinBuffer[after])
                {
                    betterTau = tau;
                }
                else
                {
                    betterTau = after;
                }
            }
            else if (after == tau)
            {
                if (yinBuffer[tau] <= yinBuffer[befor])
                {
                    betterTau = tau;
                }
                else
                {
                    betterTau = befor;
                }
            }
            else
            {
                var b = yinBuffer[befor];
                var c = yinBuffer[tau];
                var a = yinBuffer[after];

                betterTau = tau + (a - b) / (2 * (2 * c - a - b));
            }

            return betterTau;
        }
    }


    /// <summary>
    /// Holds the double version of the same five steps; its Step4 receives the two thresholds as
    /// parameters instead of reading the fields.
    /// </summary>
    internal static class YinPitchDetectionImpl32D
    {
        private static readonly double threshold = 0.1;
        private static readonly double probabilityThreshold = 0.1;

        /// <summary>
        /// Returns 0 when Step4 finds nothing; otherwise the result is sampleRate over the
        /// fractional lag, so it is not limited to whole-sample periods.
        /// </summary>
        public static double GetPitchFrequency(ReadOnlySpan<double> source, int sampleRate)
        {
            var yinBuffer = Step1(source.Length);
            Step2(yinBuffer, source);
            Step3(yinBuffer);
            var tau = Step4(yinBuffer, threshold, probabilityThreshold);
            if (tau == null)
            {
                return 0;
            }

            var betterTau = Step5(yinBuffer, tau.Value);
            var pitch = sampleRate / betterTau;

            return pitch;
        }

        public static int GetPitchIndex(ReadOnlySpan<double> source, int sampleRate)
        {
            var yinBuffer = Step1(source.Length);
            Step2(yinBuffer, source);
            Step3(yinBuffer);

            var tau = Step4(yinBuffer, threshold, probabilityThreshold);
            if (tau == null)
            {
                return -1;
            }

            var betterTau = Step5(yinBuffer, tau.Value);

            return (int) Math.Round(betterTau);
        }

        /// <summary>
        /// 2048 samples give 2048, then 1024, then 512 lags, so Step2 reads source indices up to
        /// 1022.
        /// </summary>
        private static double[] Step1(int sampleCount)
        {
            var yinBufferSize = 1;
            for (; yinBufferSize < sampleCount; yinBufferSize *= 2)
            {
            }

            yinBufferSize = yinBufferSize / 2;
            return new double[yinBufferSize / 2];
        }

        /// <summary>
        /// Each entry sums squared differences between the signal and itself shifted by tau, so
        /// lags that match the period give small values.
        /// </summary>
        private static void Step2(Span<double> yinBuffer, ReadOnlySpan<double> source)
        {
            for (var i = 0; i < yinBuffer.Length; i++)
            {
                yinBuffer[i] = 0;
            }

            for (var tau = 1; tau < yinBuffer.Length; tau++)
            {
                for (var j = 0; j < yinBuffer.Length; j++)
                {
                    var delta = source[j] - source[j + tau];
                    yinBuffer[tau] += delta * delta;
                }
            }
        }

        /// <summary>
        /// Only entry 0 is preset, so entry 1 becomes d(1) * 1 / d(1), which is 1 when d(1) is
        /// nonzero. Each later entry is d(tau) * tau / (d(1) + … + d(tau)): values near 1 mean no
        /// match, and dips toward 0 mark candidate periods.
        /// </summary>
        private static void Step3(Span<double> yinBuffer)
        {
            yinBuffer[0] = 1;
            var runningSum = 0.0;

            for (var tau = 1; tau < yinBuffer.Length; tau++)
            {
                runningSum += yinBuffer[tau];
                yinBuffer[tau] *= tau / runningSum;
            }
        }

        /// <summary>
        /// The first dip below threshold wins over deeper ones at longer lags, which favours the
        /// shortest period and avoids picking a multiple of it.
        /// </summary>
        private static int? Step4(ReadOnlySpan<double> yinBuffer, double threshold, double probabilityThreshold)
        {
            var probability = 0d;

            var tau = 0;
            for (tau = 2; tau < yinBuffer.Length; tau++)
            {
                if (yinBuffer[tau] < threshold)
                {
                    for (; tau + 1 < yinBuffer.Length && yinBuffer[tau + 1] < yinBuffer[tau]; tau++)
                    {
                    }

                    probability = 1 - yinBuffer[tau];
                    break;
                }
            }

            // Either the scan ran off the end without a hit, or tau ended on a value that is not
            // below threshold.
            if (tau == yinBuffer.Length || yinBuffer[tau] >= threshold)
            {
                return null;
            }

            if (probability < probabilityThreshold)
            {
                return null;
            }

            return tau;
        }

        /// <summary>
        /// Picks before and after as the neighbours of tau, falling back to tau itself at the
        /// buffer edges, and chooses between interpolation and a plain minimum from that.
        /// </summary>
        private static double Step5(ReadOnlySpan<double> yinBuffer, int tau)
        {
            var befor = 0;
            var after = 0;

            if (tau < 1)
            {
                befor = tau;
            }
            else
            {
                befor = tau - 1;
            }

            if (tau + 1 < yinBuffer.Length)
            {
                after = tau + 1;
            }
            else
            {
                after = tau;
            }

            var betterTau = 0d;
            if (befor == tau)
            {
                if (yinBuffer[tau] <= yinBuffer[after])
                {
                    betterTau = tau;
                }
                else
                {
                    betterTau = after;
                }
            }
            else if (after == tau)
            {
                if (yinBuffer[tau] <= yinBuffer[befor])
                {
                    betterTau = tau;
                }
                else
                {
                    betterTau = befor;
                }
            }
            else
            {
                var b = yinBuffer[befor];
                var c = yinBuffer[tau];
                var a = yinBuffer[after];

                // For example, with before = 4, at tau = 1 and after = 2, the offset is (2 - 4) /
                // (2 * (2 - 2 - 4)) = 0.25, which moves the estimate toward the lower neighbour.
                betterTau = tau + (a - b) / (2 * (2 * c - a - b));
            }

            return betterTau;
        }
    }
}
