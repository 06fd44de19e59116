/*
 * All Microsoft voices (SAPI, Speech Platform, Windows Runtime) behind one front: the voice list,
 * voice lookup by name or language, and synthesis. A text is cut into sources (<SVS n> speed and
 * <SVV n> volume changes, text with the simple dictionary applied), and each text source is spoken
 * by the engine of the chosen voice with the speed and volume in force at that point.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using NAudio.Wave;
using Cydevex.RealNarrators.Voices.Ms;
using Cydevex.RealNarrators.Voices.SAPI;

namespace Cydevex.RealNarrators.Voices
{
    public class MsVoiceSynthes
    {
        private readonly ISapiVoiceSynth _sapi;
        private readonly IMsspVoiceSynth _mssp;
        private readonly IWrtVoiceSynth _wrt;
        private readonly IMsSourceGenerator _sourceGenerator;

        public MsVoiceSynthes(ISapiVoiceSynth sapi, IMsspVoiceSynth mssp, IWrtVoiceSynth wrt,
            IMsSourceGenerator sourceGenerator)
        {
            _sapi = sapi;
            _mssp = mssp;
            _wrt = wrt;
            _sourceGenerator = sourceGenerator;
            Voices = sapi.Voices.Concat(mssp.Voices).Concat(wrt.Voices).ToArray();
        }

        public IVoice[] Voices { get; }

        /// <summary>
        /// The voice of that name, else the first voice (null only when there are no voices).
        /// </summary>
        public IVoice GetVoice(string name)
        {
            return Voices.FirstOrDefault(v => v.Is(name)) ?? Voices.FirstOrDefault();
        }

        /// <summary>
        /// The first voice of that language, else the first voice (null only when there are no voices).
        /// </summary>
        public IVoice GetVoice(KnownLanguage language)
        {
            return Voices.FirstOrDefault(v => Equals(v.Language, language)) ?? Voices.FirstOrDefault();
        }

        public async Task<SynthesizedData> Synthesize(string text, IMsVoiceSettings settings)
        {
            var voice = GetVoice(settings.MsName);
            var synth = GetSynth(voice);
            var current = new Settings(settings) { MsName = voice?.IdName };
            var ms = new MemoryStream();
            WaveFormat format = null;

            foreach (var source in _sourceGenerator.GetSources(text, voice))
            {
                switch (source)
                {
                    case MsVoiceSynthSpeedSource s:
                        current = new Settings(current) { MsSpeed = s.Speed };
                        break;
                    case MsVoiceSynthVolumeSource v:
                        current = new Settings(current) { MsVolume = v.Volume };
                        break;
                    case MsVoiceSynthTextSource t:
                        var data = await synth.Synthesize(t.Text, current).ConfigureAwait(false);
                        using (data.WaveStream)
                        {
                            format = format ?? data.WaveStream.WaveFormat;
                            data.WaveStream.CopyTo(ms);
                        }
                        break;
                }
            }

            return new SynthesizedData(ms, format ?? new WaveFormat(22050, 16, 1), text);
        }

        private IMsVoiceSynth GetSynth(IVoice voice)
        {
            switch (voice?.EngineType)
            {
                case EngineType.Mssp: return _mssp;
                case EngineType.Wrt: return _wrt;
                default: return _sapi;
            }
        }

        private class Settings : IMsVoiceSettings
        {
            public Settings(IMsVoiceSettings s)
            {
                MsName = s.MsName;
                MsSpeed = s.MsSpeed;
                MsVolume = s.MsVolume;
                MsFast = s.MsFast;
                MsHighCutFilter = s.MsHighCutFilter;
            }

            public string MsName { get; set; }
            public int MsSpeed { get; set; }
            public int MsVolume { get; set; }
            public float MsFast { get; set; }
            public bool MsHighCutFilter { get; set; }
        }
    }
}
