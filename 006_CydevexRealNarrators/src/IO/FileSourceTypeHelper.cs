/*
 * Turns a path relative to a chosen base folder into a full path, using the application, roaming
 * or local folder from DirectoryService. For AbsoluteDir it returns the path unchanged.
 */
using System;
using System.IO;

namespace Cydevex.RealNarrators.IO
{
    public static class FileSourceTypeHelper
    {
        /// <summary>
        /// Path.Combine returns path itself when it is rooted, so an absolute path passes through
        /// for every source type. Unknown enum values throw.
        /// </summary>
        public static string Combine(FileSourceType sourceType, string path)
        {
            switch (sourceType)
            {
                case FileSourceType.AppDir:
                    return Path.Combine(DirectoryService.ExeDirectory.FullName, path);
                case FileSourceType.RoamingDir:
                    return Path.Combine(DirectoryService.RoamingDirectory.FullName, path);
                case FileSourceType.LocalDir:
                    return Path.Combine(DirectoryService.LocalDirectory.FullName, path);
                case FileSourceType.AbsoluteDir:
                    return path;
                default:
                    throw new ArgumentOutOfRangeException(nameof(sourceType), sourceType, null);
            }
        }
    }
}
