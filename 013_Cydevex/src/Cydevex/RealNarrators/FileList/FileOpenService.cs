/*
 * Opens presentations into the file list: folders give the presentations in them, a .ppt file is
 * converted into a .pptx beside it and a read-only file is replaced by a writable copy (each
 * after asking). The notes are read from the file (OpenXml), the animation blocks and thumbnails
 * through PowerPoint. Also reads the file list from a playlist and saves it into one: an .r3pl
 * playlist is XML and keeps each file's settings, an older .jpl/.pls playlist is one path a line.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.PptApp;
using Cydevex.RealNarrators.PptApp.Context;
using Cydevex.RealNarrators.PPTX;
using NLog;

namespace Cydevex.RealNarrators.FileList
{
    public class FileOpenService
    {
        private readonly RnFileList _fileList;
        private readonly PptApplication _pptApplication;
        private readonly IFileOpenMessageBoxService _messageBoxService;
        private readonly ILogger _logger;
        /// <summary>
        /// Null until the first thumbnail is made; from then on the thumbnails of every file go
        /// into that same temporary folder.
        /// </summary>
        private DirectoryInfo _thumbnailDirectory;

        public FileOpenService(RnFileList fileList, PptApplication pptApplication, IFileOpenMessageBoxService messageBoxService, ILogger logger)
        {
            _fileList = fileList;
            _pptApplication = pptApplication;
            _messageBoxService = messageBoxService;
            _logger = logger;
        }

        /// <summary>The files being opened now.</summary>
        public ObservableCollection<FileOpeningInfo> FilesOpeningInfo { get; } = new ObservableCollection<FileOpeningInfo>();

        /// <summary>Opens the files, and the presentations in the folders, into the file list.</summary>
        public async Task OpenFileAsync(string[] paths)
        {
            // Files open one after another, each folder's presentations in place of the folder; a
            // file that fails is logged by OpenAsync and does not stop the rest.
            foreach (var path in paths.SelectMany(Expand))
            {
                await OpenAsync(path, null).ConfigureAwait(false);
            }
        }

        /// <summary>Reads the slides of a listed file again.</summary>
        public void Reload(RnFile file)
        {
            // Slides are matched by position, not by slide id: with 5 listed slides and 3 read,
            // slides 0 to 2 are replaced and the last two removed, so the same collection is
            // updated in place for its listeners.
            var slides = ReadSlides(file.FullPath);
            for (var i = 0; i < slides.Count; i++)
            {
                if (i < file.RnSlides.Count) file.RnSlides[i] = slides[i];
                else file.RnSlides.Add(slides[i]);
            }
            while (file.RnSlides.Count > slides.Count) file.RnSlides.RemoveAt(file.RnSlides.Count - 1);
        }

        /// <summary>Opens the files of the playlist, with their settings, into the file list.</summary>
        public async Task ReadPlaylist(string path)
        {
            // The .r3pl test comes first; any other path is read as a plain list of paths.
            if (Rn3PlayListFileType.Rn3PlayList.IsSupported(path))
            {
                foreach (var entry in XDocument.Load(path).Root.Elements("File"))
                {
                    // The settings are applied before the file is added to the list, so the list's
                    // listeners see them already set; a missing or malformed attribute throws
                    // inside OpenAsync, which logs it and leaves that file out.
                    await OpenAsync((string)entry.Attribute("Path"), file =>
                    {
                        file.Language = KnownLanguage.FromCode((string)entry.Attribute("Language")) ?? RnFile.DefaultLanguage;
                        file.Duration = TimeSpan.Parse((string)entry.Attribute("Duration"));
                        file.BgmPath = (string)entry.Attribute("BgmPath");
                        file.BgmVolume = (int)entry.Attribute("BgmVolume");
                        file.Enable = (bool)entry.Attribute("Enable");
                    }).ConfigureAwait(false);
                }
                return;
            }

            string text;
            // Both CR and LF split lines, so CRLF endings leave empty pieces, which the filter
            // drops along with blank lines; each path is trimmed before opening.
            using (var stream = File.OpenRead(path)) text = stream.ReadAsText();
            foreach (var line in text.Split('\r', '\n').Where(x => x.Trim().Length > 0))
            {
                await OpenAsync(line.Trim(), null).ConfigureAwait(false);
            }
        }

        /// <summary>Saves the file list into a playlist; the kind follows the extension.</summary>
        public void SavePlaylist(string path)
        {
            // Only the RnPlayList type gets the one-path-a-line form; every other extension gets
            // XML, which keeps each file's settings.
            if (Rn3PlayListFileType.RnPlayList.IsSupported(path))
            {
                File.WriteAllLines(path, _fileList.Select(x => x.FullPath));
                return;
            }

            // Duration uses the "c" format that TimeSpan.Parse reads back; a null BgmPath is
            // written as an empty attribute and reads back as an empty string.
            new XDocument(new XElement("PlayList", _fileList.Select(x => new XElement("File",
                new XAttribute("Path", x.FullPath),
                new XAttribute("Language", x.Language.Culture.Name),
                new XAttribute("Duration", x.Duration.ToString("c")),
                new XAttribute("BgmPath", x.BgmPath ?? ""),
                new XAttribute("BgmVolume", x.BgmVolume),
                new XAttribute("Enable", x.Enable))))).Save(path);
        }

        private static IEnumerable<string> Expand(string path)
        {
            // A path that is not a folder goes on unchanged, even if no such file exists, and Open
            // deals with it; a folder gives only its own presentation files, not those in
            // subfolders, sorted by path.
            if (!Directory.Exists(path)) return new[] { path };
            return Directory.GetFiles(path).Where(x => PptxDocumentType.IsSupported(x) || PptDocumentType.IsSupported(x)).OrderBy(x => x);
        }

        private async Task OpenAsync(string path, Action<RnFile> settings)
        {
            // The entry stays in FilesOpeningInfo while the file is read and is removed in
            // finally, whether the file opened, was skipped or failed.
            var info = new FileOpeningInfo(path);
            FilesOpeningInfo.Add(info);
            try
            {
                // The file reading and PowerPoint work run on the thread pool; a null result means
                // the file was skipped.
                var file = await Task.Run(() => Open(path)).ConfigureAwait(false);
                if (file == null) return;
                settings?.Invoke(file);
                _fileList.Add(file);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Failed to open {0}.", path);
            }
            finally
            {
                FilesOpeningInfo.Remove(info);
            }
        }

        /// <summary>
        /// Returns null when the file is missing or not a presentation, or when the user declines a
        /// question; otherwise a new file with its slides read.
        /// </summary>
        private RnFile Open(string path)
        {
            if (!File.Exists(path))
            {
                _logger.Warn("File not found {0}.", path);
                return null;
            }

            // Conversion comes before the .pptx test so a converted .ppt passes it; from here on
            // the method works on the new .pptx path.
            if (PptDocumentType.IsSupported(path))
            {
                if (!_messageBoxService.ConfirmConvert()) return null;
                var converted = path.AsFileInfo().GetOtherExtension(".pptx").EnsureNotExists().FullName;
                _pptApplication.Copy(path, converted);
                path = converted;
            }

            if (!PptxDocumentType.IsSupported(path))
            {
                _logger.Info("Not a presentation {0}.", path);
                return null;
            }

            // A read-only file gets a copy with "-copy" added to its name; setting its attributes
            // to Normal makes the copy writable, and the list then holds the copy's path.
            if (new FileInfo(path).IsReadOnly)
            {
                if (!_messageBoxService.ConfirmCreateWritable()) return null;
                var copy = path.AsFileInfo().GetAppendSuffix("-copy").EnsureNotExists();
                File.Copy(path, copy.FullName);
                File.SetAttributes(copy.FullName, FileAttributes.Normal);
                path = copy.FullName;
            }

            var file = new RnFile(path);
            foreach (var slide in ReadSlides(path)) file.RnSlides.Add(slide);
            return file;
        }

        private IReadOnlyList<RnSlide> ReadSlides(string path)
        {
            IReadOnlyList<SlideNote> notes;
            // The notes come from the file itself, and the document is closed before PowerPoint
            // opens the same path.
            using (var document = Pptx.OpenRead(path))
            {
                notes = document.GetSlideNotes();
            }

            var slides = new List<RnSlide>();
            using (var presentation = new PptPresentation(path, _pptApplication))
            {
                foreach (var note in notes)
                {
                    var editor = presentation.GetSlideEditor(note.SlideId);
                    // Slide numbers count from 1 in the order the notes were read; a slide with no
                    // note gets an empty text.
                    slides.Add(new RnSlide(note.SlideId, slides.Count + 1, note.Note ?? "", editor.GetEffectInfoBlocks(), GetThumbnail(editor, note.SlideId)));
                }
            }
            return slides;
        }

        private string GetThumbnail(PptApp.Edit.SlideReader reader, uint slideId)
        {
            try
            {
                // The folder is made on the first call and reused; a failure in making it is
                // caught below like a failed thumbnail.
                _thumbnailDirectory ??= DirectoryService.TempDirectory.CreateDirectoryFor("thumbnail", false);
                return reader.GetThumbnail(_thumbnailDirectory, slideId);
            }
            catch (Exception e)
            {
                // A slide without a picture is still listed.
                _logger.Warn(e, "No thumbnail for slide {0}.", slideId);
                return null;
            }
        }
    }
}
