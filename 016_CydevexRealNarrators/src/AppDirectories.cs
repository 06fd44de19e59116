/*
 * The program's folders (006's static DirectoryService) as the IDirectoryService that 009's
 * EmbedService and 014's EncodingService take from the container.
 */
using System.IO;

namespace Cydevex.RealNarrators
{
    internal sealed class AppDirectories : IDirectoryService
    {
        public DirectoryInfo ExeDirectory => DirectoryService.ExeDirectory;
        public DirectoryInfo RoamingDirectory => DirectoryService.RoamingDirectory;
        public DirectoryInfo LocalDirectory => DirectoryService.LocalDirectory;
        public DirectoryInfo TempDirectory => DirectoryService.TempDirectory;
    }
}
