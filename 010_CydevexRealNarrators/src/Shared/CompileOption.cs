/*
 * Enumerates the product tiers that OptionGuid maps to identifier strings.
 */
namespace Cydevex.RealNarrators.Shared
{
    internal enum CompileOption
    {
        NotSet = 0,
        PremiumPlus = 1,
        Premium = 2,
        Express = 3,
        Light = 4,
    }
}
