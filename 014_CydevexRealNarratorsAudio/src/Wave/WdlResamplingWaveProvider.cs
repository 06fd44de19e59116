/*
 * Converts an NAudio wave provider to a requested format by chaining sample providers. The source
 * is read as floats, resampled with the WDL resampler when the rates differ, converted between
 * mono and stereo when the channel counts differ, and finally turned back into 8, 16 or 24-bit PCM
 * or IEEE float. Read pulls data through this chain, and the constructor throws ArgumentException
 * for unsupported targets.
 */
using System;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;

namespace Cydevex.RealNarrators.Audio.Wave
{
    internal class WdlResamplingWaveProvider : IWaveProvider
    {
        private readonly IWaveProvider _final;

        /// <summary>
        ///     Creates a new WDL resampling wave provider
        /// </summary>
        public WdlResamplingWaveProvider(IWaveProvider source, WaveFormat waveFormat)
        {
            // WaveFormat reports the requested format exactly as passed in.
            WaveFormat = waveFormat;
            var from = source.WaveFormat;
            var to = waveFormat;
            var toSampleProvider = source.ToSampleProvider();

            // Resampling runs at the source channel count, before channel conversion, and bit
            // depth is applied last because the earlier stages all work on float samples.
            var sampleRateConversion = GetSampleRateConversion(from, to, toSampleProvider);
            var channelConversion = GetChannelConversion(from, to, sampleRateConversion);
            _final = GetBitDepthConversion(to, channelConversion);
        }

        public WaveFormat WaveFormat { get; }

        public int Read(byte[] buffer, int offset, int count)
            => _final.Read(buffer, offset, count);

        private static ISampleProvider GetSampleRateConversion(WaveFormat from, WaveFormat to,
            ISampleProvider toSampleProvider)
            => from.SampleRate == to.SampleRate
                ? toSampleProvider
                : new WdlResamplingSampleProvider(toSampleProvider, to.SampleRate);

        private static ISampleProvider GetChannelConversion(WaveFormat from, WaveFormat to,
            ISampleProvider sampleRateConversion)
        {
            if (from.Channels == to.Channels)
            {
                return sampleRateConversion;
            }

            if (from.Channels == 2 && to.Channels == 1)
            {
                return new StereoToMonoSampleProvider(sampleRateConversion);
            }

            if (from.Channels == 1 && to.Channels == 2)
            {
                return new MonoToStereoSampleProvider(sampleRateConversion);
            }

            // Channel changes are supported only from 2 to 1 and from 1 to 2.
            throw new ArgumentException();
        }

        private static IWaveProvider GetBitDepthConversion(WaveFormat to, ISampleProvider channelConversion)
        {
            if (to.Encoding == WaveFormatEncoding.Pcm)
            {
                if (to.BitsPerSample == 8)
                {
                    return new SampleToWaveProvider8(channelConversion);
                }

                if (to.BitsPerSample == 16)
                {
                    return new SampleToWaveProvider16(channelConversion);
                }

                if (to.BitsPerSample == 24)
                {
                    return new SampleToWaveProvider24(channelConversion);
                }

                throw new ArgumentException();
            }

            // Float output exposes the float sample stream as bytes with no further conversion.
            if (to.Encoding == WaveFormatEncoding.IeeeFloat)
            {
                return channelConversion.ToWaveProvider();
            }

            throw new ArgumentException();
        }
    }
}
