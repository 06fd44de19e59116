/*
 * The Microsoft engines that are not installed: no voices, and silence if asked to speak.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using NAudio.Wave;

namespace Cydevex.RealNarrators.Voices.Ms.Empty
{
    public class EmptyMsspVoices : IMsspVoices
    {
        public IReadOnlyCollection<IVoice> Voices { get; } = Array.Empty<IVoice>();
    }

    public class EmptyMsspVoiceSynth : EmptyMsVoiceSynth, IMsspVoiceSynth
    {
    }

    public class EmptyWrtVoices : IWrtVoices
    {
        public IReadOnlyCollection<IVoice> Voices { get; } = Array.Empty<IVoice>();
    }

    public class EmptyWrtVoiceSynth : EmptyMsVoiceSynth, IWrtVoiceSynth
    {
    }

    /// <summary>
    /// Shared base of the two empty synthesisers. Setting updates are ignored and Dispose has
    /// nothing to release.
    /// </summary>
    public abstract class EmptyMsVoiceSynth : IMsVoiceSynth
    {
        public IReadOnlyCollection<IVoice> Voices { get; } = Array.Empty<IVoice>();

        public Task<SynthesizedData> Synthesize(string text, IMsVoiceSettings voiceSettings)
        {
            // Returns a new, empty stream (zero bytes of audio) in the 22050 Hz 16-bit mono format
            // that SAPI and NullVoiceSynth also use, and keeps the text. A caller that appends the
            // audio therefore adds nothing.
            return Task.FromResult(new SynthesizedData(new MemoryStream(), new WaveFormat(22050, 16, 1), text));
        }

        public void UpdateSetting(IMsVoiceSettings voiceSettings)
        {
        }

        public void Dispose()
        {
        }
    }
}
