/*
 * Builds the playback chain for a voice stream. Samples become float, are cut off when the token
 * is cancelled, are resampled to 44.1 kHz, are converted to 16-bit, and are finally wrapped in
 * LatencyFixWaveProvider with the given latency.
 */
using System.Threading;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using Cydevex.RealNarrators.Audio.Wave;

namespace Cydevex.RealNarrators.Audio.Player
{
    public static class WavePlayerSource
    {
        public static IWaveProvider VoicePlayerSource(WaveStream stream, int latency, CancellationToken token)
        {
            return stream
                    .Pipe(x => new SampleChannel(x))
                    .Pipe(x => new CancelableSampleProvider(x, token))
                    .Pipe(x => new WdlResamplingSampleProvider(x, 44100))
                    .Pipe(x => new LatencyFixWaveProvider(x.ToWaveProvider16(),
                        latency));
        }
    }
}
