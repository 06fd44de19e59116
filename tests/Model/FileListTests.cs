/*
 * The open-file model: presentations opened into the file list, with the slide duration of the
 * slide-show setting, and kept in playlists, the file and slide choice moving and stopping at
 * the ends, and the rules under them.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Cydevex.RealNarrators.FileList;
using Cydevex.RealNarrators.PptApp;
using Cydevex.RealNarrators.Properties;
using NLog;
using Xunit;

namespace Cydevex.RealNarrators.Tests.Model
{
    public class FileListTests
    {
        /// <summary>
        /// Scripted answers for the open service's questions: Yes decides the answers, and Asked
        /// counts only the convert, writable-copy and reload questions.
        /// </summary>
        internal class Answers : IFileOpenMessageBoxService
        {
            public bool Yes { get; set; }
            public int Asked { get; private set; }
            public bool ConfirmConvert() { Asked++; return Yes; }
            public bool ConfirmCreateWritable() { Asked++; return Yes; }
            public bool ConfirmDecrypt() => false;
            public string GetDecryptPassword() => null;
            public void FileDecryptFailed() { }
            public bool ConfirmReload(RnFile file) { Asked++; return Yes; }
            public bool ConfirmLoad(string file) => Yes;
            public bool ConfirmRemove(RnFile file) => Yes;
        }

        /// <summary>
        /// Shared with NoteTests; each call builds a fresh service over the given list, answering
        /// no unless Answers is passed in.
        /// </summary>
        internal static FileOpenService OpenService(RnFileList list, Answers answers = null) =>
            new FileOpenService(list, new PptApplication(), answers ?? new Answers(), LogManager.CreateNullLogger());

        [Fact]
        public async Task FolderIsOpenedIntoTheListAndAPlaylistKeepsTheFilesAndTheirSettings()
        {
            var dir = TestPresentation.NewDirectory();
            TestPresentation.Create(dir, "<VK1000>はじめに<SAnime1>つぎ", "二枚目");
            var list = new RnFileList(null);
            var service = OpenService(list);
            // The default settings object is shared by the whole program, so Reload in the finally
            // block undoes the changed duration whatever the open does.
            var settings = ApplicationSlideShowSettings.Default;
            settings.DefaultDuration = TimeSpan.FromSeconds(7);

            try
            {
                await service.OpenFileAsync(new[] { dir.FullName });
            }
            finally
            {
                settings.Reload();
            }

            var file = Assert.Single(list);
            // The file still has 7 seconds after Reload, so the duration is taken from the
            // settings when the file is opened.
            Assert.Equal(TimeSpan.FromSeconds(7), file.Duration);
            // Slide ids start at 256, the lowest id the Open XML format allows for a slide; slide
            // numbers count from 1, and notes keep their tags.
            Assert.Equal(new[] { (256u, 1, "<VK1000>はじめに<SAnime1>つぎ"), (257u, 2, "二枚目") },
                file.RnSlides.Select(x => (x.SlideId, x.SlideNumber, x.Note)));
            Assert.Single(file.RnSlides[0].EffectInfos);
            // Nothing is left pending once OpenFileAsync has finished.
            Assert.Empty(service.FilesOpeningInfo);

            // Every field changed here must come back from the playlist, and an RnSlides.Count of
            // 2 shows that the slides were read again from the file.
            file.Language = KnownLanguage.英語;
            file.BgmPath = "/bgm.mp3";
            file.BgmVolume = 30;
            file.Duration = TimeSpan.FromSeconds(8);
            file.Enable = false;
            var playlist = Path.Combine(dir.FullName, "list.r3pl");
            service.SavePlaylist(playlist);

            var read = new RnFileList(null);
            await OpenService(read).ReadPlaylist(playlist);
            var again = Assert.Single(read);
            Assert.Equal((file.FullPath, KnownLanguage.英語, "/bgm.mp3", 30, TimeSpan.FromSeconds(8), false, 2),
                (again.FullPath, again.Language, again.BgmPath, again.BgmVolume, again.Duration, again.Enable, again.RnSlides.Count));
        }

        [Fact]
        public async Task OldPlaylistIsOnePathALineAndMissingFilesAreSkipped()
        {
            var dir = TestPresentation.NewDirectory();
            var path = TestPresentation.Create(dir, "a");
            var playlist = Path.Combine(dir.FullName, "list.jpl");
            // The old form holds a blank line and a path to a file that does not exist; both must
            // be skipped.
            File.WriteAllLines(playlist, new[] { path, "", Path.Combine(dir.FullName, "gone.pptx") });
            var list = new RnFileList(null);

            await OpenService(list).ReadPlaylist(playlist);
            // Saving under the .jpl name writes the old form back, now holding only the one file
            // that was found.
            OpenService(list).SavePlaylist(playlist);

            Assert.Equal(path, Assert.Single(list).FullPath);
            Assert.Equal(new[] { path }, File.ReadAllLines(playlist));
        }

        [Fact]
        public async Task PptIsConvertedAndReadOnlyFileCopiedOnlyWhenTheUserAgrees()
        {
            var dir = TestPresentation.NewDirectory();
            // The presentation is renamed to .ppt so the open must go through conversion.
            var ppt = Path.ChangeExtension(TestPresentation.Create(dir, "a"), ".ppt");
            File.Move(Path.Combine(dir.FullName, "slides.pptx"), ppt);
            var list = new RnFileList(null);
            var answers = new Answers();

            // Answers start at no, so the conversion is declined: nothing is added and no .pptx
            // appears.
            await OpenService(list, answers).OpenFileAsync(new[] { ppt });
            Assert.Empty(list);
            Assert.False(File.Exists(Path.ChangeExtension(ppt, ".pptx")));

            answers.Yes = true;
            await OpenService(list, answers).OpenFileAsync(new[] { ppt });
            Assert.Equal(Path.ChangeExtension(ppt, ".pptx"), Assert.Single(list).FullPath);

            // The converted file is made read-only; opening it asks for a writable copy, which
            // lands beside it as slides-copy.pptx.
            var readOnly = new FileInfo(Path.ChangeExtension(ppt, ".pptx")) { IsReadOnly = true };
            await OpenService(list, answers).OpenFileAsync(new[] { readOnly.FullName });
            Assert.Equal(Path.Combine(dir.FullName, "slides-copy.pptx"), list[1].FullPath);
            // Three questions in all: the declined conversion, the accepted one and the writable
            // copy.
            Assert.Equal(3, answers.Asked);
        }

        [Fact]
        public async Task FileAndSlideChoiceMoveAndStopAtTheEnds()
        {
            var dir = TestPresentation.NewDirectory();
            var path = TestPresentation.Create(dir, "1", "2", "3");
            var list = new RnFileList(null);
            var files = new FileSelectionService(list);
            var slides = new SlideSelectionService(files);
            // The same path opened twice gives two list entries, enough to test moving between
            // files.
            await OpenService(list).OpenFileAsync(new[] { path, path });
            int index = -2;
            files.SelectedFileIndex.Subscribe(x => index = x);

            Assert.Same(list[0], files.SelectedFile.Value);
            // Relative moves clamp instead of wrapping: -1 from file 0 stays at 0, and +5 stops at
            // the last index, 1.
            files.SelectRelativeFile(-1);
            Assert.Equal(0, index);
            files.SelectRelativeFile(5);
            Assert.Equal(1, index);

            Assert.Equal(1, slides.SelectedSlide.Value.SlideNumber);
            // Slides clamp the same way over three slides: +10 from 1 gives 3, -1 gives 2, and -10
            // stops at 1; SelectSlideNumber takes the 1-based number.
            slides.SelectRelativeSlide(10);
            Assert.Equal(3, slides.SelectedSlide.Value.SlideNumber);
            slides.SelectRelativeSlide(-1);
            Assert.Equal(2, slides.SelectedSlide.Value.SlideNumber);
            slides.SelectRelativeSlide(-10);
            Assert.Equal(1, slides.SelectedSlide.Value.SlideNumber);
            slides.SelectSlideNumber(3);
            Assert.Equal(3, slides.SelectedSlide.Value.SlideNumber);
        }

        [Fact]
        public async Task CancelledChoiceStaysAndRemovedFileGivesItsPlaceToTheNext()
        {
            var path = TestPresentation.Create(TestPresentation.NewDirectory(), "1", "2");
            var list = new RnFileList(null);
            var files = new FileSelectionService(list);
            var slides = new SlideSelectionService(files);
            await OpenService(list).OpenFileAsync(new[] { path, path, path });
            // Both handlers cancel every change, so SelectFile and SelectSlideAsync report false
            // and the first file's first slide stays chosen.
            files.FileSelecting += (s, e) => e.Cancel = true;
            slides.SlideSelecting += (s, e) => e.Cancel = true;
            var second = list[1];

            Assert.False(files.SelectFile(second));
            Assert.False(await slides.SelectSlideAsync(second.RnSlides[1]));
            Assert.Same(list[0].RnSlides[0], slides.SelectedSlide.Value);

            // Removing the chosen file moves the choice to the file that takes its index, even
            // with the cancelling handlers in place; clearing the list leaves nothing chosen.
            list.RemoveAt(0);
            Assert.Same(second, files.SelectedFile.Value);
            Assert.Same(second.RnSlides[0], slides.SelectedSlide.Value);
            list.Clear();
            Assert.Null(files.SelectedFile.Value);
            Assert.Null(slides.SelectedSlide.Value);
        }

        [Fact]
        public void RelatedFilesStopAtTheEndsOrGoRoundAndRangesKeepSlideOrder()
        {
            var list = new RnFileList(null) { new RnFile("/a.pptx"), new RnFile("/b.pptx") };
            // GetRelatedItem returns null past the end or for a file not in the list;
            // GetRelatedItemLoop wraps, so +1 from the last gives the first and -1 from the first
            // gives the last.
            Assert.Same(list[1], list.GetRelatedItem(list[0], 1));
            Assert.Null(list.GetRelatedItem(list[1], 1));
            Assert.Same(list[0], list.GetRelatedItemLoop(list[1], 1));
            Assert.Same(list[1], list.GetRelatedItemLoop(list[0], -1));
            Assert.Null(list.GetRelatedItem(new RnFile("/c.pptx"), 1));

            var file = list[0];
            // Slides are added in file order 300, 256, 280, which is not id order.
            foreach (var id in new uint[] { 300, 256, 280 }) file.RnSlides.Add(new RnSlide(id, file.RnSlides.Count + 1, "", null, null));
            var range = new RnSlideRange(file);
            // Selection follows the file's slide order, not the order of adding: 280 then 300
            // gives 300, 280.
            range.AddSelection(280);
            range.AddSelection(300);
            Assert.Equal(new uint[] { 300, 280 }, range.SlideIds);
            range = new RnSlideRange(file);
            // SelectAllFrom takes the given slide and every one after it in file order, here 256
            // and 280.
            range.SelectAllFrom(256);
            Assert.Equal(new uint[] { 256, 280 }, range.SlideIds);
            Assert.Equal(new uint[] { 300, 256, 280 }, RnSlideRange.All(file).SlideIds);
        }
    }
}
