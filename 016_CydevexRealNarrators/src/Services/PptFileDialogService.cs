/*
 * Wraps the shared dialog builders in static async calls that pick PowerPoint files, a folder, a
 * playlist to read, or a playlist path to save. Each call builds a new dialog and returns its
 * result directly, except SelectFile, which never returns null.
 */
using System.Linq;
using System.Threading.Tasks;
using NLog;
using Cydevex.RealNarrators.Properties;

namespace Cydevex.RealNarrators.Services
{
    internal static class PptFileDialogService
    {
        private static readonly ILogger _logger;

        public static async Task<string[]> SelectFile()
        {
            // Offers two filters: the pptx document type and *.ppt. ConfigureAwait(false) means
            // the code after the await is not forced back onto the calling thread.
            var result = await CommonOpenFileDialogBuilder.CreateSelectMultiFile()
                .AddExtension(PptxDocumentType.Name, PptxDocumentType.FilterPart)
                .AddExtension(PptDocumentType.Name, "*.ppt")
                .SelectFiles().ConfigureAwait(false);
            // A null result, as when the user cancels, becomes an empty array, so callers can loop
            // over it without a null check.
            return result?.ToArray() ?? new string[0];
        }

        public static async Task<string> SelectFolder()
        {
            var result = await CommonOpenFileDialogBuilder.CreateSelectFolder().SelectFolder().ConfigureAwait(false);
            return result;
        }

        public static async Task<string> ReadPlaylist()
        {
            // Three filters are added in this order: the Rn3 playlist type, the older playlist
            // type, and the combined entry.
            var result = await CommonOpenFileDialogBuilder.CreateSelectSingleFile()
                .AddExtension(Rn3PlayListFileType.Rn3PlayList.Name, Rn3PlayListFileType.Rn3PlayList.FilterPart)
                .AddExtension(Rn3PlayListFileType.RnPlayList.Name, Rn3PlayListFileType.RnPlayList.FilterPart)
                .AddExtension(Rn3PlayListFileType.AllName, Rn3PlayListFileType.AllFilterPart)
                .SelectFile().ConfigureAwait(false);
            return result;
        }

        public static async Task<string> SavePlaylist()
        {
            // Saves under the Rn3 playlist extension by default, with a starting name taken from
            // resources.
            var result = await CommonSaveFileDialogBuilder.CreateDefault()
                .AddExtension(Rn3PlayListFileType.Rn3PlayList.Name, Rn3PlayListFileType.Rn3PlayList.FilterPart)
                .AddExtension(Rn3PlayListFileType.RnPlayList.Name, Rn3PlayListFileType.RnPlayList.FilterPart)
                .AddDefaultFileName(Resources.PptFileDialogService_SaveDefaultFileName)
                .AddDefaultExtension(Rn3PlayListFileType.Rn3PlayList.DefaultExtension)
                .SaveFile().ConfigureAwait(false);
            return result;
        }
    }
}
