/*
 * Builds a static registry of the output codecs that work on this machine and hands out one encode
 * function per codec. Initialize probes each encoder in turn, honouring the enable flags of the
 * given config or the default one, and appends a CodecStatus to a shared static list. Each
 * CodecStatus holds the codec, its bit rates and its delegate, and GetEncoder later looks codecs
 * up in that list. Each encode function joins the source files into one wave stream in the target
 * format, wraps it with a minimum byte count and writes it to dest. The FFmpeg path instead saves
 * a temporary WAV and converts that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NAudio.Wave;
using Cydevex.RealNarrators.Audio.FFmpeg;
using Cydevex.RealNarrators.Audio.Wave;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.IO;
using NLog;

namespace Cydevex.RealNarrators.Audio.Encoding
{
    /// <summary>
    /// Every registered encoder takes the source paths, the destination path and the settings, and
    /// yields the path it wrote; the in-process encoders finish writing before they return an
    /// already completed task.
    /// </summary>
    public delegate Task<string> Encoder(IList<string> source, string dest, IEncodingSetting encodingSetting);

    public static class Encoders
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        private static readonly IEncoderConfig DefaultConfig = new DefaultEncoderConfig();
        /// <summary>
        /// Shared by all callers and only ever appended to; its order is the order in which
        /// Initialize registered the codecs.
        /// </summary>
        private static readonly List<CodecStatus> InnerCodecStatuses = new List<CodecStatus>();

        public static IReadOnlyList<CodecStatus> CodecStatuses => InnerCodecStatuses;

        /// <summary>
        /// Must run before GetEncoder. Each probe sits in its own try block, so an exception in one
        /// codec is logged and the others are still tried. A second call appends every codec again,
        /// and lookups then still find the first entry.
        /// </summary>
        public static async Task Initialize(IEncoderConfig setting = null)
        {
            if (setting == null)
            {
                Logger.Debug($"setting is null.デフォルト設定を使用。{DefaultConfig}");
                setting = DefaultConfig;
            }

            try
            {
                if (setting.WaveEncodingEnabled)
                {
                    Logger.Trace("WaveEncodingEnabled");
                    InnerCodecStatuses.Add(new CodecStatus(Codec.Wav, WaveEncoder.SupportedBitRates,
                        new Encoder(WaveEncode)));
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            try
            {
                // Needs both the config flag and AacEncoder.Supported to be true.
                if (setting.AacEncodingEnabled && AacEncoder.Supported)
                {
                    Logger.Trace("AacEncoder.Supported");
                    InnerCodecStatuses.Add(new CodecStatus(Codec.Aac, AacEncoder.SupportedBitRates,
                        new Encoder(AacEncode)));
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            try
            {
                // No config flag guards this one: the FFmpeg AAC codec is registered whenever the
                // check succeeds.
                if (await FFmpegAacEncoder.IsSupported(null))
                {
                    Logger.Trace("FFmpegAacEncoder.IsSupported");
                    // Offers every BitRate except BrNone, that is 64000 through 320000 bits per
                    // second.
                    InnerCodecStatuses.Add(new CodecStatus(Codec.AacFFmpeg,
                        EnumHelper.GetValues<BitRate>().Where(x => x != BitRate.BrNone).ToArray(),
                        new Encoder(AacFFmpegEncode)));
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }


            try
            {
                if (setting.WmaEncodingEnabled && WmaEncoder.Supported)
                {
                    Logger.Trace("WmaEncoder.Supported");
                    InnerCodecStatuses.Add(new CodecStatus(Codec.Wma, WmaEncoder.SupportedBitRates,
                        new Encoder(WmaEncode)));
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }


            try
            {
                if (setting.Mp3EncodingEnabled && Mp3Encoder.Supported)
                {
                    Logger.Trace("Mp3Encoder.Supported");
                    InnerCodecStatuses.Add(new CodecStatus(Codec.Mp3, Mp3Encoder.SupportedBitRates,
                        new Encoder(Mp3Encode)));
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for any codec Initialize did not register, which
        /// includes every codec before Initialize has run.
        /// </summary>
        public static Encoder GetEncoder(Codec codec)
        {
            Logger.Trace("Get Encoder for {0}", codec);
            var encoder = InnerCodecStatuses.FirstOrDefault(x => x.Codec == codec)?.Encoder;
            if (encoder == null) throw new ArgumentOutOfRangeException(nameof(codec), codec, null);
            return encoder;
        }


        private static Task<string> WaveEncode(IList<string> sources, string dest, IEncodingSetting setting)
        {
            // Sets the minimum at a tenth of a second of output. For example, 48000 Hz, 16 bits
            // and stereo give 192000 bytes per second and a minimum of 19200 bytes.
            var minimumByteCount = new WaveFormat(setting.WaveSamplingRate.GetValue(), setting.WaveBitDepth.GetValue(),
                setting.WaveChannelCount.GetValue()).AverageBytesPerSecond / 10;

            // The joined stream is already built in the chosen rate, depth and channel count, so
            // the plain Save overload writes it without resampling.
            using var concat = new ConcatFileWaveProvider(sources, setting.WaveSamplingRate, setting.WaveBitDepth,
                    setting.WaveChannelCount);
            var wave = new MinimumCountWaveProvider(concat, minimumByteCount);

            WaveEncoder.Save(wave, dest);
            return Task.FromResult(dest);
        }

        private static Task<string> AacEncode(IList<string> sources, string dest, IEncodingSetting setting)
        {
            var minimumByteCount = AacEncoder.WaveFormat.AverageBytesPerSecond / 10;

            using var concat = new ConcatFileWaveProvider(sources, AacEncoder.WaveFormat);
            var wave = new MinimumCountWaveProvider(concat, minimumByteCount);

            AacEncoder.Save(wave, dest, setting.AacBitRate);
            return Task.FromResult(dest);
        }

        private static Task<string> AacFFmpegEncode(IList<string> sources, string dest, IEncodingSetting setting)
        {
            var minimumByteCount = AacEncoder.WaveFormat.AverageBytesPerSecond / 10;

            using var concat = new ConcatFileWaveProvider(sources, AacEncoder.WaveFormat);
            var wave = new MinimumCountWaveProvider(concat, minimumByteCount);
            // The intermediate WAV goes to an ffmpeg subfolder of the temp directory and is named
            // after dest's base name; a dest of song.m4a gives ffmpeg/song.wav.
            var waveTemp = System.IO.Path.Combine(DirectoryService.TempDirectory.CreateSubdirectory("ffmpeg").FullName,
                    $"{System.IO.Path.GetFileNameWithoutExtension(dest)}.wav").AsFileInfo()
                .EnsureNotExists();
            WaveEncoder.Save(wave, waveTemp.FullName);

            // The returned task is FFmpegAacEncoder's own. The AacBitRate setting is shared with
            // the in-process AAC path and is passed here as an int.
            return FFmpegAacEncoder.EncodeAac(waveTemp.FullName, dest, setting.AacBitRate.GetValue(), null);
        }

        private static Task<string> Mp3Encode(IList<string> sources, string dest, IEncodingSetting setting)
        {
            // Mp3Encoder.WaveFormat is NAudio's default of 44100 Hz, 16-bit stereo, so this
            // minimum is 176400 / 10 = 17640 bytes.
            var minimumByteCount = Mp3Encoder.WaveFormat.AverageBytesPerSecond / 10;

            using var concat = new ConcatFileWaveProvider(sources, Mp3Encoder.WaveFormat);
            var wave = new MinimumCountWaveProvider(concat, minimumByteCount);

            Mp3Encoder.Save(wave, dest, setting.Mp3BitRate);
            return Task.FromResult(dest);
        }

        private static Task<string> WmaEncode(IList<string> sources, string dest, IEncodingSetting setting)
        {
            var minimumByteCount = WmaEncoder.WaveFormat.AverageBytesPerSecond / 10;

            using var concat = new ConcatFileWaveProvider(sources, WmaEncoder.WaveFormat);
            var wave = new MinimumCountWaveProvider(concat, minimumByteCount);

            WmaEncoder.Save(wave, dest, setting.WmaBitRate);
            return Task.FromResult(dest);
        }
    }
}
