/*
 * Audio playback (VS settings-designer style): output kind, device names (none stored at first:
 * the start sets the default devices) and latencies in milliseconds.
 */
using System.Configuration;
using Cydevex.RealNarrators.Audio.Player;

namespace Cydevex.RealNarrators.Properties
{
    /// <summary>
    /// One device name and one latency per output kind are kept side by side; PlayerType selects
    /// the kind, and switching it leaves the other kinds' values as they were.
    /// </summary>
    internal sealed class PlayerSettings : ApplicationSettingsBase, IPlayerSetting
    {
        public static PlayerSettings Default { get; } = (PlayerSettings)Synchronized(new PlayerSettings());

        [UserScopedSetting, DefaultSettingValue("Default")]
        public PlayerType PlayerType { get => (PlayerType)this[nameof(PlayerType)]; set => this[nameof(PlayerType)] = value; }

        /// <summary>
        /// No DefaultSettingValue, so a new configuration returns null here, not an empty string,
        /// until the start stores the default device.
        /// </summary>
        [UserScopedSetting]
        public string WasapiOutDeviceName { get => (string)this[nameof(WasapiOutDeviceName)]; set => this[nameof(WasapiOutDeviceName)] = value; }

        [UserScopedSetting]
        public string DirectSoundDeviceOutName { get => (string)this[nameof(DirectSoundDeviceOutName)]; set => this[nameof(DirectSoundDeviceOutName)] = value; }

        [UserScopedSetting]
        public string WaveOutDeviceName { get => (string)this[nameof(WaveOutDeviceName)]; set => this[nameof(WaveOutDeviceName)] = value; }

        /// <summary>
        /// Latencies are in milliseconds: 200 for WASAPI and DirectSound, 300 for WaveOut.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("200")]
        public int WasapiLatency { get => (int)this[nameof(WasapiLatency)]; set => this[nameof(WasapiLatency)] = value; }

        [UserScopedSetting, DefaultSettingValue("200")]
        public int DirectSoundLatency { get => (int)this[nameof(DirectSoundLatency)]; set => this[nameof(DirectSoundLatency)] = value; }

        [UserScopedSetting, DefaultSettingValue("300")]
        public int WaveOutLatency { get => (int)this[nameof(WaveOutLatency)]; set => this[nameof(WaveOutLatency)] = value; }
    }
}
