/*
 * Asks where to save audio, using the current encoding codec for the file filter and the default
 * extension. It remembers the chosen locations in instance fields, so the next dialog from this
 * service starts near them. Choosing a slide range is handed straight to SlideRangeDialogService.
 */
using System.Threading.Tasks;
using Microsoft.WindowsAPICodePack.Dialogs;
using Cydevex.RealNarrators.Audio.Encoding;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.Views;
using NLog;
using System.IO;

namespace Cydevex.RealNarrators.Services
{
    internal class AudioSaveDialogService
    {
        private readonly MainView _mainView;
        private readonly ILogger _logger;
        private readonly IEncodingSetting _encodingSetting;
        /// <summary>
        /// Folder of the last chosen save file, and parent folder of the last chosen output folder.
        /// Both stay null until a dialog returns a path.
        /// </summary>
        private string _lastSelectedFileDir;
        private string _lastSelectedDir;

        public AudioSaveDialogService(IEncodingSetting encodingSetting, MainView mainView, ILogger logger)
        {
            _mainView = mainView;
            _logger = logger;
            _encodingSetting = encodingSetting;
        }

        public async Task<string> SelectAudioPath(string defName)
        {
            // The default name loses its extension, so "intro.pptx" becomes "intro", and the
            // codec's extension is set as the default instead.
            var selectedPath = await CommonSaveFileDialogBuilder.CreateDefault()
                .AddExtension(_encodingSetting.Codec.GetDisplayName(), _encodingSetting.Codec.GetExtension())
                .AddDefaultFileName(Path.GetFileNameWithoutExtension(defName))
                .AddDefaultExtension(_encodingSetting.Codec.GetExtension())
                .AddInitialDirectory(_lastSelectedFileDir)
                .SaveFile().ConfigureAwait(false);

            if (selectedPath.HasContent())
            {
                // Because of ConfigureAwait(false), this field update may run off the UI thread.
                _lastSelectedFileDir = selectedPath.AsFileInfo().DirectoryName;
            }

            return selectedPath;
        }

        public async Task<string> SelectAudioFolderPath()
        {
            var selectedPath = await CommonOpenFileDialogBuilder.CreateSelectFolder()
                .AddInitialDirectory(_lastSelectedDir)
                .SelectFolder().ConfigureAwait(false);

            if (selectedPath.HasContent())
            {
                // Stores the parent of the chosen folder, so picking C:\Out\Audio makes the next
                // dialog start in C:\Out. A drive root has no parent, so the path itself is kept.
                _lastSelectedDir = selectedPath.AsDirectoryInfo().Parent?.FullName ?? selectedPath;
            }

            return selectedPath;
        }

        public async Task<RnSlideRange> SelectSlideRange(RnFile file)
        {
            return await SlideRangeDialogService.SelectSlideRange(file).ConfigureAwait(false);
        }
    }
}
