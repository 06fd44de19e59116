/*
 * Probes Media Foundation once, when the class is first used, for the AAC bit rates it can encode
 * at NAudio's default WaveFormat (44.1 kHz, 16-bit, stereo). It keeps both the raw rates and those
 * matching a BitRate value. Save starts Media Foundation, encodes the source into an AAC file at
 * the probed rate nearest the requested one, and shuts Media Foundation down again. A probe that
 * throws is logged and leaves the encoder unsupported with no bit rates.
 */
using System;
using System.Linq;
using NAudio.MediaFoundation;
using NAudio.Wave;
using NLog;

namespace Cydevex.RealNarrators.Audio.Encoding
{
    public static class AacEncoder
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private static readonly Guid _aac = AudioSubtypes.MFAudioFormat_AAC;
        private static readonly int[] _supportedBitRates;

        static AacEncoder()
        {
            try
            {
                WaveFormat = new WaveFormat();
                var bitrates = BitRates.GetBitRateValues();
                _supportedBitRates = MediaFoundationEncoder.GetEncodeBitrates(_aac, 
                    WaveFormat.SampleRate,
                    WaveFormat.Channels);
                // Only rates that some BitRate member maps to survive. Each int is cast straight
                // to the enum, so the enum value's number is the bits per second itself.
                SupportedBitRates = _supportedBitRates
                    .Where(b => bitrates.Contains(b))
                    .Cast<BitRate>()
                    .ToArray();
                // An empty list, where Media Foundation has no encoder for the format, leaves it
                // unsupported too.
                Supported = _supportedBitRates.Length > 0;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                Supported = false;
                SupportedBitRates = Array.Empty<BitRate>();
            }
        }

        public static bool Supported { get; }
        public static string Extension { get; } = ".m4a";
        public static WaveFormat WaveFormat { get; }
        public static BitRate[] SupportedBitRates { get; }

        public static void Save(IWaveProvider source, string path, BitRate bitRate)
        {
            using var mediaFoundationEncoder = GetRealEncoder(bitRate.GetValue());
            NAudio.MediaFoundation.MediaFoundationApi.Startup();
            try
            {
                mediaFoundationEncoder.Encode(path, source);
            }
            finally
            {
                NAudio.MediaFoundation.MediaFoundationApi.Shutdown();
            }
        }

        private static MediaFoundationEncoder GetRealEncoder(int bps)
        {
            // 範囲内へ
            var min = _supportedBitRates.Min(c => Math.Abs(c - bps));
            // Picks the probed rate nearest the request, taking the earliest one on a tie. With
            // rates 96000, 128000 and 160000, a request of 120000 gives distances 24000, 8000 and
            // 40000, so 128000 is used.
            bps = _supportedBitRates.First(c => Math.Abs(c - bps) == min);
            return new MediaFoundationEncoder(MediaFoundationEncoder.SelectMediaType(_aac, WaveFormat, bps));
        }
    }
}
