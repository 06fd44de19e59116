/*
 * Selects the audio output backend: Default, or one of the three backends configured in
 * IPlayerSetting.
 */
namespace Cydevex.RealNarrators.Audio.Player
{
    public enum PlayerType
    {
        Default,
        DirectSound,
        Wasapi,
        Wave
    }
}
