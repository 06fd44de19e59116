/*
 * Enumerates voice options None, Use2 and Use10, backed by 0, 2 and 10.
 */
namespace Cydevex.RealNarrators.Shared
{
    enum HitachiV3VoiceOption
    {
        None = 0,

        Use2 = 2,

        Use10 = 10,
    }
}
