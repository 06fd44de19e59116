/*
 * Reports the Hitachi configuration and, for V3 and V4 separately, whether files are available and
 * which voices they offer.
 */
namespace Cydevex.RealNarrators.Voices.Hitachi
{
    public interface IHitachiVoiceInfo
    {
        IHitachiConfig Config { get; }

        bool IsV3FileAvailable { get; }

        HitachiVoice[] V3AvailableVoice { get; }

        bool IsV4FileAvailable { get; }

        HitachiVoice[] V4AvailableVoice { get; }
    }
}
