/*
 * Checks a GUID string against the module's constant. Both are parsed before comparing, so brace
 * and letter-case differences are ignored, and a mismatch throws InvalidOperationException.
 */
using System;

namespace Cydevex.RealNarrators.PpsxSaving
{
    public static class PpsxSavingInstall
    {
        public static void Check([JetBrains.Annotations.NotNull] string guid)
        {
            var g = new Guid(guid);
            var s = new Guid(PpsxSavingModule.Guid);
            if (!s.Equals(g))
            {
                throw new InvalidOperationException();
            }
        }
    }
}
