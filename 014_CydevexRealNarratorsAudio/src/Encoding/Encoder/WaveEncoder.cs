/*
 * Writes audio files as uncompressed WAV. It reads any source Media Foundation can open and
 * resamples it before writing. SaveCdFormat always writes 44.1 kHz, 16-bit stereo. The
 * settings-based Save takes the sampling rate, bit depth and channel count from the settings.
 */
using NAudio.MediaFoundation;
using NAudio.Wave;

namespace Cydevex.RealNarrators.Audio.Encoding.Encoder
{
    public class WaveEncoder : IEncoder
    {
        public static void SaveCdFormat(string source, string dest)
        {
            var wf = new WaveFormat();
            using (var reader = new MediaFoundationReader(source))
            using (var resample = new MediaFoundationResampler(reader, wf) { ResamplerQuality = 60 })
                WaveFileWriter.CreateWaveFile(dest, resample);
        }

        public string Extension { get; } = ".wav";

        public WaveEncoder(WaveFormat waveFormat)
        {
            // WAV has no bitrate, so the list holds one entry, the default BitRate value.
            SupportedBitRates = new BitRate[1];
        }

        public void Save(string source, string path, SamplingRate samplingRate, BitDepth bitDepth, ChannelCount channelCount)
        {
            // A 32-bit depth gives IEEE float samples. Any other depth, such as 24, gives integer
            // PCM at that depth.
            var wf = bitDepth.GetValue() == 32
                ? WaveFormat.CreateIeeeFloatWaveFormat(samplingRate.GetValue(), channelCount.GetValue())
                : new WaveFormat(samplingRate.GetValue(), bitDepth.GetValue(), channelCount.GetValue());
            using (var reader = new MediaFoundationReader(source))
            using (var resample = new MediaFoundationResampler(reader, wf) { ResamplerQuality = 60 })
                WaveFileWriter.CreateWaveFile(path, resample);
        }

        public BitRate[] SupportedBitRates { get; }

        public void Save(string source, string path, IEncodingSetting setting)
            => Save(source, path, setting.WaveSamplingRate, setting.WaveBitDepth, setting.WaveChannelCount);
    }
}
