/*
 * The narration settings of both engine families plus the engine that reads.
 */
using Cydevex.RealNarrators.Voices.Hitachi;
using Cydevex.RealNarrators.Voices.Ms;

namespace Cydevex.RealNarrators.Voices
{
    public interface IVoiceSettings : IHitachiSetting, IMsVoiceSettings
    {
        EngineType EngineType { get; }

        IVoiceSettings OverrideHitachiSetting(EngineType engineType, int value);

        IVoiceSettings OverrideMsSetting(EngineType engineType, string value);
    }
}
