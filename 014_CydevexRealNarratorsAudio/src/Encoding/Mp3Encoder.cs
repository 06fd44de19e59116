/*
 * Wraps Media Foundation's MP3 encoder. The static constructor runs once and probes which bit
 * rates Media Foundation offers for a fixed input format. It keeps both the raw list and the
 * subset that matches BitRate values. Save picks the raw rate nearest the requested one, starts
 * Media Foundation, encodes the whole provider into the file and shuts Media Foundation down.
 */
using System;
using System.Linq;
using NAudio.MediaFoundation;
using NAudio.Wave;
using NLog;

namespace Cydevex.RealNarrators.Audio.Encoding
{
    public static class Mp3Encoder
    {
        private static readonly ILogger _logger;
        /// <summary>
        /// Raw rates as reported by Media Foundation; GetRealEncoder chooses from these, not from
        /// SupportedBitRates.
        /// </summary>
        private static readonly int[] _supportedBitRates;
        private static readonly Guid _mp3;

        static Mp3Encoder()
        {
            _logger = LogManager.GetCurrentClassLogger();
            _mp3 = AudioSubtypes.MFAudioFormat_MP3;

            Extension = ".mp3";
            try
            {
                // NAudio's default format, 44100 Hz 16-bit stereo, is the input format for every
                // MP3 encode.
                WaveFormat = new WaveFormat();
                var bitrates = BitRates.GetBitRateValues();
                _supportedBitRates = MediaFoundationEncoder.GetEncodeBitrates(_mp3,
                    WaveFormat.SampleRate,
                    WaveFormat.Channels);
                // Keeps only rates that exactly equal a BitRate value, so the cast to the enum
                // gives named members.
                SupportedBitRates = _supportedBitRates.Where(b => bitrates.Contains(b)).Cast<BitRate>().ToArray();
                // An empty list, where Media Foundation has no encoder for the format, leaves it
                // unsupported too.
                Supported = _supportedBitRates.Length > 0;
            }
            catch (Exception e)
            {
                // On any probe failure the encoder is marked unsupported with no rates, which
                // keeps Encoders.Initialize from registering it.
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
            // Startup comes before Encode and Shutdown after it; the using block then disposes the
            // encoder.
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
            // Ties go to the entry listed first. With 96000, 128000 and 160000 available, a
            // request for 144000 is 16000 away from both neighbours, and First returns 128000.
            bps = _supportedBitRates.First(c => Math.Abs(c - bps) == fitValue);
            return new MediaFoundationEncoder(MediaFoundationEncoder.SelectMediaType(_mp3, WaveFormat, bps));
        }
    }
}
