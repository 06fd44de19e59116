/*
 * Option enumerations whose members carry explicit numeric values, with zero as the none or
 * not-set default of each.
 */
namespace Cydevex.RealNarrators.Shared
{
    internal enum HitachiV4VoiceOption
    {
        None = 0,
        Use2 = 2,
    }

    internal enum HitachiV3VoiceOption
    {
        None = 0,
        Use2 = 2,
        Use10 = 10
    }

    internal enum CompileOption
    {
        NotSet = 0,
        PremiumPlus = 1,
        Premium = 2,
        Express = 3,
        Light = 4,
    }
}
