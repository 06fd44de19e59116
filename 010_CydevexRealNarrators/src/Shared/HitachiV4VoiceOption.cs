/*
 * Enumerates voice option values; only None and Use2 are defined.
 */
namespace Cydevex.RealNarrators.Shared
{
    internal enum HitachiV4VoiceOption
    {
        None = 0,
        Use2 = 2,
    }
}
