/*
 * The SAPI voices installed in Windows (System.Speech) and their synthesiser, which renders text to
 * 16-bit mono PCM in memory. Where System.Speech cannot run (not Windows) the list is empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Speech.AudioFormat;
using System.Speech.Synthesis;
using System.Threading.Tasks;
using NAudio.Wave;
using NLog;
using Cydevex.RealNarrators.Voices.Ms;

namespace Cydevex.RealNarrators.Voices.SAPI
{
    public interface ISapiVoices : IMsVoices
    {
    }

    public interface ISapiVoiceSynth : IMsVoiceSynth
    {
    }

    public class SapiVoices : ISapiVoices
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Lists only enabled voices and maps each voice's culture to a KnownLanguage. Any
        /// exception from the query is logged and leaves an empty list, so the constructor does not
        /// pass the failure on.
        /// </summary>
        public SapiVoices()
        {
            try
            {
                // This synthesizer is used only to list the voices and is disposed right after.
                using (var synth = new SpeechSynthesizer())
                {
                    Voices = synth.GetInstalledVoices()
                        .Where(x => x.Enabled)
                        .Select(x => (IVoice)new MsVoice(EngineType.Sapi, x.VoiceInfo.Name,
                            KnownLanguage.CreateLanguage(x.VoiceInfo.Culture)))
                        .ToList()
                        .AsReadOnly();
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
                Voices = Array.Empty<IVoice>();
            }
        }

        public IReadOnlyCollection<IVoice> Voices { get; }
    }

    public class SapiVoiceSynth : ISapiVoiceSynth
    {
        /// <summary>
        /// Matches the SpeechAudioFormatInfo given to the synthesizer below, so the format declared
        /// in SynthesizedData agrees with the bytes written.
        /// </summary>
        private static readonly WaveFormat WaveFormat = new WaveFormat(22050, 16, 1);

        /// <summary>
        /// Fallback set by UpdateSetting, used only when Synthesize is given null settings.
        /// </summary>
        private IMsVoiceSettings _settings;

        public SapiVoiceSynth(ISapiVoices voices)
        {
            Voices = voices.Voices;
        }

        public IReadOnlyCollection<IVoice> Voices { get; }

        public Task<SynthesizedData> Synthesize(string text, IMsVoiceSettings voiceSettings)
        {
            // Speak blocks, so it runs on the thread pool. A new SpeechSynthesizer is made for
            // each call, so calls do not share voice, rate or volume.
            return Task.Run(() =>
            {
                var settings = voiceSettings ?? _settings;
                var ms = new MemoryStream();
                using (var synth = new SpeechSynthesizer())
                {
                    if (settings != null)
                    {
                        // An empty name keeps the default voice. SelectVoice throws for a name
                        // that is not installed, which faults the returned task. Rate accepts
                        // -10..10 and Volume 0..100.
                        if (!string.IsNullOrEmpty(settings.MsName)) synth.SelectVoice(settings.MsName);
                        synth.Rate = settings.MsSpeed;
                        synth.Volume = settings.MsVolume;
                    }

                    synth.SetOutputToAudioStream(ms, new SpeechAudioFormatInfo(WaveFormat.SampleRate,
                        AudioBitsPerSample.Sixteen, AudioChannel.Mono));
                    synth.Speak(text);
                    // Releases the output stream before the synthesizer is disposed.
                    synth.SetOutputToNull();
                }

                // SetOutputToAudioStream writes raw PCM with no WAV header, so the format travels
                // separately in SynthesizedData.
                return new SynthesizedData(ms, WaveFormat, text);
            });
        }

        public void UpdateSetting(IMsVoiceSettings voiceSettings)
        {
            _settings = voiceSettings;
        }

        public void Dispose()
        {
        }
    }
}
