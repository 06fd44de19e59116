/*
 * Builds the narration settings used for reading. The Current overloads snapshot the injected
 * Hitachi and Ms settings into a new PlayingSettings. They can then steer the engine and voice
 * toward a requested language and run the result through the setting rewriter for a given text.
 * Update instead starts from settings already in use, rewrites them for the text being read, and
 * applies the engine and voice carried by the reading-info object.
 */
using NLog;
using Cydevex.RealNarrators.TextProcessing;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Hitachi;
using Cydevex.RealNarrators.Voices.Ms;
using Unity;

namespace Cydevex.RealNarrators.Playback
{
    public class PlayingSettingsProvider
    {
        private readonly IHitachiSetting _hitachiSetting;
        private readonly ILogger _logger;
        private readonly IMsVoiceSettings _msVoiceSettings;
        private readonly MsVoiceSynthes _msVoiceSynthes;
        private readonly VoiceSettingRewriter _settingRewriter;

        /// <summary>
        /// The attribute marks this constructor as the one the Unity container uses to build the
        /// provider.
        /// </summary>
        [InjectionConstructor]
        public PlayingSettingsProvider(IHitachiSetting hitachiSetting, IMsVoiceSettings msVoiceSettings,
            VoiceSettingRewriter settingRewriter, MsVoiceSynthes msVoiceSynthes, ILogger logger)
        {
            _hitachiSetting = hitachiSetting;
            _msVoiceSettings = msVoiceSettings;
            _settingRewriter = settingRewriter;
            _msVoiceSynthes = msVoiceSynthes;
            _logger = logger;
        }

        /// <summary>
        /// A plain snapshot with no language handling; the preview methods start from this.
        /// </summary>
        public IVoiceSettings Current()
        {
            return new PlayingSettings(_hitachiSetting, _msVoiceSettings);
        }

        /// <summary>
        /// The snapshot is adjusted so the engine and voice fit the language; a null language
        /// leaves the plain snapshot unchanged.
        /// </summary>
        public IVoiceSettings Current(KnownLanguage language)
        {
            var r = new PlayingSettings(_hitachiSetting, _msVoiceSettings);
            SetPreferdLanguage(r, language);
            return r;
        }

        /// <summary>
        /// The language choice is made before the rewrite, so the rewriter sees the final engine
        /// and voice; the rewriter's returned object is what the caller receives.
        /// </summary>
        public IVoiceSettings Current(KnownLanguage language, string text)
        {
            var result = new PlayingSettings(_hitachiSetting, _msVoiceSettings);
            SetPreferdLanguage(result, language);
            return _settingRewriter.Rewrite(text, result);
        }

        public IVoiceSettings Update(IVoiceSettings setting, IReadingInfo rinfo)
        {
            // Null settings give null back, so callers of Update must handle a null result.
            if (setting == null)
            {
                _logger.Debug($"{nameof(IVoiceSettings)} is null");
                return null;
            }

            // Without reading info there is no text to rewrite, so a plain copy of the input
            // settings is returned.
            if (rinfo == null)
            {
                _logger.Debug($"{nameof(IReadingInfo)} is null");
                return new PlayingSettings(setting);
            }

            // Patterns are tested from top to bottom and the first match wins. A reading info that
            // matches none of them falls to the default case, which only rewrites.
            switch (rinfo)
            {
                // Hitachi readings force the Hitachi engine and take the voice kind from VkValue,
                // overriding whatever the rewrite chose.
                case HitachiReadingInfo hri:
                {
                    var r = _settingRewriter.Rewrite(rinfo.Read, setting);
                    r.HitachiKind = hri.VkValue;
                    r.EngineType = EngineType.Hitachi;
                    return r;
                }
                // SAPI readings take both the engine type and the voice name from the reading info
                // itself.
                case SapiReadingInfo sri:
                {
                    var result = _settingRewriter.Rewrite(rinfo.Read, setting);
                    result.MsName = sri.SvChangeValue;
                    result.EngineType = sri.EngineType;
                    return result;
                }
                case TranslatedReadingInfo tri:
                {
                    var result = _settingRewriter.Rewrite(rinfo.Read, setting);
                    // A translated reading with no Voice keeps whatever engine and voice the
                    // rewrite produced.
                    if (tri.Voice != null)
                    {
                        result.MsName = tri.Voice.IdName;
                        result.EngineType = tri.Voice.EngineType;
                    }

                    return result;
                }
                default:
                    return _settingRewriter.Rewrite(rinfo.Read, setting);
            }
        }

        /// <summary>
        /// Chooses the engine and voice for a language by changing the settings in place. For
        /// KnownLanguage.日本語, a Hitachi engine is kept and Sapi becomes Hitachi. Otherwise a
        /// matching configured Ms voice is adopted, and anything else falls back to HitachiV4. For
        /// any other language, a configured Ms voice that matches is kept; if none matches, the
        /// voice that GetVoice returns for the language replaces both the engine and the name.
        /// </summary>
        private void SetPreferdLanguage(PlayingSettings settings, KnownLanguage kl)
        {
            _logger.Debug($"PreferdLanguage = {kl}");
            if (kl == null)
            {
                _logger.Debug("KnownLanguage is null");
                return;
            }

            if (kl == KnownLanguage.日本語)
            {
                if (settings.EngineType == EngineType.Hitachi
                    || settings.EngineType == EngineType.HitachiV3
                    || settings.EngineType == EngineType.HitachiV4)
                {
                    _logger.Debug(
                        $"(settings.EngineType == EngineType.Hitachi || settings.EngineType == EngineType.HitachiV3 || settings.EngineType == EngineType.HitachiV4) = {settings.EngineType == EngineType.Hitachi || settings.EngineType == EngineType.HitachiV3 || settings.EngineType == EngineType.HitachiV4}");
                    return;
                }

                if (settings.EngineType == EngineType.Sapi)
                {
                    settings.EngineType = EngineType.Hitachi;
                    return;
                }

                // This is reached only for engine types other than the three Hitachi ones and
                // Sapi; the configured Ms voice is kept if its language is KnownLanguage.日本語.
                var v = _msVoiceSynthes.GetVoice(settings.MsName);
                if (v.Language == KnownLanguage.日本語)
                {
                    _logger.Debug($"{v}.Language == {nameof(KnownLanguage)}.{nameof(KnownLanguage.日本語)}");
                    settings.EngineType = v.EngineType;
                    settings.MsName = v.IdName;
                    return;
                }

                // No fitting Ms voice was found, so HitachiV4 is chosen and MsName is left as it
                // was.
                _logger.Info($"Set EngineType = {nameof(EngineType)}.{nameof(EngineType.HitachiV4)}");
                settings.EngineType = EngineType.HitachiV4;
            }
            else
            {
                // If the configured voice already has this language, both the engine type and the
                // name are taken from that voice.
                var v = _msVoiceSynthes.GetVoice(settings.MsName);
                if (v.Language == kl)
                {
                    _logger.Debug($"{v}.Language == {kl}");
                    settings.EngineType = v.EngineType;
                    settings.MsName = v.IdName;
                    return;
                }

                // Otherwise the voice offered for this language replaces the configured one, but
                // only in this snapshot; the injected Ms settings are not touched.
                var languageVoice = _msVoiceSynthes.GetVoice(kl);
                _logger.Info($"Set EngineType = {languageVoice.EngineType}, MsName = {languageVoice.IdName}");

                settings.EngineType = languageVoice.EngineType;
                settings.MsName = languageVoice.IdName;
            }
        }
    }
}
