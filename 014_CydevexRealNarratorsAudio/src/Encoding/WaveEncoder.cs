/*
 * Writes wave data to WAV files, either converted to a requested format or unchanged. WAV has no
 * bit rate setting, so BrNone is its only listed rate, and it is always reported as supported.
 */
using NAudio.Wave;
using Cydevex.RealNarrators.Audio.Merging;
using NLog;

namespace Cydevex.RealNarrators.Audio.Encoding
{
    public static class WaveEncoder
    {
        private static readonly ILogger _logger;

        static WaveEncoder()
        {
            _logger = LogManager.GetCurrentClassLogger();
            Extension = ".wav";
            SupportedBitRates = new[] {BitRate.BrNone};
            Supported = true;
        }

        public static bool Supported { get; }
        public static string Extension { get; }

        public static BitRate[] SupportedBitRates { get; }

        /// <summary>
        /// Resamples through Media Foundation at quality 60, the highest NAudio allows, into the
        /// format built from the three settings before writing.
        /// </summary>
        public static void Save(IWaveProvider source, string path, SamplingRate samplingRate,
            BitDepth bitDepth, ChannelCount channelCount)
        {
            var format = WaveFormatHelper.CreateWaveFormat(samplingRate, bitDepth, channelCount);
            using (var enc = new MediaFoundationResampler(source, format) {ResamplerQuality = 60})
            {
                WaveFileWriter.CreateWaveFile(path, enc);
            }
        }

        /// <summary>
        /// Keeps the provider's own format; Encoders.WaveEncode uses this overload because its
        /// input is already in the chosen format.
        /// </summary>
        public static void Save(IWaveProvider source, string path)
        {
            WaveFileWriter.CreateWaveFile(path, source);
        }
    }
}
