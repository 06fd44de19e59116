/*
 * Turns one reading of a split note into wave data. Pauses become silence of their length;
 * readings with nothing to read (markers, caption modes) give empty data. Otherwise the voice the
 * reading names (a <VK> voice, an <SVChange> voice, the voice of a <Translate> tag) replaces the
 * one in the settings, and the engine of the settings reads the text: the Hitachi synthesiser,
 * the Microsoft voices, or none (empty data).
 */
using System;
using System.Threading.Tasks;
using NAudio.Wave;
using NLog;
using Cydevex.RealNarrators.TextProcessing;
using Cydevex.RealNarrators.Voices.Hitachi;
using Cydevex.RealNarrators.Voices.Null;

namespace Cydevex.RealNarrators.Voices
{
    public interface IVoiceService
    {
        Task<SynthesizedData> Synth(IReadingInfo info, IVoiceSettings settings);
    }

    public class VoiceService : IVoiceService
    {
        private readonly IHitVoiceSynth _hitVoiceSynth;
        private readonly MsVoiceSynthes _msVoiceSynthes;
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public VoiceService(IHitVoiceSynth hitVoiceSynth, MsVoiceSynthes msVoiceSynthes, NullVoiceSynth nullVoiceSynth)
        {
            _hitVoiceSynth = hitVoiceSynth;
            _msVoiceSynthes = msVoiceSynthes;
            NullVoiceSynth = nullVoiceSynth;
        }

        public NullVoiceSynth NullVoiceSynth { get; }

        public Task<SynthesizedData> Synth(IReadingInfo info, IVoiceSettings settings)
        {
            switch (info)
            {
                case SPauseReadingInfo p:
                    return Task.FromResult(NullVoiceSynth.Synth(p.SPauseValue));
                case VaReadingInfo v:
                    return Task.FromResult(NullVoiceSynth.Synth(v.VaValue));
                case HitachiReadingInfo h:
                    settings = settings.OverrideHitachiSetting(h.EngineType, h.VkValue);
                    break;
                case SapiReadingInfo s:
                    settings = settings.OverrideMsSetting(s.EngineType, s.SvChangeValue);
                    break;
                case TranslatedReadingInfo t when t.Voice != null:
                    settings = IsHitachi(t.Voice.EngineType)
                        ? settings.OverrideHitachiSetting(t.Voice.EngineType, t.Voice.GetNumber())
                        : settings.OverrideMsSetting(t.Voice.EngineType, t.Voice.IdName);
                    break;
            }

            if (string.IsNullOrWhiteSpace(info.Read))
            {
                return Task.FromResult(NullVoiceSynth.Synth(TimeSpan.Zero));
            }

            _logger.Trace($"Synth {settings.EngineType}: {info.Read}");
            if (IsHitachi(settings.EngineType))
            {
                return _hitVoiceSynth.SynthesizeText(info.Read, settings);
            }
            switch (settings.EngineType)
            {
                case EngineType.Sapi:
                case EngineType.Mssp:
                case EngineType.Wrt:
                    return _msVoiceSynthes.Synthesize(info.Read, settings);
                default:
                    return Task.FromResult(NullVoiceSynth.Synth(TimeSpan.Zero));
            }
        }

        public Task<SynthesizedData> SynthSym(string sym, IVoiceSettings settings)
        {
            return _hitVoiceSynth.SynthesizeSymbol(sym, settings);
        }

        /// <summary>
        /// Writes the data to a wave file and rewinds it.
        /// </summary>
        public static void Dump(SynthesizedData data, string wavPath)
        {
            WaveFileWriter.CreateWaveFile(wavPath, data.WaveStream);
            data.WaveStream.Position = 0;
        }

        private static bool IsHitachi(EngineType engineType)
        {
            return engineType == EngineType.Hitachi || engineType == EngineType.HitachiV3 || engineType == EngineType.HitachiV4;
        }
    }
}
