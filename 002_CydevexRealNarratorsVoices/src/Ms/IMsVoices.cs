/*
 * Exposes the read-only collection of voices that are offered.
 */
using System.Collections.Generic;

namespace Cydevex.RealNarrators.Voices.Ms
{
    public interface IMsVoices
    {
        IReadOnlyCollection<IVoice> Voices { get; }
    }
}
