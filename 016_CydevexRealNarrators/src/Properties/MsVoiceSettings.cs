/*
 * The Microsoft (SAPI) voice as the user set it (VS settings-designer style): voice name (fixed to
 * an installed voice at start), rate -10..10, volume 0..100, time stretch, high-cut filter.
 */
using System.Configuration;
using Cydevex.RealNarrators.Voices.Ms;

namespace Cydevex.RealNarrators.Properties
{
    /// <summary>
    /// Nothing here clamps the values: MsSpeed and MsVolume accept any int, so the ranges are kept
    /// by the code that sets them.
    /// </summary>
    internal sealed class MsVoiceSettings : ApplicationSettingsBase, IMsVoiceSettings
    {
        public static MsVoiceSettings Default { get; } = (MsVoiceSettings)Synchronized(new MsVoiceSettings());

        /// <summary>
        /// Empty until the start picks an installed voice and writes its name here.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string MsName { get => (string)this[nameof(MsName)]; set => this[nameof(MsName)] = value; }

        /// <summary>
        /// The defaults 0 and 100 sit at the middle and at the top of their ranges.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public int MsSpeed { get => (int)this[nameof(MsSpeed)]; set => this[nameof(MsSpeed)] = value; }

        [UserScopedSetting, DefaultSettingValue("100")]
        public int MsVolume { get => (int)this[nameof(MsVolume)]; set => this[nameof(MsVolume)] = value; }

        /// <summary>
        /// A float converted from the string "1".
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1")]
        public float MsFast { get => (float)this[nameof(MsFast)]; set => this[nameof(MsFast)] = value; }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool MsHighCutFilter { get => (bool)this[nameof(MsHighCutFilter)]; set => this[nameof(MsHighCutFilter)] = value; }

        /// <summary>
        /// Stored apart from HitachiVoiceSettings' setting of the same name, since each settings
        /// class has its own group.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool TestPlayOnChange { get => (bool)this[nameof(TestPlayOnChange)]; set => this[nameof(TestPlayOnChange)] = value; }
    }
}
