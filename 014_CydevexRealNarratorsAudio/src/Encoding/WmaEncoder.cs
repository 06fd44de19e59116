/*
 * Wraps Media Foundation's WMA version 8 encoder in the same way as the MP3 wrapper. It probes
 * once which rates are offered for NAudio's default 44100 Hz 16-bit stereo input and lists a
 * subset of them for callers. Save picks the nearest raw rate and encodes between a Media
 * Foundation startup and shutdown.
 */
using System;
using System.Linq;
using NAudio.MediaFoundation;
using NAudio.Wave;
using NLog;

namespace Cydevex.RealNarrators.Audio.Encoding
{
    public static class WmaEncoder
    {
        private static readonly ILogger _logger;
        /// <summary>
        /// Keeps the unrounded rates, so a listed 128000 is encoded with whichever raw rate lies
        /// nearest, such as 128016.
        /// </summary>
        private static readonly int[] _supportedBitRates;
        private static readonly Guid _wma;

        static WmaEncoder()
        {
            _logger = LogManager.GetCurrentClassLogger();
            _wma = AudioSubtypes.MFAudioFormat_WMAudioV8;

            Extension = ".wma";
            try
            {
                WaveFormat = new WaveFormat();
                var bitrates = BitRates.GetBitRateValues();
                _supportedBitRates = MediaFoundationEncoder.GetEncodeBitrates(_wma,
                    WaveFormat.SampleRate,
                    WaveFormat.Channels);
                // Integer division rounds each reported rate down to a multiple of 100, so 128016
                // becomes 128000. Distinct drops rates that end up equal, and only values matching
                // a BitRate member remain.
                SupportedBitRates = _supportedBitRates.Select(i => i / 100 * 100).Distinct().ToArray()
                    .Where(b => bitrates.Contains(b)).Cast<BitRate>().ToArray();
                // An empty list, where Media Foundation has no encoder for the format, leaves it
                // unsupported too.
                Supported = _supportedBitRates.Length > 0;
            }
            catch (Exception e)
            {
                // Any probe failure leaves the encoder unsupported with an empty list.
                _logger.Error(e);
                Supported = false;
                SupportedBitRates = new BitRate[0];
            }
        }


        public static WaveFormat WaveFormat { get; }

        public static bool Supported { get; }
        public static string Extension { get; }
        public static BitRate[] SupportedBitRates { get; }

        public static void Save(IWaveProvider source, string path, BitRate bitRate)
        {
            using (var enc = GetRealEncoder(bitRate.GetValue()))
            {
                MediaFoundationApi.Startup();
                try
                {
                    enc.Encode(path, source);
                }
                finally
                {
                    MediaFoundationApi.Shutdown();
                }
            }
        }

        private static MediaFoundationEncoder GetRealEncoder(int bps)
        {
            //近い値のビットレート
            var fitValue = _supportedBitRates.Min(c => Math.Abs(c - bps));
            // When two raw rates are equally near, the one listed first is used.
            bps = _supportedBitRates.First(c => Math.Abs(c - bps) == fitValue);
            return new MediaFoundationEncoder(MediaFoundationEncoder.SelectMediaType(_wma, WaveFormat, bps));
        }
    }
}
