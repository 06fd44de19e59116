/*
 * Rewrites a voice's playback settings from tags embedded in a text. Each public Rewrite copies
 * the incoming settings into a new PlayingSettings, then walks the tags from the shared TagList
 * and lets each matching tag overwrite one field with the last value it finds in the text.
 * Settings that also implement IVoiceSettings go to the internal Rewrite, which applies Hitachi
 * and Microsoft tags together and then picks the engine by whichever engine-switch tag appears
 * last in the text. Settings of only one kind get only that kind's tags, and no engine choice is
 * made for them.
 */
using NLog;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Tags;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Hitachi;
using Cydevex.RealNarrators.Voices.Ms;
using Unity;


namespace Cydevex.RealNarrators.Playback
{
    /// <summary>
    /// 音声設定再設定
    /// </summary>
    public class VoiceSettingRewriter : IHitachiSettingRewriter, IMsSettingRewriter
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Supplies the tag set to scan and the TagVK and TagSVChange tags used for engine choice;
        /// the class keeps no other state, so calls do not affect one another.
        /// </summary>
        private readonly TagList _tagList;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="tagList">TagList</param>
        /// <param name="logger">ILogger</param>
        [InjectionConstructor]
        public VoiceSettingRewriter(TagList tagList,
            ILogger logger)
        {
            _logger = logger;
            _tagList = tagList;
        }


        #region IHitachiSettingRewriter
        /// <summary>
        /// 音声設定再設定
        /// </summary>
        /// <param name="text">検査対象</param>
        /// <param name="context">現在の音声設定</param>
        /// <returns>再設定後の音声設定</returns>
        public IHitachiSetting Rewrite(string text, IHitachiSetting context)
        {
            // A null context yields null rather than a default settings object, so callers must
            // handle null.
            if (context == null)
            {
                _logger.Debug("IHitachiSetting is null.");
                return null;
            }

            // IHitachiSettingをIVoiceSettingsにキャスト
            if (context is IVoiceSettings voiceSettings)
            {
                // Combined settings take the path that also reads Microsoft tags and selects the
                // engine, so the Hitachi-only loop below is skipped for them.
                return Rewrite(text, voiceSettings);
            }

            if (text.IsNullOrWhiteSpace())
            {
                _logger.Trace($"{nameof(text)}.IsNullOrWhiteSpace().");
                // Even with nothing to parse, a new PlayingSettings built from the context is
                // returned, not the context itself.
                return new PlayingSettings(context);
            }

            var result = new PlayingSettings(context);

            // Only Hitachi tag types act here; ParseHitachiTag ignores the others, so Microsoft
            // tags in the text leave the result untouched.
            foreach (var tag in _tagList.GetVoiceSettingTags())
            {
                ParseHitachiTag(tag, text, result);
            }

            return result;
        }
        #endregion

        #region IMsSettingRewriter
        /// <summary>
        /// 音声設定再設定
        /// </summary>
        /// <param name="text">検査対象</param>
        /// <param name="context">現在の音声設定</param>
        /// <returns>再設定後の音声設定</returns>
        public IMsVoiceSettings Rewrite(string text, IMsVoiceSettings context)
        {
            if (context == null)
            {
                _logger.Debug("IMsVoiceSettings is null.");
                return null;
            }

            // IMsVoiceSettingsをIVoiceSettingsにキャスト
            if (context is IVoiceSettings voiceSettings)
            {
                // Same routing as the Hitachi overload: combined settings also get Hitachi tags
                // applied and an engine chosen.
                return Rewrite(text, voiceSettings);
            }

            if (text.IsNullOrWhiteSpace())
            {
                _logger.Trace($"{nameof(text)}.IsNullOrWhiteSpace().");
                return new PlayingSettings(context);
            }

            var result = new PlayingSettings(context);

            // Only the three Microsoft tag types act here; Hitachi tags in the text are ignored.
            foreach (var tag in _tagList.GetVoiceSettingTags())
            {
                ParseMsTag(tag, text, result);
            }

            return result;
        }
        #endregion

        /// <summary>
        /// voice tag を検査して音声設定を再設定
        /// </summary>
        /// <param name="text">検査対象</param>
        /// <param name="context">変換に必要な情報</param>
        /// <returns>再設定後の音声設定</returns>
        internal PlayingSettings Rewrite(string text, IVoiceSettings context)
        {
            if (context == null)
            {
                _logger.Debug("IVoiceSettings is null.");
                return null;
            }

            // The result is built before the blank-text check, so blank text still returns a new
            // settings object.
            var result = new PlayingSettings(context);

            if (text.IsNullOrWhiteSpace())
            {
                _logger.Trace($"{nameof(text)}.IsNullOrWhiteSpace().");
                return result;
            }

            // Tags are applied before the engine is chosen, so HitachiKind and MsName already hold
            // the text's last values when GetEngine reads them below.
            foreach (var tag in _tagList.GetVoiceSettingTags())
            {
                ParseTag(tag, text, result);
            }

            var vkLast = _tagList.TagVK.GetLastPosition(text);
            var svChangeLast = _tagList.TagSVChange.GetLastPosition(text);

            // A negative position is treated as the tag being absent; when neither tag appears,
            // EngineType stays as built from the context.
            if (vkLast >= 0 || svChangeLast >= 0)
            {
                // 尻尾取り比較
                if (vkLast > svChangeLast)
                {
                    result.EngineType = _tagList.TagVK.GetEngine(result.HitachiKind);
                    return result;
                }
                else if (vkLast < svChangeLast)
                {
                    // For example, TagVK at 5 and TagSVChange at 20 takes the engine named by
                    // MsName.
                    result.EngineType = _tagList.TagSVChange.GetEngine(result.MsName);
                }
            }

            return result;
        }

        #region Hitachi
        /// <summary>
        /// Dispatches on the tag's runtime type to the parser for each of the thirteen known tags;
        /// any other IVoiceTag is ignored.
        /// </summary>
        private void ParseTag(IVoiceTag tag, string text, PlayingSettings context)
        {
            switch (tag)
            {
                case TagVK vk: ParseVk(vk, text, context); break;
                case TagVS vs: ParseVs(vs, text, context); break;
                case TagVP vp: ParseVp(vp, text, context); break;
                case TagVV vv: ParseVv(vv, text, context); break;
                case TagVE ve: ParseVe(ve, text, context); break;
                case TagVF vf: ParseVf(vf, text, context); break;
                case TagVI vi: ParseVi(vi, text, context); break;
                case TagVU vu: ParseVu(vu, text, context); break;
                case TagVL vl: ParseVl(vl, text, context); break;
                case TagVN vn: ParseVn(vn, text, context); break;
                case TagSVChange svChange: ParseSvChange(svChange, text, context); break;
                case TagSVS svs: ParseSvs(svs, text, context); break;
                case TagSVV svv: ParseSvv(svv, text, context); break;
                default: return;
            }
        }

        /// <summary>
        /// Same dispatch limited to the ten Hitachi tags, used when the settings are Hitachi-only.
        /// </summary>
        private void ParseHitachiTag(IVoiceTag tag, string text, PlayingSettings context)
        {
            switch (tag)
            {
                case TagVK vk: ParseVk(vk, text, context); break;
                case TagVS vs: ParseVs(vs, text, context); break;
                case TagVP vp: ParseVp(vp, text, context); break;
                case TagVV vv: ParseVv(vv, text, context); break;
                case TagVE ve: ParseVe(ve, text, context); break;
                case TagVF vf: ParseVf(vf, text, context); break;
                case TagVI vi: ParseVi(vi, text, context); break;
                case TagVU vu: ParseVu(vu, text, context); break;
                case TagVL vl: ParseVl(vl, text, context); break;
                case TagVN vn: ParseVn(vn, text, context); break;
                default: return;
            }
        }

        /// <summary>
        /// Same dispatch limited to the three Microsoft tags, used when the settings are
        /// Microsoft-only.
        /// </summary>
        private void ParseMsTag(IVoiceTag tag, string text, PlayingSettings context)
        {
            switch (tag)
            {
                case TagSVChange svChange: ParseSvChange(svChange, text, context); break;
                case TagSVS svs: ParseSvs(svs, text, context); break;
                case TagSVV svv: ParseSvv(svv, text, context); break;
                default: return;
            }
        }

        /// <summary>
        /// Each parser below follows one pattern: take the last value of its tag in the text and,
        /// when the tag is missing (null), leave the setting as it was, so only the final
        /// occurrence counts.
        /// </summary>
        private void ParseVk(TagVK tag, string text, PlayingSettings context)
        {
            var last = tag.GetLastValue(text);

            if (last == null)
            {
                return;
            }

            context.HitachiKind = last.Value;
        }

        private void ParseVs(TagVS tag, string text, PlayingSettings context)
        {
            var last = tag.GetLastValue(text);

            if (last == null)
            {
                return;
            }

            context.HitachiSpeed = last.Value;
        }

        private void ParseVp(TagVP tag, string text, PlayingSettings context)
        {
            var last = tag.GetLastValue(text);

            if (last == null)
            {
                return;
            }

            context.HitachiPitch = last.Value;
        }

        private void ParseVv(TagVV tag, string text, PlayingSettings context)
        {
            var last = tag.GetLastValue(text);

            if (last == null)
            {
                return;
            }

            context.HitachiVolume = last.Value;
        }

        private void ParseVe(TagVE tag, string text, PlayingSettings context)
        {
            var last = tag.GetLastValue(text);

            if (last == null)
            {
                return;
            }

            context.HitachiEmotion = (HitachiEmotion)last.Value;
        }

        private void ParseVf(TagVF tag, string text, PlayingSettings context)
        {
            var last = tag.GetLastValue(text);

            if (last == null)
            {
                return;
            }

            context.HitachiEffect = (HitachiEffect)last.Value;
        }

        private void ParseVi(TagVI tag, string text, PlayingSettings context)
        {
            var last = tag.GetLastValue(text);

            if (last == null)
            {
                return;
            }

            context.HitachiIntonation = last.Value;
        }

        private void ParseVu(TagVU tag, string text, PlayingSettings context)
        {
            var last = tag.GetLastValue(text);

            if (last == null)
            {
                return;
            }

            // Only the value 1 turns unvoicing on; 0 or any other number turns it off.
            context.HitachiUnvoice = last.Value == 1 ? true : false;
        }

        private void ParseVl(TagVL tag, string text, PlayingSettings context)
        {
            var last = tag.GetLastValue(text);

            if (last == null)
            {
                return;
            }

            context.HitachiEndPause = last.Value;
        }

        private void ParseVn(TagVN tag, string text, PlayingSettings context)
        {
            var last = tag.GetLastValue(text);

            if (last == null)
            {
                return;
            }

            // As with unvoicing, only 1 enables the nasal setting and every other value disables
            // it.
            context.HitachiNasal = last.Value == 1 ? true : false;
        }
        #endregion

        #region Microsoft
        private void ParseSvChange(TagSVChange tag, string text, PlayingSettings context)
        {
            // Uses GetLastVoice rather than GetLastValue, so the last voice name itself is stored;
            // null means the text has no change tag.
            var last = tag.GetLastVoice(text);

            if (last == null)
            {
                return;
            }

            context.MsName = last;
        }

        private void ParseSvs(TagSVS tag, string text, PlayingSettings context)
        {
            var last = tag.GetLastValue(text);

            if (last == null)
            {
                return;
            }

            context.MsSpeed = last.Value;
        }

        private void ParseSvv(TagSVV tag, string text, PlayingSettings context)
        {
            var last = tag.GetLastValue(text);

            if (last == null)
            {
                return;
            }

            context.MsVolume = last.Value;
        }
        #endregion
    }
}
