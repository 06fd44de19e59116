/*
 * The Hitachi word, symbol and mute dictionaries, and the event raised when they are saved.
 */
using System;
using System.Collections.Generic;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi.Expert;
using Cydevex.RealNarrators.Voices.Mute;

namespace Cydevex.RealNarrators.Voices.Hitachi
{
    public interface IHitachiDictionaryProvider
    {
        event EventHandler HitachiDicUpdated;

        IReadOnlyCollection<HitachiEntry> GetHitachiDictionary();

        IReadOnlyCollection<SymEntry> GetHitachiSymDictionary();

        IReadOnlyCollection<MuteEntry> GetMuteDictionary();
    }
}
