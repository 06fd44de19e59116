/*
 * The speech engines. Hitachi is the default (0). The HitAi..MicrosoftLiChen names are those the older
 * dictionary registration service switches on.
 */
namespace Cydevex.RealNarrators.Voices
{
    public enum EngineType
    {
        Hitachi,
        HitachiV3,
        HitachiV4,
        Sapi,
        Mssp,
        Wrt,
        HitAi,
        HitSakura,
        HitYukari,
        HitAkane,
        HitKatsuhiro,
        MicrosoftHaruka,
        MicrosoftHonami,
        MicrosoftLiChen,
    }
}
