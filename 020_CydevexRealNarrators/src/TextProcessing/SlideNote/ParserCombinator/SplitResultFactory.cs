/*
 * Groups the readings of a split note into a SplitResult, by the rules of the older
 * TextSplitter.ToResult: each <SAnime> starts the readings of the next animation (the first at
 * index 0; readings before the first <SAnime> form index -1, the slide start), each <SBookmark>
 * starts readings that go with that bookmark until the next <SAnime> (bookmarks of the same shape
 * and position are joined), and the last <Bgm> and <Chapter> of the note are taken.
 */
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators.TextProcessing.SlideNote.ParserCombinator
{
    public static class SplitResultFactory
    {
        public static SplitResult ToSplitResult(List<IReadingInfo> infos)
        {
            var animations = new List<(int index, int value, List<IReadingInfo> infos)>();
            var bookmarks = new List<(SBookmarkReadingInfo mark, List<IReadingInfo> infos)>();
            List<IReadingInfo> current = null;

            foreach (var info in infos)
            {
                switch (info)
                {
                    case SAnimeReadingInfo anime:
                        current = new List<IReadingInfo>();
                        animations.Add((animations.Count == 0 ? 0 : animations.Last().index + 1, anime.Value, current));
                        break;
                    case SBookmarkReadingInfo mark:
                        current = new List<IReadingInfo>();
                        bookmarks.Add((mark, current));
                        break;
                    case BgmReadingInfo _:
                    case ChapterReadingInfo _:
                        break;
                    default:
                        if (current == null)
                        {
                            current = new List<IReadingInfo>();
                            animations.Add((-1, -1, current));
                        }
                        current.Add(info);
                        break;
                }
            }

            var main = animations
                .Select(x => new AnimationSplitItem(x.index, x.value, x.infos.AsReadOnly()))
                .ToList();
            var sub = bookmarks
                .GroupBy(x => (x.mark.ShapeId, x.mark.Position))
                .Select(g => new BookMarkSplitItem(g.Key.ShapeId, g.Key.Position, g.SelectMany(x => x.infos).ToList().AsReadOnly()))
                .ToList();

            var bgm = infos.OfType<BgmReadingInfo>().LastOrDefault();
            var chapter = infos.OfType<ChapterReadingInfo>().LastOrDefault();
            return new SplitResult(main, sub)
            {
                BgmSplitItem = bgm == null ? null : new BgmSplitItem(bgm.File, bgm.Volume, bgm.Slides),
                ChapterSplitItem = chapter == null ? null : new ChapterSplitItem(chapter.Name),
            };
        }
    }
}
