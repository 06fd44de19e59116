/*
 * The languages that some installed voice (Hitachi or Microsoft) can read.
 */
using System.Collections.Generic;
using System.Linq;
using Cydevex.RealNarrators.Voices.Hitachi;

namespace Cydevex.RealNarrators.Voices
{
    public class AvailableLanguages
    {
        public AvailableLanguages(IHitVoiceSynth hitVoiceSynth, MsVoiceSynthes msVoiceSynthes)
        {
            // Computed once, at construction. Hitachi voices come first, then Microsoft ones, and
            // Distinct keeps each language once in first-seen order. Voices installed later are
            // not picked up.
            VoiceLanguages = hitVoiceSynth.Voices.Concat(msVoiceSynthes.Voices)
                .Select(v => v.Language)
                .Distinct()
                .ToList()
                .AsReadOnly();
        }

        public IReadOnlyList<KnownLanguage> VoiceLanguages { get; }
    }
}
