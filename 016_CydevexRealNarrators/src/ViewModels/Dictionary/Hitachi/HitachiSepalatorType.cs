/*
 * Enumerates the HitachiSepalatorType values None, Phrase and Word for Hitachi dictionary view
 * models.
 */
using System.Collections.Generic;
using Cydevex.RealNarrators.Core;
using Cydevex.RealNarrators.Voices.Dictionary;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.Hitachi
{
    public enum HitachiSepalatorType
    {
        None,
        Phrase,
        Word
    }
}
