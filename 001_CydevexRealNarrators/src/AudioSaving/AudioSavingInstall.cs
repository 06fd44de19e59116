/*
 * Check parses the given string and the module's Guid, and throws InvalidOperationException when
 * the two differ; a null or malformed string throws from the Guid constructor instead.
 */
using System;

namespace Cydevex.RealNarrators.AudioSaving
{
    public static class AudioSavingInstall
    {
        public static void Check(string guid)
        {
            var g0 = new Guid(guid);
            var g1 = new Guid(AudioSavingModule.Guid);
            // Comparing parsed values means braces and letter case in the input do not matter.
            if (!g1.Equals(g0))
            {
                throw new InvalidOperationException();
            }
        }
    }
}
