/*
 * Build option enums: product edition tiers, and two voice-option enums whose members carry
 * explicit numeric values.
 */
namespace Cydevex.RealNarrators.Shared
{
    enum CompileOption
    {
        NotSet = 0,
        PremiumPlus = 1,
        Premium = 2,
        Express = 3,
        Light = 4,
    }
    enum HitachiV3VoiceOption
    {
        None = 0,
        Use2 = 2,
        Use10 = 10,
    }
    enum HitachiV4VoiceOption
    {
        None = 0,
        Use2 = 2,
    }
}
