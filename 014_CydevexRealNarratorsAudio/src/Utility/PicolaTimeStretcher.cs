/*
 * Speeds 16-bit audio up or slows it down without shifting its pitch by passing it to
 * PicolaTimeStretcher16Impl together with the injected pitch detector, then logs the byte-length
 * ratio it achieved. A ratio below 0.01, or one within 0.01 of 1, returns the same source array
 * unchanged.
 */
using System;
using NLog;

namespace Cydevex.RealNarrators.Audio.Utility
{
    public class PicolaTimeStretcher : ITimeStretcher16
    {
        private readonly ILogger _logger;
        private readonly IPitchDetector16 _pitchDetector16;

        public PicolaTimeStretcher(IPitchDetector16 pitchDetector16)
        {
            _logger = LogManager.GetCurrentClassLogger();

            _pitchDetector16 = pitchDetector16;
        }

        public byte[] Stretch(byte[] source, int samplingRate, float fastRatio)
        {
            if (fastRatio < 0.01)
            {
                return source;
            }

            if (Math.Abs(fastRatio - 1) < 0.01)
            {
                return source;
            }


            var stretched =
                PicolaTimeStretcher16Impl.Stretch(source, fastRatio, samplingRate, _pitchDetector16);

            // A RealRatio above 1 means the output is shorter than the input.
            _logger.Trace(
                $"Source Length={source.Length}, Stretched Length={stretched.Length}, Ratio={fastRatio}, RealRatio={source.Length / (double) stretched.Length}");

            return stretched;
        }
    }
}
