/*
 * The edition enum OptionGuid.Get takes; each assembly carries its own internal copy (as in 010).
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
