/*
 * Returns the latency of the back end that PlayerFactory would create for this PlayerType. Default
 * and any unknown type use the WASAPI latency.
 */
namespace Cydevex.RealNarrators.Audio.Player
{
    public static class PlayerSettingExtension
    {
        public static int Latency(this IPlayerSetting playerSetting)
        {
            return playerSetting.PlayerType switch
            {
                PlayerType.Default => playerSetting.WasapiLatency,
                PlayerType.DirectSound => playerSetting.DirectSoundLatency,
                PlayerType.Wasapi => playerSetting.WasapiLatency,
                PlayerType.Wave => playerSetting.WaveOutLatency,
                _ => playerSetting.WasapiLatency
            };
        }
    }
}
