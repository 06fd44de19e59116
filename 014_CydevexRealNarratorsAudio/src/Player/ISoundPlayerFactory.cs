/*
 * Creates a sound player bound to a given player source.
 */
using Cydevex.RealNarrators.Audio.Player.Source;

namespace Cydevex.RealNarrators.Audio.Player
{
    public interface ISoundPlayerFactory
    {
        ISoundPlayer Create(IPlayerSource source);
    }
}
