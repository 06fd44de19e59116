/*
 * Silence of a given length, for pauses and for slides with no narration.
 */
using System;
using System.IO;
using NAudio.Wave;

namespace Cydevex.RealNarrators.Voices.Null
{
    public class NullVoiceSynth
    {
        public WaveFormat WaveFormat { get; } = new WaveFormat(22050, 16, 1);

        public SynthesizedData Synth(TimeSpan time)
        {
            var samples = (long)Math.Max(0, time.TotalSeconds * WaveFormat.SampleRate);
            var ms = new MemoryStream(new byte[samples * WaveFormat.BlockAlign]);
            return new SynthesizedData(ms, WaveFormat, "");
        }
    }
}
