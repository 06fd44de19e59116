/*
 * The reading dictionaries (VS settings-designer style): the database file under the roaming
 * folder and which dictionaries are used.
 */
using System.Configuration;
using Cydevex.RealNarrators.Voices.Dictionary;

namespace Cydevex.RealNarrators.Properties
{
    /// <summary>
    /// Every dictionary switch defaults to True, so a new configuration uses all four dictionaries;
    /// each switch is stored on its own and can be turned off without touching the others.
    /// </summary>
    internal sealed class DictionatyConfig : ApplicationSettingsBase, IDictionaryConfig
    {
        public static DictionatyConfig Default { get; } = (DictionatyConfig)Synchronized(new DictionatyConfig());

        /// <summary>
        /// A bare file name; the folder it is combined with is not stored here.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Dictionary.db")]
        public string FileName { get => (string)this[nameof(FileName)]; set => this[nameof(FileName)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool SimpleEnabled { get => (bool)this[nameof(SimpleEnabled)]; set => this[nameof(SimpleEnabled)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool MuteEnabled { get => (bool)this[nameof(MuteEnabled)]; set => this[nameof(MuteEnabled)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HitachiEnabled { get => (bool)this[nameof(HitachiEnabled)]; set => this[nameof(HitachiEnabled)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HitachiSymEnabled { get => (bool)this[nameof(HitachiSymEnabled)]; set => this[nameof(HitachiSymEnabled)] = value; }
    }
}
