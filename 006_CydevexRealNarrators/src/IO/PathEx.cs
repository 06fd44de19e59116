/*
 * Checks whether a path lies inside a base folder and computes the part below it. Both methods
 * resolve full paths, split them on the directory separator and compare segment by segment,
 * ignoring case. Because of this, C:\data2 is not treated as inside C:\data.
 */
using System;
using System.IO;
using System.Linq;

namespace Cydevex.RealNarrators.IO
{
    public static class PathEx
    {
        public static bool IsUnderPath(string path, string basePath)
        {
            if (string.IsNullOrWhiteSpace(path)) throw new ArgumentNullException(nameof(path));
            if (string.IsNullOrWhiteSpace(basePath)) throw new ArgumentNullException(nameof(basePath));

            {
                var p = Path.GetFullPath(path);
                // A trailing separator in basePath, as in C:\Docs\, is trimmed so that it
                // leaves no empty last segment.
                var b = Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar);
                var pp = p.Split(Path.DirectorySeparatorChar);
                var pb = b.Split(Path.DirectorySeparatorChar);
                // A base with more segments than the path cannot contain it, and equal paths count
                // as inside. Example: C:\Docs\a.txt against c:\docs matches the segments C: and
                // Docs and returns true.
                if (pb.Length > pp.Length) return false;
                for (int i = 0; i < pb.Length; i++)
                {
                    var bt = pb[i];
                    var pt = pp[i];
                    if (!bt.Equals(pt, StringComparison.OrdinalIgnoreCase)/*case insensitive*/)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public static string GetRelativePath(string path, string basePath)
        {
            if (string.IsNullOrWhiteSpace(path)) throw new ArgumentNullException(nameof(path));
            if (string.IsNullOrWhiteSpace(basePath)) throw new ArgumentNullException(nameof(basePath));

            var p = Path.GetFullPath(path);
            var b = Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar);
            var pp = p.Split(Path.DirectorySeparatorChar);
            var pb = b.Split(Path.DirectorySeparatorChar);
            if (pb.Length > pp.Length) return null;
            var i = 0;
            for (; i < pb.Length; i++)
            {
                var bt = pb[i];
                var pt = pp[i];
                if (!bt.Equals(pt, StringComparison.OrdinalIgnoreCase)/*case insensitive*/)
                {
                    return null;
                }
            }

            // Joins the segments after the base: C:\Docs\sub\a.txt against C:\Docs gives
            // sub\a.txt. The base itself gives an empty string; a path outside the base has
            // already returned null above.
            return string.Join(Path.DirectorySeparatorChar.ToString(), pp.Skip(i));
        }
    }
}
