/*
 * Converts a source to a target format for AAC output, using one of two resampling paths. When the
 * target is 16-bit PCM, the source is first converted to the target sample rate at 16 bits with
 * its own channel count. It then passes through a 16-bit mono/stereo converter when the channel
 * counts differ. Any other target goes straight to WdlResamplingWaveProvider. Read and WaveFormat
 * forward to the last stage, and Dispose releases both the last stage and the intermediate
 * converter.
 */
using System;

using NAudio.Wave;

namespace Cydevex.RealNarrators.Audio.Wave
{

    /// <summary>
    /// AAC イメージファイルとの相互運用性を高めるリサンプリングです。
    ///
    /// NAudioのWdlResamplingWaveProvider の変わりにこのクラスを使う必要があります。
    ///
    /// NAudioは ビット深度 8 or 16 のみとのことです。
    /// https://github.com/naudio/NAudio/blob/master/NAudio/Wave/WaveStreams/WdlResamplingSampleProvider.cs#L23
    ///
    /// https://github.com/naudio/NAudio/releases/tag/v1.8.5
    /// </summary>
    internal class AacInterOperabilityResamplingWaveProvider : IWaveProvider, IDisposable
    {
        /// <summary>
        /// The last stage of the chain; every read and the reported format come from here.
        /// </summary>
        private readonly IWaveProvider waveProvider;

        /// <summary>
        /// The intermediate format converter, kept so it can be disposed even when a channel
        /// converter wraps it; it is null on the Wdl path.
        /// </summary>
        private readonly IDisposable conversionProvider;

        public AacInterOperabilityResamplingWaveProvider(IWaveProvider source, WaveFormat waveFormat)
        {
            // Only 16-bit PCM targets take this two-step path, and the channel step runs on data
            // that is already 16-bit, which the 16-bit stereo/mono converters need.
            if (waveFormat.Encoding == WaveFormatEncoding.Pcm && waveFormat.BitsPerSample == 16)
            {
                // NAudio では 32bit は対応してませんので、１段階の変換が必要です。
                var formatChanged = new WaveFormatConversionProvider(new WaveFormat(waveFormat.SampleRate, 16, source.WaveFormat.Channels), source);
                this.conversionProvider = formatChanged;
                var p = GetChannelWaveProvider(source.WaveFormat, waveFormat, formatChanged);
                this.waveProvider = p;
            }
            else
            {
                this.waveProvider = new WdlResamplingWaveProvider(source, waveFormat);
            }
        }

        public void Dispose()
        {
            if (waveProvider is IDisposable d)
            {
                d.Dispose();
            }

            // When the channel counts match, GetChannelWaveProvider returns the converter itself,
            // so both fields hold one object and this reference check stops it being disposed
            // twice.
            if (conversionProvider != null && !ReferenceEquals(conversionProvider, waveProvider))
            {
                conversionProvider.Dispose();
            }
        }

        public WaveFormat WaveFormat => waveProvider.WaveFormat;

        public int Read(byte[] buffer, int offset, int count)
        {
            return waveProvider.Read(buffer, offset, count);
        }

        private static IWaveProvider GetChannelWaveProvider(WaveFormat from, WaveFormat to, IWaveProvider source)
        {
            // Only a 1-to-2 or 2-to-1 channel change is handled; for example, a 6-channel source
            // with a stereo target reaches the throw below.
            if (from.Channels == to.Channels)
            {
                return source;
            }

            if ((from.Channels == 2 && to.Channels == 1))
            {
                return new StereoToMonoProvider16(source);
            }

            if ((from.Channels == 1 && to.Channels == 2))
            {
                return new MonoToStereoProvider16(source);
            }

            throw new ArgumentException();
        }

    }

}
