/*
 * The narrator catalogue of the Hitachi engines: V4 has two narrators (kinds 1000 and 2000, the
 * option Use2), V3 ten (kinds 0..9, the option Use10). The engine's own narrator names and data
 * file names are not in this tree; the names below are plain placeholders, and a narrator counts
 * as installed when its file exists in the engine's data directory.
 */
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators.Voices.Hitachi.Voices
{
    public static class HitachiV4Voices
    {
        public static IEnumerable<HitachiVoice> GetV4Voices()
        {
            yield return new HitachiVoice(1000, EngineType.HitachiV4, "v4voice1000.dat", "V4 ナレーター1");
            yield return new HitachiVoice(2000, EngineType.HitachiV4, "v4voice2000.dat", "V4 ナレーター2");
        }
    }

    public static class HitachiV3Voices
    {
        public static IEnumerable<HitachiVoice> GetV3Voices()
        {
            return Enumerable.Range(0, 10)
                .Select(k => new HitachiVoice(k, EngineType.HitachiV3, $"v3voice{k}.dat", $"V3 ナレーター{k + 1}"));
        }
    }
}
