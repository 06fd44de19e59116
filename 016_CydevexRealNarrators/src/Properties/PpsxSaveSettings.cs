/*
 * PPSX output (VS settings-designer style): show type, effect trigger override and looping.
 */
using System.Configuration;
using Cydevex.RealNarrators.PpsxSaving;

namespace Cydevex.RealNarrators.Properties
{
    /// <summary>
    /// All three are enums or a bool whose default strings must convert to the property's type.
    /// </summary>
    internal sealed class PpsxSaveSettings : ApplicationSettingsBase, IPpsxSaveSettings
    {
        public static PpsxSaveSettings Default { get; } = (PpsxSaveSettings)Synchronized(new PpsxSaveSettings());

        /// <summary>
        /// Stored apart from the SlideShowType of ApplicationSlideShowSettings, which defaults to
        /// Auto; changing one leaves the other as it is.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Speaker")]
        public SlideShowType SlideShowType { get => (SlideShowType)this[nameof(SlideShowType)]; set => this[nameof(SlideShowType)] = value; }

        /// <summary>
        /// None by default.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("None")]
        public EffectTriggerOverride EffectTriggerOverride { get => (EffectTriggerOverride)this[nameof(EffectTriggerOverride)]; set => this[nameof(EffectTriggerOverride)] = value; }

        /// <summary>
        /// Off by default, independent of LoopSlideShow.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool Loop { get => (bool)this[nameof(Loop)]; set => this[nameof(Loop)] = value; }
    }
}
