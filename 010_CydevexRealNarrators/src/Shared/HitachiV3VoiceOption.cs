/*
 * Enumerates voice option values, with None as the zero default.
 */
namespace Cydevex.RealNarrators.Shared
{
    internal enum HitachiV3VoiceOption
    {
        None = 0,
        Use2 = 2,
        Use10 = 10,
    }
}
