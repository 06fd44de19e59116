/*
 * How the program runs slide shows (VS settings-designer style): embedded or real-time narration,
 * the duration of slides without narration, looping and the screen mode.
 */
using System;
using System.Configuration;
using Cydevex.RealNarrators.Presenting;

namespace Cydevex.RealNarrators.Properties
{
    internal sealed class ApplicationSlideShowSettings : ApplicationSettingsBase, IApplicationSlideShowSettings
    {
        public static ApplicationSlideShowSettings Default { get; } = (ApplicationSlideShowSettings)Synchronized(new ApplicationSlideShowSettings());

        // New files and the Reset of the file properties take the slide duration from this setting.
        static ApplicationSlideShowSettings() => RnFile.DefaultDurationSource = () => Default.DefaultDuration;

        [UserScopedSetting, DefaultSettingValue("Embed")]
        public SlideShowMode SlideShowMode { get => (SlideShowMode)this[nameof(SlideShowMode)]; set => this[nameof(SlideShowMode)] = value; }

        [UserScopedSetting, DefaultSettingValue("00:00:05")]
        public TimeSpan DefaultDuration { get => (TimeSpan)this[nameof(DefaultDuration)]; set => this[nameof(DefaultDuration)] = value; }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool LoopSlideShow { get => (bool)this[nameof(LoopSlideShow)]; set => this[nameof(LoopSlideShow)] = value; }

        [UserScopedSetting, DefaultSettingValue("Auto")]
        public SlideShowType SlideShowType { get => (SlideShowType)this[nameof(SlideShowType)]; set => this[nameof(SlideShowType)] = value; }
    }
}
