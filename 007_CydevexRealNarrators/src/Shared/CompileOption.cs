namespace Cydevex.RealNarrators.Shared
{
    #if BEYOND_MDW_USE_CS_INTERNAL
    internal enum CompileOption
    #else
    public enum CompileOption
    #endif
    {
        NotSet = 0,
        PremiumPlus = 1,
        Premium = 2,
        Express = 3,
        Light = 4
    }
}
