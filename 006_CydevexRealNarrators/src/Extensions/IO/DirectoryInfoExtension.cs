/*
 * Builds file and folder paths inside a DirectoryInfo and creates folders named after a file. The
 * Create methods take the folder name from a file name without its extension. The two numbering
 * variants keep adding " (1)", " (2)" and so on until they find a name that does not exist yet.
 */
using System;
using System.IO;

namespace Cydevex.RealNarrators.Extensions.IO
{
    public static class DirectoryInfoExtension
    {
        public static DirectoryInfo AsDirectoryInfo(this string self)
        {
            return new DirectoryInfo(self);
        }

        public static FileInfo GetSameNameFile(this DirectoryInfo self, FileInfo origin)
        {
            // Only the name of origin is used, so the result is a same-named file in self, whether
            // or not it exists.
            return new FileInfo(Path.Combine(self.FullName, origin.Name));
        }

        public static FileInfo GetNumberedFile(this DirectoryInfo self, string prefix, string extension)
        {
            if (self == null) throw new ArgumentNullException();
            // The candidate name is prefix directly followed by extension, e.g. "slide" and ".png"
            // give slide.png.
            return Path.Combine(self.FullName, prefix + extension).AsFileInfo().EnsureNotExists();
        }

        public static DirectoryInfo CreateDirectoryForFile(this DirectoryInfo self, FileInfo origin, bool forceNew)
        {
            if (self == null) throw new ArgumentNullException();
            if (origin == null) throw new ArgumentNullException();
            var target = Path.Combine(self.FullName, origin.FileNameWithOutExtension());
            // Directory.CreateDirectory returns the existing folder if there is one, so when
            // forceNew is false an existing folder is reused rather than replaced.
            if (!Directory.Exists(target) || !forceNew)
                return Directory.CreateDirectory(target);

            var i = 1ul;
            while (i < ulong.MaxValue)
            {
                var dirNumber = string.Format(" ({0})", i);
                var numberedTarget = Path.Combine(self.FullName, origin.FileNameWithOutExtension() + dirNumber);
                if (!Directory.Exists(numberedTarget))
                {
                    return Directory.CreateDirectory(numberedTarget);
                }

                i++;
            }

            throw new IOException();
        }

        public static DirectoryInfo CreateDirectoryFor(
            this DirectoryInfo self, string origin, bool alwaysCreateNew)
        {
            if (self == null) throw new ArgumentNullException();
            if (origin == null) throw new ArgumentNullException();
            var target = Path.Combine(self.FullName, Path.GetFileNameWithoutExtension(origin));
            // Example: origin report.pptx in D:\out, with D:\out\report and D:\out\report (1)
            // present, creates and returns D:\out\report (2). When alwaysCreateNew is false,
            // D:\out\report is returned as is.
            if (!Directory.Exists(target) || !alwaysCreateNew)
                return Directory.CreateDirectory(target);

            var i = 1ul;
            while (i < ulong.MaxValue)
            {
                var dirNumber = string.Format(" ({0})", i);
                var numberedTarget = Path.Combine(self.FullName, Path.GetFileNameWithoutExtension(origin) + dirNumber);
                if (!Directory.Exists(numberedTarget))
                {
                    return Directory.CreateDirectory(numberedTarget);
                }

                i++;
            }

            throw new IOException();
        }

        public static DirectoryInfo CreateOrGetDirectory(
            this DirectoryInfo self, string targetFileName)
        {
            if (self == null) throw new ArgumentNullException();
            if (targetFileName == null) throw new ArgumentNullException();
            var target = Path.Combine(self.FullName, Path.GetFileNameWithoutExtension(targetFileName));
            // Same result as CreateDirectory on an existing folder, without the creation call. The
            // extension of targetFileName is dropped, so notes.txt maps to a folder named notes.
            if (Directory.Exists(target))
            {
                return new DirectoryInfo(target);
            }
            
            return Directory.CreateDirectory(target);
        }
    }
}
