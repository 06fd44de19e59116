/*
 * Supplies two read-only dictionaries for Microsoft voices: simple word entries and mute entries.
 */
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Mute;
using System.Collections.Generic;

namespace Cydevex.RealNarrators.Voices.Ms
{
    public interface IMsDictionaryProvider
    {
        IReadOnlyCollection<SimpleEntry> GetSimpleDictionary();
        IReadOnlyCollection<MuteEntry> GetMuteDictionary();
    }
}
