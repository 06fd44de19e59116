/*
 * Path guard extensions that throw when a path string is blank, missing on disk, or already taken
 * by a file.
 */
using System.IO;
using Cydevex.RealNarrators.Extensions;

namespace Cydevex.RealNarrators.Exceptions
{
    public static class IoExceptionHelper
    {
        public static void RequireNotEmpty(this string path)
        {
            if (path.IsNullOrWhiteSpace()) throw new System.ArgumentException();
        }

        public static void RequireExists(this string path)
        {
            if (!File.Exists(path)) throw new FileNotFoundException();
        }

        /// <summary>
        /// Only files count: a directory at the path passes, since File.Exists is false for it.
        /// </summary>
        public static void RequireNotExists(this string path)
        {
            if (File.Exists(path)) throw new System.ArgumentException();
        }
    }
}
