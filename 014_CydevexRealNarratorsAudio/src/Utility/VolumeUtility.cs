/*
 * Measures the peak absolute sample of audio files decoded through Media Foundation and converts
 * decibel targets into linear gain factors. GetRelativeVolume and Normalize both get a peak from
 * ReadAmplitude, convert between peak and dB with the helpers at the end, and return the target
 * peak divided by the measured peak.
 */
using System;
using System.IO;
using System.Linq;
using NAudio.Wave;
using NLog;
using Cydevex.RealNarrators.Extensions;

namespace Cydevex.RealNarrators.Audio.Utility
{
    public static class VolumeUtility
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        ///     基準音声に対して何db下げるかを元に、ファイル相対音声に適用するボリュームを算出できる
        /// </summary>
        public static float GetRelativeVolume(string baseMedia, string relativeMedia, float volumeDiffDb)
        {
            // An empty or missing relative file gives a gain of 0. A missing base file reads as 0,
            // which is -infinity dB and so takes the -5 dB substitute. For example, a base peak of
            // 0.5 is -6.02 dB; with volumeDiffDb -10 the target is about 0.158, and a relative
            // peak of 0.4 gives a gain of about 0.395.
            if (relativeMedia.IsNullOrWhiteSpace())
            {
                return 0f;
            }

            if (!File.Exists(relativeMedia))
            {
                return 0f;
            }

            var baseMax = ReadAmplitude(baseMedia);
            var baseMaxDb = AmplitudeToDb(baseMax);
            Logger.Trace($"基準音声最大サンプル: {baseMax}, 基準音声最大音量: {baseMaxDb}dB");
            if (baseMaxDb < -60.0f)
            {
                Logger.Info("基準音声が無音(< -60dB)と思われるため、-5dBと仮定して処理を続行します。");
                baseMaxDb = -5.0f;
            }

            var relativeMax = ReadAmplitude(relativeMedia);
            var relativeMaxDb = AmplitudeToDb(relativeMax);

            Logger.Trace($"相対音声最大サンプル: {relativeMax}, 相対音声最大音量: {relativeMaxDb}dB");
            if (relativeMax <= 0f)
            {
                return 1.0f;
            }

            var targetDb = baseMaxDb + volumeDiffDb;
            var targetMax = DbToAmplitude(targetDb);
            Logger.Trace($"目標最大サンプル: {targetMax}, 目標最大音量: {targetDb}dB");

            var change = targetMax / relativeMax;
            Logger.Trace($"設定音量: {change} = 目標最大サンプル: {targetMax} / 相対音声最大サンプル: {relativeMax}");
            return change;
        }

        /// <summary>
        ///     オーディオファイルを読み、その最大振幅を算出します。
        /// </summary>
        public static float ReadAmplitude(string file)
        {
            if (file.IsNullOrWhiteSpace())
            {
                return 0f;
            }

            if (!File.Exists(file))
            {
                return 0f;
            }

            var result = 0f;
            using (var stream = new MediaFoundationReader(file))
            {
                var sampleStream = stream.ToSampleProvider();

                // The buffer holds SampleRate floats; channels are interleaved, so for a stereo
                // source this is half a second of audio.
                var buf = new float[stream.WaveFormat.SampleRate];

                while (true)
                {
                    var read = sampleStream.Read(buf, 0, buf.Length);
                    if (read == 0)
                    {
                        break;
                    }

                    // Only the first read values count, because the rest of the buffer may still
                    // hold data from the previous pass.
                    result = Math.Max(result, buf.Take(read).Select(x => Math.Abs(x)).Max());
                }
            }

            return result;
        }

        /// <summary>
        ///     オーディオファイルを読み、指定した音量(dB)になるようサンプル値を調整できる係数を取得します。
        /// </summary>
        public static float Normalize(string file, float targetDb)
        {
            var result = ReadAmplitude(file);
            var resultDb = AmplitudeToDb(result);

            Logger.Trace($"最大サンプル: {result}, 最大音量: {resultDb}dB");

            // Quiet files keep a gain of 1, as do missing ones, whose peak of 0 is -infinity dB.
            // For example, a peak of 0.8 is about -1.94 dB, and a target of -3 dB (0.708) gives
            // 0.885.
            if (resultDb < -10.0f)
            {
                Logger.Info("最大音量が十分小さい(< -10dB)と思われるため、処理を行いません。");
                return 1.0f;
            }

            var targetValue = DbToAmplitude(targetDb);
            Logger.Trace($"目標最大サンプル: {targetValue}, 目標最大音量: {targetDb}dB");

            var change = targetValue / result;
            Logger.Trace($"設定音量: {change} = 目標最大サンプル: {targetValue} / 最大サンプル: {result}");

            return change;
        }

        /// <summary>
        /// An amplitude of zero gives negative infinity.
        /// </summary>
        public static double AmplitudeToDb(double amplitude) => 20 * Math.Log10(amplitude);
        /// <summary>
        /// The value passes through float, so the double overload has only single precision.
        /// </summary>
        public static double DbToAmplitude(double db) => Convert.ToSingle(Math.Pow(10, db / 20));

        public static float AmplitudeToDb(float amplitude) => Convert.ToSingle(20 * Math.Log10(amplitude));
        public static float DbToAmplitude(float db) => Convert.ToSingle(Math.Pow(10, db / 20));
    }
}
