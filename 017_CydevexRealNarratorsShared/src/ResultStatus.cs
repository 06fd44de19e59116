/*
 * Holds the option enums; CompileOption.NotSet is zero, the default value, and OptionGuid.Get maps
 * it to NoOptionGuid.
 */
namespace Cydevex.RealNarrators.Shared
{
    internal enum CompileOption
    {
        NotSet = 0,
        PremiumPlus,
        Premium,
        Express,
        Light,
    }

    internal enum HitachiV3VoiceOption
    {
        None = 0,
        Use2 = 2,
        Use10 = 10,
    }

    internal enum HitachiV4VoiceOption
    {
        None = 0,
        Use2 = 2,
    }
}
