/*
 * Turns text or phonetic-symbol strings into PCM audio held in memory. The source generator splits
 * the input into sources. For each source, the current setting is applied to the voice context,
 * the engine's audio chunks are time-stretched by the setting's HitachiFast value and appended to
 * one stream, and the rewriter then derives the setting for the next source from this source's
 * original text. The user dictionary is rebuilt from the dictionary provider whenever its update
 * handler runs.
 */
using NAudio.Wave;
using NLog;
using Cydevex.RealNarrators.Audio.Utility;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Voices.Hitachi.Wrapper.Types;
using Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V3;
using Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V4;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Reactive.Linq;

namespace Cydevex.RealNarrators.Voices.Hitachi
{
    public class HitVoiceSynth : IHitVoiceSynth, IDisposable
    {
        private readonly ILogger _logger;

        private readonly WaveFormat _waveFormat;
        private readonly HitachiVoiceInfo _voiceInfo;
        private readonly IHitachiDictionaryProvider _dictionaryProvider;
        private readonly IHitachiSourceGenerater _hitachiSourceGenerater;
        private readonly IHitachiSettingRewriter _rewriter;
        private readonly IPitchDetector16 _pitchDetector;
        private readonly ITimeStretcher16 _timeStretcher;

        private readonly HitachiVoice[] _voices;

        private readonly HitVoiceV4Context _v4Context;
        private readonly HitVoiceV3Context _v3Context;

        /// <summary>
        /// All synthesis, settings and dictionary calls go through this context; the separate V4
        /// and V3 fields are used here only to dispose them.
        /// </summary>
        private readonly IHitVoiceContext _hitVoiceContext;

        /// <summary>
        /// Creates the engine contexts of the installed generations (V4 and/or V3) and joins them
        /// in a HitVoiceSwitcher.
        /// </summary>
        public HitVoiceSynth(HitachiVoiceInfo voiceInfo, IHitachiDictionaryProvider dictionaryProvider,
            IHitachiSourceGenerater hitachiSourceGenerater, IHitachiSettingRewriter rewriter)
            : this(voiceInfo, dictionaryProvider, hitachiSourceGenerater, rewriter, null)
        {
            var config = voiceInfo.Config;
            if (voiceInfo.IsV4FileAvailable && voiceInfo.V4AvailableVoice.Any())
            {
                _v4Context = new HitVoiceV4Context(config.GetV4DllPath(), config.GetV4DataPath());
            }
            if (voiceInfo.IsV3FileAvailable && voiceInfo.V3AvailableVoice.Any())
            {
                _v3Context = new HitVoiceV3Context(config.GetV3DllPath(), config.GetV3DataPath());
            }

            if (_v4Context != null && _v3Context != null)
            {
                _hitVoiceContext = new HitVoiceSwitcher(_v4Context, _v3Context);
            }
            else if (_v4Context != null)
            {
                _hitVoiceContext = new HitVoiceSwitcher(_v4Context);
            }
            else if (_v3Context != null)
            {
                _hitVoiceContext = new HitVoiceSwitcher(_v3Context);
            }
        }

        /// <summary>
        /// Runs over the given engine context; the public constructor passes null and then sets the
        /// context it creates.
        /// </summary>
        internal HitVoiceSynth(HitachiVoiceInfo voiceInfo, IHitachiDictionaryProvider dictionaryProvider,
            IHitachiSourceGenerater hitachiSourceGenerater, IHitachiSettingRewriter rewriter, IHitVoiceContext hitVoiceContext)
        {
            _logger = LogManager.GetCurrentClassLogger();
            _voiceInfo = voiceInfo;
            _dictionaryProvider = dictionaryProvider;
            _hitachiSourceGenerater = hitachiSourceGenerater;
            _rewriter = rewriter;
            _pitchDetector = new AmdfPitchDetection();
            _timeStretcher = new PicolaTimeStretcher(_pitchDetector);
            // The engines give 16-bit mono PCM (the time stretcher works on 16-bit samples).
            _waveFormat = new WaveFormat(SampleRate, 16, 1);
            _voices = voiceInfo.V4AvailableVoice.Concat(voiceInfo.V3AvailableVoice).ToArray();
            Voices = _voices;
            _hitVoiceContext = hitVoiceContext;
            _dictionaryProvider.HitachiDicUpdated += DictionaryProviderOnHitachiDicUpdated;
        }

        /// <summary>
        /// Output rate of the engine's PCM.
        /// </summary>
        internal const int SampleRate = 16000;

        public void Dispose()
        {
            _v3Context?.Dispose();
            _v4Context?.Dispose();
        }

        public IVoice[] Voices { get; }

        public string MakeSym(string str)
        {
            // Symbol conversion fetches a thread context synchronously, whereas synthesis awaits
            // one.
            return _hitVoiceContext.GetThreadContext().MakeSym(str);
        }

        public async Task<SynthesizedData> SynthesizeText(string str, IHitachiSetting setting)
        {
            var sources = _hitachiSourceGenerater.Get(str);

            var ms = await Synthesize(sources, setting);

            return new SynthesizedData(ms, _waveFormat, str);
        }


        public async Task<SynthesizedData> SynthesizeSymbol(string sym, IHitachiSetting setting)
        {
            var sources = _hitachiSourceGenerater.GetSym(sym);

            var ms = await Synthesize(sources, setting);

            return new SynthesizedData(ms, _waveFormat, sym);
        }

        /// <summary>
        /// Returns null when no voice has the requested kind.
        /// </summary>
        public IVoice GetVoice(int kind)
        {
            return _voices.FirstOrDefault(v => v.Kind == kind);
        }

        private void UpdateDictionary()
        {
            try
            {
                var entries = _dictionaryProvider.GetHitachiDictionary();

                // Rebuilds the dictionary from scratch: clearing first makes entries removed from
                // the provider disappear, and then the full list is registered. The using closes
                // the session even when registration throws.
                using (var con = _hitVoiceContext.OpenDictionary())
                {
                    con.Clear();
                    con.RegWordsEx2(entries, 1);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e);
                // The exception is rethrown after logging, so whoever triggered the update sees
                // the failure.
                throw;
            }
        }

        private async Task<MemoryStream> Synthesize(IEnumerable<IHitachiSource> sources, IHitachiSetting setting)
        {
            var ms = new MemoryStream(4096);

            // The order within each source matters: apply, synthesize, then rewrite, so a rewrite
            // triggered by one source affects only the sources after it. With sources A and B, A
            // is spoken with the caller's setting and B with Rewrite(A.Original, setting).
            foreach (var source in sources)
            {
                UpdateSetting(setting);
                await SynthesizeSource(source, setting, ms);
                setting = _rewriter.Rewrite(source.Original, setting);
            }

            // Rewound so that the consumer of SynthesizedData reads from the first byte.
            ms.Seek(0, SeekOrigin.Begin);

            return ms;
        }

        private async Task SynthesizeSource(IHitachiSource hitachiSource, IHitachiSetting setting, MemoryStream ms)
        {
            switch (hitachiSource)
            {
                case HitachiTextSource source:
                    await SynthesizeTextSource(source, setting, ms);
                    break;
                case HitachiSymSource source:
                    await SynthesizeSymSource(source, setting, ms);
                    break;
                // Mute sources add no audio, while an unknown source type throws and aborts the
                // whole synthesis.
                case HitachiMuteSource _:
                    break;
                default:
                    throw new ArgumentException();
            }
        }

        private async Task SynthesizeTextSource(HitachiTextSource t, IHitachiSetting setting, MemoryStream ms)
        {
            if (t.Text.IsNullOrEmpty())
            {
                return;
            }

            try
            {
                var context = await _hitVoiceContext.GetThreadContextAsync();
                var wave = context.WaveOut(t.Text);

                // Each chunk is stretched on its own using the output sample rate and HitachiFast,
                // then appended in arrival order.
                await wave
                    .Select(x => _timeStretcher.Stretch(x, _waveFormat.SampleRate, setting.HitachiFast))
                    .ForEachAsync(x =>
                    {
                        ms.Write(x, 0, x.Length);
                    });
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so this segment contributes no audio or only
                // partial audio, and the remaining sources are still synthesized.
                _logger.Error(e);
            }
        }


        private async Task SynthesizeSymSource(HitachiSymSource s, IHitachiSetting setting, MemoryStream ms)
        {
            if (s.Sym.IsNullOrEmpty())
            {
                return;
            }

            try
            {
                var context = await _hitVoiceContext.GetThreadContextAsync();
                var wave = context.WaveOutSym(s.Sym);
                
                await wave
                    .Select(x => _timeStretcher.Stretch(x, _waveFormat.SampleRate, setting.HitachiFast))
                    .ForEachAsync(x =>
                    {
                        ms.Write(x, 0, x.Length);
                    });
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }
        }

        private void UpdateSetting(IHitachiSetting set)
        {
            _hitVoiceContext.ApplySettings(set);
        }

        /// <summary>
        /// Handles dictionary-update events; an exception from the rebuild propagates back to
        /// whoever raised the event.
        /// </summary>
        private void DictionaryProviderOnHitachiDicUpdated(object sender, EventArgs e)
        {
            UpdateDictionary();
        }
    }
}
