/*
 * Where the Hitachi engines are installed (VS settings-designer style): the voice folder and,
 * relative to it, the V3/V4 DLLs and data folders. The voice check at start writes the folder.
 */
using System.Configuration;
using Cydevex.RealNarrators.IO;
using Cydevex.RealNarrators.Voices.Hitachi;

namespace Cydevex.RealNarrators.Properties
{
    /// <summary>
    /// Every value is a user-scoped string or enum; the voice check at start rewrites
    /// HitachiDirectory, while the four relative paths below keep their defaults unless set
    /// elsewhere.
    /// </summary>
    internal sealed class HitachiVoiceConfig : ApplicationSettingsBase, IHitachiConfig
    {
        public static HitachiVoiceConfig Default { get; } = (HitachiVoiceConfig)Synchronized(new HitachiVoiceConfig());

        [UserScopedSetting, DefaultSettingValue("LocalDir")]
        public FileSourceType HitachiFileSource { get => (FileSourceType)this[nameof(HitachiFileSource)]; set => this[nameof(HitachiFileSource)] = value; }

        /// <summary>
        /// "voice" is a relative name, not a full path.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("voice")]
        public string HitachiDirectory { get => (string)this[nameof(HitachiDirectory)]; set => this[nameof(HitachiDirectory)] = value; }

        /// <summary>
        /// Verbatim strings keep the single backslash; V3 and V4 each pair a DLL path with a data
        /// folder, and the two versions never share a path.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue(@"V3\hitvoice.dll")]
        public string V3DllPath { get => (string)this[nameof(V3DllPath)]; set => this[nameof(V3DllPath)] = value; }

        [UserScopedSetting, DefaultSettingValue(@"V3\data")]
        public string V3DataPath { get => (string)this[nameof(V3DataPath)]; set => this[nameof(V3DataPath)] = value; }

        [UserScopedSetting, DefaultSettingValue(@"V4\synth3.dll")]
        public string V4DllPath { get => (string)this[nameof(V4DllPath)]; set => this[nameof(V4DllPath)] = value; }

        [UserScopedSetting, DefaultSettingValue(@"V4\data")]
        public string V4DataPath { get => (string)this[nameof(V4DataPath)]; set => this[nameof(V4DataPath)] = value; }
    }
}
