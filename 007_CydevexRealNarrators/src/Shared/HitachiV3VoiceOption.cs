namespace Cydevex.RealNarrators.Shared
{
    #if BEYOND_MDW_USE_CS_INTERNAL
    internal enum HitachiV3VoiceOption
    #else
    public enum HitachiV3VoiceOption
    #endif
    {
        None = 0,
        Use2 = 2,
        Use10 = 10
    }
}
