/*
 * Chooses an output backend and gives each of the WASAPI, DirectSound and WaveOut backends a
 * device name and a latency; BgmPlaybackService passes it to PlayerFactory.Create.
 */
namespace Cydevex.RealNarrators.Audio.Player
{
    public interface IPlayerSetting
    {
        PlayerType PlayerType { get; }

        string WasapiOutDeviceName { get; }

        string DirectSoundDeviceOutName { get; }

        string WaveOutDeviceName { get; }


        int WasapiLatency { get; }


        int DirectSoundLatency { get; }

        int WaveOutLatency { get; }
    }
}
