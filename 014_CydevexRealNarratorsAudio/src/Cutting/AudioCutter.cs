/*
 * Cuts a section out of an audio file and writes it as a 16-bit WAV at a changed volume.
 */
using System;
using System.Threading;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using Cydevex.RealNarrators.Audio.Wave;

namespace Cydevex.RealNarrators.Audio.Cutting
{
    public static class AudioCutter
    {
        public static string CutAudio(string file, string dest, TimeSpan offset, TimeSpan length,float volume)
        {
            using (var reader = new MediaFoundationReader(file))
            {
                // The file passes through LoopWaveProvider with no cancellation; then offset is
                // skipped, output stops after length and every sample is scaled by volume. Offset
                // 2 s and length 5 s at 44100 Hz stereo skip 176400 samples and write 441000;
                // volume 0.5 halves each sample.
                var volumeChanged = new VolumeSampleProvider(
                    new OffsetSampleProvider(new LoopWaveProvider(reader, CancellationToken.None).ToSampleProvider())
                    {
                        SkipOver = offset,
                        Take = length
                    })
                {
                    Volume = volume
                };

                WaveFileWriter.CreateWaveFile16(dest, volumeChanged);
                return dest;
            }
        }
    }
}
