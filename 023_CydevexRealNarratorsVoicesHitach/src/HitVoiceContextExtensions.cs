/*
 * What HitVoiceSynth does with an engine context: copy a narration setting into the engine before a
 * source is synthesized, and rebuild the user dictionary (delete every word, then register a list).
 */
using System.Collections.Generic;
using System.Linq;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi.Wrapper.Types;

namespace Cydevex.RealNarrators.Voices.Hitachi
{
    public static class HitVoiceContextExtensions
    {
        /// <summary>
        /// Kind goes first, as it selects the engine. The speed setting counts like the inline VS tag,
        /// so it is reversed for the engine the same way.
        /// </summary>
        public static void ApplySettings(this IHitVoiceContext context, IHitachiSetting setting)
        {
            context.Kind = setting.HitachiKind;
            context.Speed = HitachiValueFixer.FixSpeedValue(setting.HitachiSpeed);
            context.Pitch = setting.HitachiPitch;
            context.Volume = setting.HitachiVolume;
            context.Emotion = setting.HitachiEmotion;
            context.Effect = setting.HitachiEffect;
            context.Intonation = setting.HitachiIntonation;
            context.Unvoice = setting.HitachiUnvoice;
            context.EndPause = setting.HitachiEndPause;
            context.ReadTime = setting.HitachiReadTime;
            context.ReadDate = setting.HitachiReadDate;
            context.ReadTel = setting.HitachiReadTel;
            context.ReadMDate = setting.HitachiReadMDate;
            context.ReadDay = setting.HitachiReadDay;
            context.ReadAlpha = setting.HitachiReadAlpha;
            context.ReadNum = setting.HitachiReadNum;
            context.ReadSign = setting.HitachiReadSign;
            context.Delimiter = setting.HitachiDelimiter;
            context.Filter = setting.HitachiFilter;
            context.Nasal = setting.HitachiNasal;
        }

        /// <summary>
        /// Lists the words first, then deletes them, so deleting does not shift the listing.
        /// </summary>
        public static void Clear(this IHitVoiceDictionaryOperationContext context)
        {
            foreach (var entry in context.ListWordsEx().ToList())
            {
                context.DeleteWord(entry.Word);
            }
        }

        public static void RegWordsEx2(this IHitVoiceDictionaryOperationContext context, IEnumerable<HitachiEntry> entries, int kanagaki)
        {
            foreach (var entry in entries)
            {
                context.RegWordEx2(entry, kanagaki);
            }
        }
    }
}
