/*
 * Holds one flat, mutable snapshot of every Hitachi and Ms narration setting plus the engine
 * choice. It implements all three settings interfaces, so a single object can be passed wherever
 * any of them is expected. The constructors copy values property by property out of a settings
 * source, and each constructor covers a different mix of sources. The two Override methods copy
 * the snapshot again and change only the engine and voice. This lets previews and per-language
 * choices work on a copy without touching the settings they started from. ToString renders a
 * multi-line dump for logging.
 */
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Hitachi;
using Cydevex.RealNarrators.Voices.Ms;

namespace Cydevex.RealNarrators.Playback
{
    /// <summary>
    /// Every property has a public setter, so whoever holds an instance can adjust it in place, as
    /// the provider does when it chooses an engine for a language.
    /// </summary>
    internal class PlayingSettings : IVoiceSettings, IHitachiSetting, IMsVoiceSettings
    {
        /// <summary>
        /// Makes a full copy from any IVoiceSettings, including EngineType. This is the only
        /// constructor that copies the engine, and the Override methods use it to clone the current
        /// instance before changing two properties.
        /// </summary>
        public PlayingSettings(IVoiceSettings setting)
        {
            EngineType = setting.EngineType;
            HitachiVolume = setting.HitachiVolume;
            HitachiPitch = setting.HitachiPitch;
            HitachiSpeed = setting.HitachiSpeed;
            HitachiIntonation = setting.HitachiIntonation;
            HitachiEffect = setting.HitachiEffect;
            HitachiEmotion = setting.HitachiEmotion;
            HitachiEndPause = setting.HitachiEndPause;
            HitachiFilter = setting.HitachiFilter;
            HitachiKind = setting.HitachiKind;
            HitachiNasal = setting.HitachiNasal;
            HitachiUnvoice = setting.HitachiUnvoice;
            HitachiFast = setting.HitachiFast;
            HitachiReadSign = setting.HitachiReadSign;
            HitachiReadTime = setting.HitachiReadTime;
            HitachiReadDate = setting.HitachiReadDate;
            HitachiReadTel = setting.HitachiReadTel;
            HitachiReadMDate = setting.HitachiReadMDate;
            HitachiReadDay = setting.HitachiReadDay;
            HitachiReadAlpha = setting.HitachiReadAlpha;
            HitachiReadNum = setting.HitachiReadNum;
            HitachiDelimiter = setting.HitachiDelimiter;

            MsName = setting.MsName;
            MsSpeed = setting.MsSpeed;
            MsVolume = setting.MsVolume;
            MsFast = setting.MsFast;
            MsHighCutFilter = setting.MsHighCutFilter;
        }
        /// <summary>
        /// Merges the two engine-specific sources into one snapshot; the provider's Current methods
        /// build this. EngineType is not among the copied values, so it keeps the enum's default
        /// until a caller assigns it.
        /// </summary>
        public PlayingSettings(IHitachiSetting setting,IMsVoiceSettings settings)
        {
            HitachiVolume = setting.HitachiVolume;
            HitachiPitch = setting.HitachiPitch;
            HitachiSpeed = setting.HitachiSpeed;
            HitachiIntonation = setting.HitachiIntonation;
            HitachiEffect = setting.HitachiEffect;
            HitachiEmotion = setting.HitachiEmotion;
            HitachiEndPause = setting.HitachiEndPause;
            HitachiFilter = setting.HitachiFilter;
            HitachiKind = setting.HitachiKind;
            HitachiNasal = setting.HitachiNasal;
            HitachiUnvoice = setting.HitachiUnvoice;
            HitachiFast = setting.HitachiFast;
            HitachiReadSign = setting.HitachiReadSign;
            HitachiReadTime = setting.HitachiReadTime;
            HitachiReadDate = setting.HitachiReadDate;
            HitachiReadTel = setting.HitachiReadTel;
            HitachiReadMDate = setting.HitachiReadMDate;
            HitachiReadDay = setting.HitachiReadDay;
            HitachiReadAlpha = setting.HitachiReadAlpha;
            HitachiReadNum = setting.HitachiReadNum;
            HitachiDelimiter = setting.HitachiDelimiter;

            MsName = settings.MsName;
            MsSpeed = settings.MsSpeed;
            MsVolume = settings.MsVolume;
            MsFast = settings.MsFast;
            MsHighCutFilter = settings.MsHighCutFilter;
        }
        /// <summary>
        /// Copies only the Hitachi values. MsName is therefore null, MsSpeed, MsVolume and MsFast
        /// are zero, MsHighCutFilter is false and EngineType holds its default.
        /// </summary>
        public PlayingSettings(IHitachiSetting setting)
        {
            HitachiVolume = setting.HitachiVolume;
            HitachiPitch = setting.HitachiPitch;
            HitachiSpeed = setting.HitachiSpeed;
            HitachiIntonation = setting.HitachiIntonation;
            HitachiEffect = setting.HitachiEffect;
            HitachiEmotion = setting.HitachiEmotion;
            HitachiEndPause = setting.HitachiEndPause;
            HitachiFilter = setting.HitachiFilter;
            HitachiKind = setting.HitachiKind;
            HitachiNasal = setting.HitachiNasal;
            HitachiUnvoice = setting.HitachiUnvoice;
            HitachiFast = setting.HitachiFast;
            HitachiReadSign = setting.HitachiReadSign;
            HitachiReadTime = setting.HitachiReadTime;
            HitachiReadDate = setting.HitachiReadDate;
            HitachiReadTel = setting.HitachiReadTel;
            HitachiReadMDate = setting.HitachiReadMDate;
            HitachiReadDay = setting.HitachiReadDay;
            HitachiReadAlpha = setting.HitachiReadAlpha;
            HitachiReadNum = setting.HitachiReadNum;
            HitachiDelimiter = setting.HitachiDelimiter;
        }

        /// <summary>
        /// Copies only the Ms values. The Hitachi numbers are therefore zero, the Hitachi flags
        /// false, HitachiReadSign null, and the enum-typed Hitachi properties and EngineType hold
        /// their defaults.
        /// </summary>
        public PlayingSettings(IMsVoiceSettings settings)
        {
            MsName = settings.MsName;
            MsSpeed = settings.MsSpeed;
            MsVolume = settings.MsVolume;
            MsFast = settings.MsFast;
            MsHighCutFilter = settings.MsHighCutFilter;
        }

        /// <summary>
        /// Produces one "Name: value" pair per line, joined with CRLF, in a fixed order: engine
        /// first, then the Hitachi values, then the Ms values.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(EngineType)}: {EngineType}\r\n" +
                   $"{nameof(HitachiVolume)}: {HitachiVolume}\r\n" +
                   $"{nameof(HitachiPitch)}: {HitachiPitch}\r\n" +
                   $"{nameof(HitachiSpeed)}: {HitachiSpeed}\r\n" +
                   $"{nameof(HitachiIntonation)}: {HitachiIntonation}\r\n" +
                   $"{nameof(HitachiEffect)}: {HitachiEffect}\r\n" +
                   $"{nameof(HitachiEmotion)}: {HitachiEmotion}\r\n" +
                   $"{nameof(HitachiEndPause)}: {HitachiEndPause}\r\n" +
                   $"{nameof(HitachiFilter)}: {HitachiFilter}\r\n" +
                   $"{nameof(HitachiKind)}: {HitachiKind}\r\n" +
                   $"{nameof(HitachiNasal)}: {HitachiNasal}\r\n" +
                   $"{nameof(HitachiUnvoice)}: {HitachiUnvoice}\r\n" +
                   $"{nameof(HitachiFast)}: {HitachiFast}\r\n" +
                   $"{nameof(HitachiReadSign)}: {HitachiReadSign}\r\n" +
                   $"{nameof(MsName)}: {MsName}\r\n" +
                   $"{nameof(MsSpeed)}: {MsSpeed}\r\n" +
                   $"{nameof(MsVolume)}: {MsVolume}\r\n" +
                   $"{nameof(MsFast)}: {MsFast}\r\n" +
                   $"{nameof(MsHighCutFilter)}: {MsHighCutFilter}";
        }


        #region IVoiceSettings

        /// <summary>
        /// Plain auto-properties with no validation or clamping, so every value is stored exactly
        /// as assigned.
        /// </summary>
        public int HitachiVolume { get; set; }
        public int HitachiPitch { get; set; }
        public int HitachiSpeed { get; set; }
        public int HitachiIntonation { get; set; }
        public HitachiEffect HitachiEffect { get; set; }
        public HitachiEmotion HitachiEmotion { get; set; }
        public int HitachiEndPause { get; set; }
        public bool HitachiFilter { get; set; }
        public int HitachiKind { get; set; }
        public bool HitachiNasal { get; set; }
        public bool HitachiUnvoice { get; set; }
        public float HitachiFast { get; set; }
        public string HitachiReadSign { get; set; }
        public bool HitachiReadTime { get; set; }
        public bool HitachiReadDate { get; set; }
        public bool HitachiReadTel { get; set; }
        public bool HitachiReadMDate { get; set; }
        public bool HitachiReadDay { get; set; }
        public HitachiReadAlpha HitachiReadAlpha { get; set; }
        public HitachiReadNum HitachiReadNum { get; set; }
        public HitachiDelimiters HitachiDelimiter { get; set; }

        public string MsName { get; set; }
        public int MsSpeed { get; set; }
        public int MsVolume { get; set; }
        public float MsFast { get; set; }
        public bool MsHighCutFilter { get; set; }


        /// <summary>
        /// Clones this snapshot through the IVoiceSettings constructor, then sets the engine type
        /// and HitachiKind; this instance itself is not changed. Example: a snapshot holding
        /// HitachiKind 2, called with (HitachiV4, 5), returns a copy with HitachiV4 and kind 5
        /// while this one keeps kind 2.
        /// </summary>
        public IVoiceSettings OverrideHitachiSetting(EngineType engineType, int value)
        {
            return new PlayingSettings(this)
                {EngineType = engineType, HitachiKind = value};
        }

        /// <summary>
        /// The Ms counterpart: copies everything, then replaces the engine type and MsName with the
        /// given name string, leaving every Hitachi value as it was.
        /// </summary>
        public IVoiceSettings OverrideMsSetting(EngineType engineType, string value)
        {
            return new PlayingSettings(this)
                {EngineType = engineType, MsName = value};
        }

        /// <summary>
        /// Selects the engine that will read the text. The other constructors leave it at its
        /// default, so it is usually set by the provider or by an Override method.
        /// </summary>
        public EngineType EngineType { get; set; }

        #endregion
    }
}
