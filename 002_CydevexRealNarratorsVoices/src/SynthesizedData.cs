/*
 * Synthesized audio: raw PCM in memory in the given format, with the text it reads.
 */
using System.IO;
using NAudio.Wave;

namespace Cydevex.RealNarrators.Voices
{
    public class SynthesizedData
    {
        public SynthesizedData(MemoryStream ms, WaveFormat waveFormat, string text)
        {
            ms.Seek(0, SeekOrigin.Begin);
            WaveStream = new RawSourceWaveStream(ms, waveFormat);
            Text = text;
        }

        public WaveStream WaveStream { get; }

        public string Text { get; }
    }
}
