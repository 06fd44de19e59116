/*
 * The real-time slide show (VS settings-designer style): whether its control panel is shown.
 */
using System.Configuration;
using Cydevex.RealNarrators.Presenting;

namespace Cydevex.RealNarrators.Properties
{
    internal sealed class RealTimeSlideShowSettings : ApplicationSettingsBase, IRealTimeSlideShowSettings
    {
        public static RealTimeSlideShowSettings Default { get; } = (RealTimeSlideShowSettings)Synchronized(new RealTimeSlideShowSettings());

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ShowControlPanel { get => (bool)this[nameof(ShowControlPanel)]; set => this[nameof(ShowControlPanel)] = value; }
    }
}
