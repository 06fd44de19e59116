/*
 * Turns path strings into FileInfo or DirectoryInfo objects, and derives sibling file names by
 * changing the extension, adding a suffix, or numbering the name to avoid an existing file.
 */
using System;
using System.IO;

namespace Cydevex.RealNarrators.Extensions.IO
{
    public static class FileInfoExtension
    {
        public static FileInfo AsFileInfo(this string self)
        {
            return new FileInfo(self);
        }

        /// <summary>
        /// An existing file or any path with an extension gives FileInfo; otherwise DirectoryInfo,
        /// so a missing extensionless file is treated as a directory.
        /// </summary>
        public static FileSystemInfo AsFileSystemInfo(this string self)
        {
            if (File.Exists(self)) return new FileInfo(self);
            if (!string.IsNullOrEmpty(Path.GetExtension(self))) return new FileInfo(self);
            return new DirectoryInfo(self);
        }

        public static string FileNameWithOutExtension(this FileInfo self)
        {
            return Path.GetFileNameWithoutExtension(self.FullName);
        }

        public static FileInfo EnsureNotExists(this FileInfo self)
        {
            if (self == null) throw new ArgumentNullException();
            if (self.DirectoryName.IsNullOrWhiteSpace()) throw new ArgumentException();
            // A free name is returned unchanged; otherwise numbered names are tried in order, e.g.
            // a.txt becomes "a (1).txt", then "a (2).txt".
            if (!self.Exists) return self;

            var dir = self.DirectoryName;
            var nameWithoutExtension = self.FileNameWithOutExtension();
            var ext = Path.GetExtension(self.Name);
            for (long i = 1; i < long.MaxValue; ++i)
            {
                var suffix = $" ({i})";
                var newName = Path.Combine(dir, nameWithoutExtension + suffix + ext);
                if (!File.Exists(newName)) return new FileInfo(newName);
            }
            throw new IOException();
        }

        /// <summary>
        /// The extension is appended as given, so ".md" turns a.txt into a.md while "md" gives amd.
        /// </summary>
        public static FileInfo GetOtherExtension(
            this FileInfo self, string extension)
        {
            var directoryPath = Path.GetDirectoryName(self.FullName);
            var filenameNoExt = Path.GetFileNameWithoutExtension(self.FullName);
            return new FileInfo(Path.Combine(directoryPath, filenameNoExt + extension));
        }

        /// <summary>
        /// The suffix goes before the extension: "_x" turns a.txt into a_x.txt.
        /// </summary>
        public static FileInfo GetAppendSuffix(this FileInfo self, string suffix)
        {
            var directoryPath = Path.GetDirectoryName(self.FullName);
            var filenameNoExt = Path.GetFileNameWithoutExtension(self.FullName) + suffix;
            var ext = self.Extension;
            return new FileInfo(Path.Combine(directoryPath, filenameNoExt + ext));
        }
    }
}
