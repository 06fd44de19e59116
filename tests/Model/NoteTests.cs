/*
 * Notes written back into a .pptx: a note edited and saved through the note editor's service
 * (the file watcher asks about an outside write, not about the save), every tag deleted from
 * a file's notes as the appendix tool does it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Cydevex.RealNarrators.Edit;
using Cydevex.RealNarrators.FileList;
using Cydevex.RealNarrators.Files;
using Cydevex.RealNarrators.PPTX;
using Cydevex.RealNarrators.PPTX.Reader;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Tags;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Hitachi;
using Cydevex.RealNarrators.Voices.Ms.Empty;
using Cydevex.RealNarrators.Voices.SAPI;
using Unity;
using Xunit;

namespace Cydevex.RealNarrators.Tests.Model
{
    public class NoteTests
    {
        /// <summary>
        /// Reports no Hitachi or SAPI voices, so a TagList can be built without any speech engine
        /// present.
        /// </summary>
        internal class NoVoices : IHitachiVoiceInfo, ISapiVoices
        {
            public IHitachiConfig Config => null;
            public bool IsV3FileAvailable => false;
            public HitachiVoice[] V3AvailableVoice { get; } = Array.Empty<HitachiVoice>();
            public bool IsV4FileAvailable => false;
            public HitachiVoice[] V4AvailableVoice { get; } = Array.Empty<HitachiVoice>();
            public IReadOnlyCollection<IVoice> Voices { get; } = Array.Empty<IVoice>();

            public static TagList TagList() => new TagList(new NoVoices(), new NoVoices(), new EmptyMsspVoices(), new EmptyWrtVoices());
        }

        /// <summary>Keeps what is posted until the test runs it, as the program's busy UI thread does.</summary>
        internal class Posts : SynchronizationContext
        {
            public BlockingCollection<Action> Queue { get; } = new BlockingCollection<Action>();

            /// <summary>
            /// Each posted callback is queued instead of run, so the test decides when the file
            /// watcher's work happens.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => Queue.Add(() => d(state));
        }

        [Fact]
        public async Task EditedNoteIsSavedIntoTheFileAndBecomesTheOriginal()
        {
            var path = TestPresentation.Create(TestPresentation.NewDirectory(), "一枚目", "二枚目");
            var list = new RnFileList(null);
            var files = new FileSelectionService(list);
            var slides = new SlideSelectionService(files);
            var service = new NoteEditService(files, slides, null, null, null, null, NLog.LogManager.CreateNullLogger());
            NoteEditService.ResetText reset = null;
            // Keeps the latest original text pushed, together with whether a slide change caused
            // it.
            service.OriginalSlideText.Subscribe(x => reset = x);
            await FileListTests.OpenService(list).OpenFileAsync(new[] { path });
            var (answers, posts, context) = (new FileListTests.Answers(), new Posts(), SynchronizationContext.Current);
            // The watcher is built while Posts is current, so its callbacks go to the queue; the
            // previous context is put back at once so nothing else the test does is posted there.
            SynchronizationContext.SetSynchronizationContext(posts);
            using var watching = new FileWatchingService(list, FileListTests.OpenService(list, answers), answers);
            SynchronizationContext.SetSynchronizationContext(context);
            // Moving to the second slide publishes its note as the new original with SlideChanged
            // true.
            slides.SelectRelativeSlide(1);
            Assert.Equal(("二枚目", true), (reset.Text, reset.SlideChanged));

            service.SetCurrentText("<VS3>書き換えた");
            service.SetModified(true);
            Assert.True(service.IsTextChanged.Value);
            // Saving writes the note into the .pptx, clears the changed flag and republishes the
            // saved text as the original, this time with SlideChanged false.
            service.Save();

            Assert.False(service.IsTextChanged.Value);
            Assert.Equal(("<VS3>書き換えた", false), (reset.Text, reset.SlideChanged));
            Assert.Equal("<VS3>書き換えた", slides.SelectedSlide.Value.Note);
            using (var doc = RealNarrators.PPTX.Pptx.OpenRead(path))
            {
                Assert.Equal(new[] { "一枚目", "<VS3>書き換えた" }, doc.GetSlideNotes().Select(x => x.Note));
            }

            // The watcher sees the save and asks nothing; an outside write (a later write time) is asked about.
            Assert.True(posts.Queue.TryTake(out var seen, 5000));
            // Runs the callback the watcher posted for the save; it must ask nothing, leaving
            // Asked at 0.
            seen();
            Assert.Equal(0, answers.Asked);
            // Rewriting the file with a write time one second later looks like an outside change;
            // posted callbacks are then run until one asks or none comes within five seconds.
            File.WriteAllBytes(path, File.ReadAllBytes(path));
            File.SetLastWriteTimeUtc(path, DateTime.UtcNow.AddSeconds(1));
            while (answers.Asked == 0 && posts.Queue.TryTake(out var post, 5000)) post();
            Assert.Equal(1, answers.Asked);
        }

        [Fact]
        public void DictionaryEntryIsAskedForTheVoiceTheTagsBeforeTheSelectionChoose()
        {
            // The voice provider is borrowed from the playback tests.
            var (provider, ms, _) = Playback.VoiceSettingsTests.Provider();
            var files = new FileSelectionService(new RnFileList(null));
            var service = new NoteEditService(files, new SlideSelectionService(files), null, provider, null, ms, NLog.LogManager.CreateNullLogger());
            RequestAddDictionaryEventArgs asked = null;
            service.RequestAddDictionary += (s, e) => asked = e;
            // The registration service opens the dictionary for that voice: a Microsoft voice's is its language's simple one.
            var manage = new DictionaryManagement();
            var container = new UnityContainer();
            container.RegisterInstance(manage);
            // The registration service is constructed and then dropped; constructing it is enough
            // for it to act on RequestAddDictionary, using the DictionaryManagement it finds in
            // the container.
            new DictionaryRegistrationService(service, container, null, NLog.LogManager.CreateNullLogger());

            const string note = "はい<SVChangeZira>hello world";
            // The segment is "world" at offset 22: 2 characters of はい, 14 of the tag and 6 of
            // "hello ".
            service.RegisterSelection(new StringSegment(note, note.IndexOf("world"), 5));

            // The voice is the one set by the tag before the selection, Zira on SAPI.
            Assert.Equal(("world", EngineType.Sapi, "Zira"), (asked.Text, asked.Voice.EngineType, asked.Voice.IdName));
            Assert.Equal("Simple en world", manage.Added);
        }

        [Fact]
        public void TagsAreDeletedFromEveryNoteOfAFile()
        {
            // The second note checks that a caption keeps only the text before <SC/>, so 読み is
            // dropped along with the tags.
            var path = TestPresentation.Create(TestPresentation.NewDirectory(), "<VS3>はじめ<SPause2>に<SAnime1>つぎ", "<SCaption>よみ<SC/>読み</SCaption>");
            var tagList = NoVoices.TagList();

            using (var doc = PptxEditor.OpenWrite(path))
            {
                foreach (var slideId in doc.GetSlideIds().ToList())
                {
                    var note = RealNarrators.PPTX.Pptx.GetSlideNote(doc, slideId.Id.Value);
                    PptxEditor.EditNote(doc, slideId.Id.Value, tagList.DeleteAllTags(note.Note));
                }
                doc.Save();
            }

            using (var doc = RealNarrators.PPTX.Pptx.OpenRead(path))
            {
                // The pause and animation tags go with the voice tag, so the first note becomes
                // はじめにつぎ.
                Assert.Equal(new[] { "はじめにつぎ", "よみ" }, doc.GetSlideNotes().Select(x => x.Note));
            }
        }
    }
}
