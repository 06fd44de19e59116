/*
 * Mixes several tracks into one 16-bit WAV file. Each WaveMixSource is a list of files played back
 * to back, starting after its offset. A MixingSampleProvider sums all tracks at NAudio's default
 * format. Every file-concatenating provider is added to a CompositeDisposable, which is disposed
 * when Merge returns, after the file is written.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Audio.Wave;

namespace Cydevex.RealNarrators.Audio.Merging
{
    public class WaveMixSource
    {
        public WaveMixSource(IList<string> wave, System.TimeSpan offset)
        {
            Wave = wave;
            Offset = offset;
        }

        public IList<string> Wave { get; }
        public System.TimeSpan Offset { get; }
    }

    public static class WaveSequenceMixer
    {
        public static string Merge(IEnumerable<WaveMixSource> source, string dest,
            CancellationToken token)
        {
            using var cd = new CompositeDisposable();

            var wf = new WaveFormat();
            // With the default 44.1 kHz 16-bit stereo format, the threshold is 176400 bytes per
            // second / 100 = 1764.
            var mixer =
                new MinimumCountSampleProvider(new MixingSampleProvider(source.Select(x => Selector(x, wf, cd))),
                    wf.AverageBytesPerSecond / 100)
                    ; //0.01秒以下になった場合は終了する

            // Converts the float mix to 16-bit PCM and keeps reading until the mixer reports no
            // more data.
            WaveFileWriter.CreateWaveFile16(dest, mixer);
            return dest;
        }

        private static ISampleProvider Selector(WaveMixSource x, WaveFormat wf, CompositeDisposable cd)
        {
            return new DelayWaveProvider(new ConcatFileWaveProvider(x.Wave, wf).AddTo(cd), x.Offset).ToSampleProvider();
        }
    }
}
