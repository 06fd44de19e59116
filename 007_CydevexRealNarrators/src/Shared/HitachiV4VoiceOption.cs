namespace Cydevex.RealNarrators.Shared
{
    #if BEYOND_MDW_USE_CS_INTERNAL
    internal enum HitachiV4VoiceOption
    #else
    public enum HitachiV4VoiceOption
    #endif
    {
        None = 0,
        Use2 = 2
    }
}
