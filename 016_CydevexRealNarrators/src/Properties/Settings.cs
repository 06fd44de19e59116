/*
 * Application settings (VS settings-designer style): where the default playlist and the manual
 * are, the web site, and the base address of the online activation server.
 */
using System.Configuration;
using Cydevex.RealNarrators.IO;

namespace Cydevex.RealNarrators.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("LocalDir")]
        public FileSourceType DefaultPlaylistBase { get => (FileSourceType)this[nameof(DefaultPlaylistBase)]; set => this[nameof(DefaultPlaylistBase)] = value; }

        [UserScopedSetting, DefaultSettingValue("DefaultPlaylist.r3pl")]
        public string DefaultPlaylist { get => (string)this[nameof(DefaultPlaylist)]; set => this[nameof(DefaultPlaylist)] = value; }

        [UserScopedSetting, DefaultSettingValue("AppDir")]
        public FileSourceType ManualBase { get => (FileSourceType)this[nameof(ManualBase)]; set => this[nameof(ManualBase)] = value; }

        [UserScopedSetting, DefaultSettingValue("Manual.pdf")]
        public string Manual { get => (string)this[nameof(Manual)]; set => this[nameof(Manual)] = value; }

        [UserScopedSetting, DefaultSettingValue("https://www.cydevex.example/")]
        public string WebSiteUrl { get => (string)this[nameof(WebSiteUrl)]; set => this[nameof(WebSiteUrl)] = value; }

        /// <summary>
        /// Base address of the online activation server (ActivationService.OnlineActivationConfig.BaseUri).
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("https://register.example/cgi-bin/rn3/")]
        public string ActivationBaseUri { get => (string)this[nameof(ActivationBaseUri)]; set => this[nameof(ActivationBaseUri)] = value; }
    }
}
