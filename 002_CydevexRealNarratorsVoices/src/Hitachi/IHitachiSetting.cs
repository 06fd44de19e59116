/*
 * The Hitachi engine settings that narration applies before each source is synthesized.
 */
namespace Cydevex.RealNarrators.Voices.Hitachi
{
    /// <summary>
    /// The interface has only getters, so a change of settings is expressed as another
    /// IHitachiSetting value, which is what IHitachiSettingRewriter.Rewrite returns.
    /// </summary>
    public interface IHitachiSetting
    {
        int HitachiVolume { get; }
        int HitachiPitch { get; }
        int HitachiSpeed { get; }
        int HitachiIntonation { get; }
        HitachiEffect HitachiEffect { get; }
        HitachiEmotion HitachiEmotion { get; }
        int HitachiEndPause { get; }
        bool HitachiFilter { get; }
        /// <summary>
        /// The narrator kind number matched by HitachiVoice.Kind and IHitVoiceSynth.GetVoice(int).
        /// In the catalogue this is 0..9 for V3 and 1000 or 2000 for V4.
        /// </summary>
        int HitachiKind { get; }
        bool HitachiNasal { get; }
        bool HitachiUnvoice { get; }
        float HitachiFast { get; }
        string HitachiReadSign { get; }
        bool HitachiReadTime { get; }
        bool HitachiReadDate { get; }
        bool HitachiReadTel { get; }
        bool HitachiReadMDate { get; }
        bool HitachiReadDay { get; }
        HitachiReadAlpha HitachiReadAlpha { get; }
        HitachiReadNum HitachiReadNum { get; }
        /// <summary>
        /// A flag set, so delimiters combine: Period | Comma is 3.
        /// </summary>
        HitachiDelimiters HitachiDelimiter { get; }
    }
}
