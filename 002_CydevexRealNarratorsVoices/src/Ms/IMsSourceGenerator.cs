/*
 * Turns text for a given voice into a sequence of typed synthesis sources.
 */
using System.Collections.Generic;

namespace Cydevex.RealNarrators.Voices.Ms
{
    public interface IMsSourceGenerator
    {
        IEnumerable<MsVoiceSynthSource> GetSources(string text, IVoice voice);
    }
    public interface MsVoiceSynthSource
    {
        MsVoiceType Type { get; set; }
        string Original { get; set; }
    }
    public enum MsVoiceType
    {
        Text,
        SVS,
        SVV,
        /// <summary>
        /// SpeedValue and SVS are the same enum value, as are VolumeValue and SVV.
        /// </summary>
        SpeedValue = SVS,
        VolumeValue = SVV,
    }
}
