/*
 * Finds the first language in a set that matches a code by Is, or null when none matches.
 */
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators
{
    public static class VoiceLanguagesExtension
    {
        public static KnownLanguage GetByCode(this IEnumerable<KnownLanguage> self, string code)
        {
            return self.FirstOrDefault(v => v.Is(code));
        }
    }
}
