/*
 * Embed info built from a split note of an opened slide: the narration at the slide start,
 * after an animation of the slide, at its end, and at a media bookmark. Embedding it runs through
 * SlideEmbedding, whose narration encoding needs Windows (ACM or Media Foundation); the inserting
 * of narrations into the PowerPoint stand-in is tested in tests/PptApp.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.Tests.Model;
using Cydevex.RealNarrators.Tests.Text;
using Cydevex.RealNarrators.TextProcessing;
using Xunit;

namespace Cydevex.RealNarrators.Tests.SlideEditing
{
    public class EmbedTests
    {
        [Fact]
        public async Task SplitNoteGivesNarrationsAtStartAfterTheAnimationAtEndAndAtTheBookmark()
        {
            var list = new RnFileList(null);
            var path = TestPresentation.Create(TestPresentation.NewDirectory(), "はじめに<SAnime1>アニメのあと<SAnime0>おわり<SBookmark5,1.5>しおり");
            await FileListTests.OpenService(list).OpenFileAsync(new[] { path });
            var slide = list.Single().RnSlides.Single();

            var split = await TextSplitterTests.Splitter().Split(slide.Note, CancellationToken.None);
            var info = EmbedInfoFactory.Create(slide, split, slide.EffectInfos);

            Assert.Equal(("はじめに", EffectOption.AfterPrevious), (info.SlideStart.Narration.Single().Read, info.SlideStart.Option));
            var effect = info.Effects.Single();
            Assert.Same(slide.EffectInfos[0], effect.Target);
            Assert.Equal(("アニメのあと", EffectOption.AfterPrevious), (effect.Narration.Single().Read, effect.Option));
            var end = info.SlideEnd.Single();
            Assert.Equal(("おわり", EffectOption.WithPrevious), (end.Narration.Single().Read, end.Option));
            var bookmark = info.Bookmarks.Single();
            Assert.Equal((5, TimeSpan.FromSeconds(1.5), "しおり"), (bookmark.ShapeId, bookmark.Position, bookmark.Narration.Single().Read));
            Assert.Null(bookmark.MediaPlayEffect);
        }
    }
}
