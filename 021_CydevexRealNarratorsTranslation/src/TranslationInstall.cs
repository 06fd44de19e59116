/*
 * Check parses the given GUID string and throws InvalidOperationException unless it equals
 * TranslationModule.Guid. A malformed string throws from the Guid constructor instead.
 */
using System;

namespace Cydevex.RealNarrators.Translation
{
    public static class TranslationInstall
    {
        public static void Check(string guid)
        {
            var actual = new Guid(guid);
            var expected = new Guid(TranslationModule.Guid);
            if (!expected.Equals(actual))
            {
                throw new InvalidOperationException();
            }
        }
    }
}
