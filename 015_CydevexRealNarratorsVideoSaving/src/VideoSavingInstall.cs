/*
 * Throws InvalidOperationException unless the given GUID string equals one fixed GUID. A null or
 * malformed string fails earlier, in the Guid constructor.
 */
using System;

namespace Cydevex.RealNarrators.VideoSaving
{
    public static class VideoSavingInstall
    {
        public static void Check(string guid)
        {
            var actual = new Guid(guid);
            var expected = new Guid("{396143DB-E728-437C-86B2-54F7BC376C95}");
            if (!expected.Equals(actual))
            {
                throw new InvalidOperationException();
            }
        }
    }
}
