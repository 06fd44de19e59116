/*
 * A file being opened, listed while the file list reads it.
 */
namespace Cydevex.RealNarrators.FileList
{
    public class FileOpeningInfo
    {
        public FileOpeningInfo(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }

        public string Name => System.IO.Path.GetFileName(FullPath);

        public override string ToString() => FullPath;
    }
}
