/*
 * The real-time slide show's narration order (J15): each slide's note split and turned into embed
 * info as PresentingService does, then RtSlideShowNarrationIterator asked at the positions the
 * slide-show player reports: what is spoken there and what was spoken before it.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Cydevex.RealNarrators.PptApp.Playback;
using Cydevex.RealNarrators.Presenting.RealTime;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.Tests.Model;
using Cydevex.RealNarrators.Tests.Text;
using Cydevex.RealNarrators.TextProcessing;
using Xunit;

namespace Cydevex.RealNarrators.Tests.Presenting
{
    public class NarrationOrderTests
    {
        private static string[] Reads(System.Collections.Generic.IEnumerable<IReadingInfo> infos) => infos.Select(x => x.Read).ToArray();

        [Fact]
        public async Task EachPositionSpeaksItsPartOfTheSplitNoteAfterWhatCameBefore()
        {
            var list = new RnFileList(null);
            var path = TestPresentation.Create(TestPresentation.NewDirectory(), "はじめに<SAnime1>アニメのあと<SAnime0>おわり", "二枚目");
            await FileListTests.OpenService(list).OpenFileAsync(new[] { path });
            var splitter = TextSplitterTests.Splitter();
            var infos = new System.Collections.Generic.List<SlideEmbedInfo>();
            foreach (var slide in list.Single().RnSlides)
            {
                infos.Add(EmbedInfoFactory.Create(slide, await splitter.Split(slide.Note, CancellationToken.None), slide.EffectInfos));
            }
            var iterator = new RtSlideShowNarrationIterator(infos);

            var start = new SlideShowPosition(256, 0, 1, false);
            Assert.Equal(new[] { "はじめに" }, Reads(iterator.GetSlideStart(start).GetReadingInfos()));
            Assert.Null(iterator.GetAfterAnimation(start));
            var click = new SlideShowPosition(256, 1, 1, false);
            Assert.Null(iterator.GetSlideStart(click));
            Assert.Null(iterator.GetWithAnimation(click));
            var after = iterator.GetAfterAnimation(click);
            Assert.Equal(new[] { "アニメのあと" }, Reads(after.GetReadingInfos()));
            Assert.Equal(new[] { "はじめに" }, Reads(after.GetPreviousReadingInfos()));
            Assert.Equal(new[] { "おわり" }, Reads(iterator.GetSlideEnd(click).GetReadingInfos()));

            var next = iterator.GetSlideStart(new SlideShowPosition(257, 0, 0, true));
            Assert.Equal(new[] { "二枚目" }, Reads(next.GetReadingInfos()));
            Assert.Equal(new[] { "はじめに", "アニメのあと", "おわり" }, Reads(next.GetPreviousReadingInfos()));
            Assert.Null(iterator.GetSlideStart(new SlideShowPosition(999, 0, 0, true)));
        }
    }
}
