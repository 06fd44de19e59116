/*
 * Enumerates voice options: None backed by zero and Use2 by two.
 */
namespace Cydevex.RealNarrators.Shared
{
    enum HitachiV4VoiceOption
    {
        None = 0,

        Use2 = 2,
    }
}
