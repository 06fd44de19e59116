/*
 * The real-time slide show: each slide's note split and turned into embed info as
 * PresentingService does, then RtSlideShowNarrationIterator asked at the positions the slide-show
 * player reports: what is spoken there and what was spoken before it; and a whole real-time show
 * started through PresentingService on the PowerPoint stand-in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Cydevex.RealNarrators.FileList;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.PptApp;
using Cydevex.RealNarrators.PptApp.Playback;
using Cydevex.RealNarrators.Presenting;
using Cydevex.RealNarrators.Presenting.RealTime;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.Tests.Model;
using Cydevex.RealNarrators.Tests.Playback;
using Cydevex.RealNarrators.Tests.Text;
using Cydevex.RealNarrators.TextProcessing;
using NLog;
using Xunit;

namespace Cydevex.RealNarrators.Tests.Presenting
{
    /// <summary>
    /// The notes here use &lt;SAnime1&gt;, which ties the text after it to the slide's first
    /// animation, and &lt;SAnime0&gt;, after which the text goes to the slide end.
    /// </summary>
    public class NarrationOrderTests
    {
        /// <summary>
        /// The read text of each reading, so that readings can be compared by value.
        /// </summary>
        private static string[] Reads(System.Collections.Generic.IEnumerable<IReadingInfo> infos) => infos.Select(x => x.Read).ToArray();

        [Fact]
        public async Task EachPositionSpeaksItsPartOfTheSplitNoteAfterWhatCameBefore()
        {
            var list = new RnFileList(null);
            // Two slides; the first note has text before, between and after the animation tags.
            var path = TestPresentation.Create(TestPresentation.NewDirectory(), "はじめに<SAnime1>アニメのあと<SAnime0>おわり", "二枚目");
            await FileListTests.OpenService(list).OpenFileAsync(new[] { path });
            var splitter = TextSplitterTests.Splitter();
            var infos = new System.Collections.Generic.List<SlideEmbedInfo>();
            // One SlideEmbedInfo per slide in file order, each built from the slide's split note
            // and its effect infos.
            foreach (var slide in list.Single().RnSlides)
            {
                infos.Add(EmbedInfoFactory.Create(slide, await splitter.Split(slide.Note, CancellationToken.None), slide.EffectInfos));
            }
            var iterator = new RtSlideShowNarrationIterator(infos);

            // On slide 256 before any click, only the slide-start text is spoken, and no
            // after-animation text belongs there.
            var start = new SlideShowPosition(256, 0, 1, false);
            Assert.Equal(new[] { "はじめに" }, Reads(iterator.GetSlideStart(start).GetReadingInfos()));
            Assert.Null(iterator.GetAfterAnimation(start));
            // After the first click on slide 256 there is no slide-start or with-animation
            // narration; the after-animation narration carries the text before it as its previous
            // readings.
            var click = new SlideShowPosition(256, 1, 1, false);
            Assert.Null(iterator.GetSlideStart(click));
            Assert.Null(iterator.GetWithAnimation(click));
            var after = iterator.GetAfterAnimation(click);
            Assert.Equal(new[] { "アニメのあと" }, Reads(after.GetReadingInfos()));
            Assert.Equal(new[] { "はじめに" }, Reads(after.GetPreviousReadingInfos()));
            // The end of slide 256 speaks the text after <SAnime0>.
            Assert.Equal(new[] { "おわり" }, Reads(iterator.GetSlideEnd(click).GetReadingInfos()));

            // On moving to slide 257, the previous readings are all three parts of slide 256, in
            // order.
            var next = iterator.GetSlideStart(new SlideShowPosition(257, 0, 0, true));
            Assert.Equal(new[] { "二枚目" }, Reads(next.GetReadingInfos()));
            Assert.Equal(new[] { "はじめに", "アニメのあと", "おわり" }, Reads(next.GetPreviousReadingInfos()));
            // An id that has no slide gives null.
            Assert.Null(iterator.GetSlideStart(new SlideShowPosition(999, 0, 0, true)));
        }

        /// <summary>
        /// Records when the show opens and closes captions rather than showing a window; the
        /// handlers are attached to each context it is given.
        /// </summary>
        private sealed class CaptionWindow : ISlideShowCaptionService
        {
            public readonly List<string> Events = new List<string>();

            /// <summary>
            /// Returns a finished task at once, so the show does not wait on it.
            /// </summary>
            public Task ShowCaption(ISlideShowContext ctx)
            {
                ctx.ShowCaption += (sender, hwnd) => Events.Add("show");
                ctx.CloseCaption += (sender, e) => Events.Add("close");
                return Task.CompletedTask;
            }
        }

        [Fact]
        public async Task ARealTimeShowWhoseNarrationsEndAtOnceRunsEveryStepToTheEnd()
        {
            var list = new RnFileList(null);
            var files = new FileSelectionService(list);
            await FileListTests.OpenService(list).OpenFileAsync(new[] { TestPresentation.Create(TestPresentation.NewDirectory(), "はじめに<SAnime1>アニメのあと<SAnime0>おわり", "二枚目", "三枚目") });
            var app = new PptApplication();
            var steps = new List<string>();
            // Slide changes and animation builds are logged in the order the show raises them.
            app.Application.SlideShowNextSlide += wn => steps.Add("slide " + wn.View.Slide.SlideID);
            app.Application.SlideShowNextBuild += wn => steps.Add("build");
            var captions = new CaptionWindow();
            var (voices, provider) = VoiceServiceTests.Service();
            // Default is shared, so the mode set here is undone by Reload in finally.
            var settings = ApplicationSlideShowSettings.Default;
            settings.SlideShowMode = SlideShowMode.RealTime;
            // The caption settings hold WPF types and cannot be made here: without them each narration
            // fails at once, as playback does without an audio device.
            var service = new PresentingService(list, files, new SlideSelectionService(files), settings, app, TextSplitterTests.Splitter(),
                null, null, null, captions, voices, provider, PlayerSettings.Default, new BgmPlaybackService(), LogManager.CreateNullLogger());
            try
            {
                var show = service.StartFirst(null, CancellationToken.None);
                // The show must end within 30 s; otherwise WhenAny returns the delay task and the
                // assert fails instead of hanging.
                Assert.Same(show, await Task.WhenAny(show, Task.Delay(TimeSpan.FromSeconds(30))));
            }
            finally
            {
                // Reload runs even when the show fails, so the changed mode does not leak into
                // other tests through the shared Default.
                settings.Reload();
            }

            // The one click effect of slide 256 gives one build, and the show passes through every
            // slide once.
            Assert.Equal(new[] { "slide 256", "build", "slide 257", "slide 258" }, steps);
            // One caption session covers the whole show.
            Assert.Equal(new[] { "show", "close" }, captions.Events);
        }

        [Fact]
        public async Task ALoopingShowOfOnlyDisabledFilesEnds()
        {
            var list = new RnFileList(null);
            var files = new FileSelectionService(list);
            await FileListTests.OpenService(list).OpenFileAsync(new[] { TestPresentation.Create(TestPresentation.NewDirectory(), "はじめに") });
            // The only file is disabled, so a looping show has nothing to play and must still end.
            list.Single().Enable = false;
            var (voices, provider) = VoiceServiceTests.Service();
            var settings = ApplicationSlideShowSettings.Default;
            settings.LoopSlideShow = true;
            var service = new PresentingService(list, files, new SlideSelectionService(files), settings, new PptApplication(), TextSplitterTests.Splitter(),
                null, null, null, new CaptionWindow(), voices, provider, PlayerSettings.Default, new BgmPlaybackService(), LogManager.CreateNullLogger());
            try
            {
                // Task.Run lets the 10 s timeout also cover any work StartAll does before it
                // returns its task.
                var show = Task.Run(() => service.StartAll(null, CancellationToken.None));
                Assert.Same(show, await Task.WhenAny(show, Task.Delay(TimeSpan.FromSeconds(10))));
            }
            finally
            {
                settings.Reload();
            }
        }
    }
}
