/*
 * Creates the IWavePlayer for the setting's PlayerType. The device name is resolved through
 * PlayerDevice, and each back end gets its own latency. Default is treated as WASAPI, and any
 * other value throws ArgumentOutOfRangeException.
 */
using System;
using NAudio.CoreAudioApi;
using NAudio.Wave;

namespace Cydevex.RealNarrators.Audio.Player
{
    public static class PlayerFactory
    {
        public static IWavePlayer Create(IPlayerSetting setting)
        {
            return setting.PlayerType switch
            {
                PlayerType.Default => CreateWasapiPlayer(setting),
                PlayerType.DirectSound => CreateDsPlayer(setting),
                PlayerType.Wasapi => CreateWasapiPlayer(setting),
                PlayerType.Wave => CreateWavePlayer(setting),
                _ => throw new ArgumentOutOfRangeException(),
            };
        }

        private static IWavePlayer CreateWasapiPlayer(IPlayerSetting setting)
        {
            // Opens the resolved endpoint in shared mode with event-driven buffer notification,
            // using WasapiLatency in milliseconds.
            return new WasapiOut(PlayerDevice.GetWasapiDevice(setting.WasapiOutDeviceName), AudioClientShareMode.Shared, true, setting.WasapiLatency);
        }

        private static IWavePlayer CreateDsPlayer(IPlayerSetting setting)
        {
            return new DirectSoundOut(PlayerDevice.GetDirectSoundDeviceId(setting.DirectSoundDeviceOutName), setting.DirectSoundLatency);
        }

        private static IWavePlayer CreateWavePlayer(IPlayerSetting setting)
        {
            var waveDevNo = PlayerDevice.GetWaveOutDeviceNumber(setting.WaveOutDeviceName);
            // A device number of -1 from the lookup makes WaveOutEvent play on the system default
            // device.
            return new WaveOutEvent
            {
                DeviceNumber = waveDevNo,
                DesiredLatency = setting.WaveOutLatency
            };
        }
    }
}
