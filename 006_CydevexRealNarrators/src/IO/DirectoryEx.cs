/*
 * Copies a directory's files, and by default its whole subtree, into a destination, creating
 * destination folders as needed. Copy and CopyAsync follow the same steps; the async one streams
 * each file with a cancellable CopyToAsync. Each recurses into itself once per subfolder, so the
 * tree is copied depth first.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.IO
{
    public static class DirectoryEx
    {
        public static void Copy(string sourceDirName, string destDirName, bool copySubDirs = true,
            bool overwriteIfExists = true)
        {
            // Throws before anything is created when the source is missing, so no empty
            // destination folder is left behind in that case.
            if (!Directory.Exists(sourceDirName))
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: "
                                                     + sourceDirName);

            if (!Directory.Exists(destDirName))
                Directory.CreateDirectory(destDirName);

            var files = Directory.GetFiles(sourceDirName);
            foreach (string file in files)
            {
                var destFile = Path.Combine(destDirName, Path.GetFileName(file));
                // File.Create truncates an existing destination file, so files of the same name
                // are replaced when overwriteIfExists is set and skipped otherwise. Files present
                // only in the destination are left alone. Only contents are copied, not timestamps
                // or attributes.
                if (!overwriteIfExists && File.Exists(destFile))
                    continue;
                using (FileStream inStream = File.OpenRead(file))
                using (FileStream outStream = File.Create(destFile))
                {
                    inStream.CopyTo(outStream);
                }
            }

            if (copySubDirs)
            {
                // Each subfolder keeps its own name under the destination, e.g. src\img goes to
                // dest\img.
                foreach (string dir in Directory.GetDirectories(sourceDirName))
                {
                    var destSub = Path.Combine(destDirName, Path.GetFileName(dir));
                    Copy(dir, destSub, copySubDirs, overwriteIfExists);
                }
            }
        }

        public static async Task CopyAsync(string sourceDirName, string destDirName, bool copySubDirs = true,
            bool overwriteIfExists = true, CancellationToken token = default)
        {
            if (!Directory.Exists(sourceDirName))
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: "
                                                     + sourceDirName);

            if (!Directory.Exists(destDirName))
                Directory.CreateDirectory(destDirName);

            var files = Directory.GetFiles(sourceDirName);
            foreach (string file in files)
            {
                var destFile = Path.Combine(destDirName, Path.GetFileName(file));
                if (!overwriteIfExists && File.Exists(destFile))
                    continue;
                using (FileStream inStream = File.OpenRead(file))
                using (FileStream outStream = File.Create(destFile))
                {
                    // 81920 bytes is the buffer size. Cancellation raises an
                    // OperationCanceledException, and files already copied stay in place.
                    await inStream.CopyToAsync(outStream, 81920, token).ConfigureAwait(false);
                }
            }

            if (copySubDirs)
            {
                foreach (string dir in Directory.GetDirectories(sourceDirName))
                {
                    var destSub = Path.Combine(destDirName, Path.GetFileName(dir));
                    await CopyAsync(dir, destSub, copySubDirs, overwriteIfExists, token).ConfigureAwait(false);
                }
            }
        }
    }
}
