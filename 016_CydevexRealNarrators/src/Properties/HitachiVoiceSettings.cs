/*
 * The Hitachi voice as the user set it (VS settings-designer style): narrator, speed, pitch,
 * intonation, volume, end pause (0-9 as the tags VS/VP/VI/VV/VL), time stretch and reading rules.
 */
using System.Configuration;
using Cydevex.RealNarrators.Voices.Hitachi;

namespace Cydevex.RealNarrators.Properties
{
    /// <summary>
    /// Every value is stored without range checks: the setters accept any int or float, so keeping
    /// speed, pitch, intonation, volume and end pause within 0-9 is left to the code that writes
    /// them.
    /// </summary>
    internal sealed class HitachiVoiceSettings : ApplicationSettingsBase, IHitachiSetting
    {
        public static HitachiVoiceSettings Default { get; } = (HitachiVoiceSettings)Synchronized(new HitachiVoiceSettings());

        /// <summary>
        /// HitachiKind is a plain int rather than an enum, so nothing here limits it to narrators
        /// that exist.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1000")]
        public int HitachiKind { get => (int)this[nameof(HitachiKind)]; set => this[nameof(HitachiKind)] = value; }

        /// <summary>
        /// Speed, pitch, intonation and volume all start at 5; end pause, below, starts at 4.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("5")]
        public int HitachiSpeed { get => (int)this[nameof(HitachiSpeed)]; set => this[nameof(HitachiSpeed)] = value; }

        [UserScopedSetting, DefaultSettingValue("5")]
        public int HitachiPitch { get => (int)this[nameof(HitachiPitch)]; set => this[nameof(HitachiPitch)] = value; }

        [UserScopedSetting, DefaultSettingValue("5")]
        public int HitachiIntonation { get => (int)this[nameof(HitachiIntonation)]; set => this[nameof(HitachiIntonation)] = value; }

        [UserScopedSetting, DefaultSettingValue("5")]
        public int HitachiVolume { get => (int)this[nameof(HitachiVolume)]; set => this[nameof(HitachiVolume)] = value; }

        [UserScopedSetting, DefaultSettingValue("4")]
        public int HitachiEndPause { get => (int)this[nameof(HitachiEndPause)]; set => this[nameof(HitachiEndPause)] = value; }

        /// <summary>
        /// A float converted from the string "1"; its default is the only non-integer-typed numeric
        /// value in this class.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1")]
        public float HitachiFast { get => (float)this[nameof(HitachiFast)]; set => this[nameof(HitachiFast)] = value; }

        /// <summary>
        /// Effect and emotion are enums whose defaults must name existing members, NoUse and
        /// Normal.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("NoUse")]
        public HitachiEffect HitachiEffect { get => (HitachiEffect)this[nameof(HitachiEffect)]; set => this[nameof(HitachiEffect)] = value; }

        [UserScopedSetting, DefaultSettingValue("Normal")]
        public HitachiEmotion HitachiEmotion { get => (HitachiEmotion)this[nameof(HitachiEmotion)]; set => this[nameof(HitachiEmotion)] = value; }

        /// <summary>
        /// The three voice switches and the five reading rules below all default to True, each
        /// stored independently.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HitachiFilter { get => (bool)this[nameof(HitachiFilter)]; set => this[nameof(HitachiFilter)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HitachiNasal { get => (bool)this[nameof(HitachiNasal)]; set => this[nameof(HitachiNasal)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HitachiUnvoice { get => (bool)this[nameof(HitachiUnvoice)]; set => this[nameof(HitachiUnvoice)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HitachiReadTime { get => (bool)this[nameof(HitachiReadTime)]; set => this[nameof(HitachiReadTime)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HitachiReadDate { get => (bool)this[nameof(HitachiReadDate)]; set => this[nameof(HitachiReadDate)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HitachiReadTel { get => (bool)this[nameof(HitachiReadTel)]; set => this[nameof(HitachiReadTel)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HitachiReadMDate { get => (bool)this[nameof(HitachiReadMDate)]; set => this[nameof(HitachiReadMDate)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HitachiReadDay { get => (bool)this[nameof(HitachiReadDay)]; set => this[nameof(HitachiReadDay)] = value; }

        /// <summary>
        /// The reading modes for letters and numbers and the delimiter are enums, defaulting to
        /// Word, Number and Period.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Word")]
        public HitachiReadAlpha HitachiReadAlpha { get => (HitachiReadAlpha)this[nameof(HitachiReadAlpha)]; set => this[nameof(HitachiReadAlpha)] = value; }

        [UserScopedSetting, DefaultSettingValue("Number")]
        public HitachiReadNum HitachiReadNum { get => (HitachiReadNum)this[nameof(HitachiReadNum)]; set => this[nameof(HitachiReadNum)] = value; }

        /// <summary>
        /// The property name is singular while its type, HitachiDelimiters, is plural; the stored
        /// key follows the property name, HitachiDelimiter.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Period")]
        public HitachiDelimiters HitachiDelimiter { get => (HitachiDelimiters)this[nameof(HitachiDelimiter)]; set => this[nameof(HitachiDelimiter)] = value; }

        /// <summary>
        /// Empty by default, so a new configuration names no symbols.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string HitachiReadSign { get => (string)this[nameof(HitachiReadSign)]; set => this[nameof(HitachiReadSign)] = value; }

        /// <summary>
        /// Same name as the MsVoiceSettings property, but each settings class keeps its own group,
        /// so the two values are stored apart.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool TestPlayOnChange { get => (bool)this[nameof(TestPlayOnChange)]; set => this[nameof(TestPlayOnChange)] = value; }
    }
}
