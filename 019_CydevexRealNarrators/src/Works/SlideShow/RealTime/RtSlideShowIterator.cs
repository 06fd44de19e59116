/*
 * Resolves a slide show position into playable items from a fixed list of per-slide embed infos.
 * Each lookup takes the first entry whose slide id equals the position's SlideId. From that entry
 * it picks a slide-start source, a slide-end source, a per-click effect source or the slide's
 * bookmarks, and returns null on any miss. Play sources also receive the entries that precede the
 * matched slide in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cydevex.RealNarrators.Edit;
using Cydevex.RealNarrators.PptApp.Playback;

namespace Cydevex.RealNarrators.Works.SlideShow.RealTime
{
    internal class RtSlideShowIterator
    {
        /// <summary>
        /// Holds the caller's list reference as given. Its order matters because duplicate slide
        /// ids resolve to the earliest entry, and the preceding-entry lists follow it.
        /// </summary>
        private readonly IReadOnlyList<SlideEmbedInfo> _slideEmbedInfos;

        public RtSlideShowIterator(IReadOnlyList<SlideEmbedInfo> slideEmbedInfoses)
        {
            _slideEmbedInfos = slideEmbedInfoses;
        }

        /// <summary>
        /// Returns the first entry with the position's slide id, or null when none matches; the
        /// click index is ignored.
        /// </summary>
        public SlideEmbedInfo GetSlide(SlideShowPosition position)
        {
            return _slideEmbedInfos.FirstOrDefault(x => x.Slide.SlideId == position.SlideId);
        }

        public SlideStartPlaySource GetSlideStart(SlideShowPosition position)
        {
            // Only a position flagged as slide start yields a source; any other position returns
            // null before the list is searched.
            if (!position.IsSlideStart)
            {
                return null;
            }

            var current = _slideEmbedInfos.FirstOrDefault(x => x.Slide.SlideId == position.SlideId);
            if (current?.SlideStart == null)
            {
                return null;
            }

            // TakeWhile collects the entries before the matched slide: for a list [A, B, C] and
            // slide C this gives [A, B], and for slide A it is empty.
            var next = _slideEmbedInfos.TakeWhile(x => x.Slide.SlideId != position.SlideId).ToList();

            return new SlideStartPlaySource(current.SlideStart, next);
        }

        public SlideEndPlaySource GetSlideEnd(SlideShowPosition position)
        {
            if (!position.IsSlideEnd)
            {
                return null;
            }

            var current = _slideEmbedInfos.FirstOrDefault(x => x.Slide.SlideId == position.SlideId);
            if (current?.SlideEnd == null)
            {
                return null;
            }

            var next = _slideEmbedInfos.TakeWhile(x => x.Slide.SlideId != position.SlideId).ToList();

            // Unlike GetSlideStart, the whole entry is passed here, not just its SlideEnd.
            return new SlideEndPlaySource(current, next);
        }

        public PlaySource Get(SlideShowPosition position)
        {
            var slideEmbedInfo = _slideEmbedInfos.FirstOrDefault(x => x.Slide.SlideId == position.SlideId);
            if (slideEmbedInfo == null)
            {
                return null;
            }

            var max = slideEmbedInfo.Effects.Count;
            // Click indices are one-based. With three effects, ClickIndex 1 selects Effects[0] and
            // 3 selects Effects[2], while 0 or 4 fall outside the range and return null.
            var effectIndex = position.ClickIndex - 1;
            if (effectIndex >= 0 && effectIndex < max)
            {
                var effectInfo = slideEmbedInfo.Effects[effectIndex];
                var next = _slideEmbedInfos.TakeWhile(x => x.Slide.SlideId != position.SlideId).ToList();

                return new PlaySource(effectInfo, slideEmbedInfo, next);
            }

            return null;
        }

        public IReadOnlyList<BookmarkEmbedInfo> GetBookMarks(SlideShowPosition position)
        {
            var slideEmbedInfo = _slideEmbedInfos.FirstOrDefault(x => x.Slide.SlideId == position.SlideId);
            if (slideEmbedInfo == null)
            {
                return null;
            }

            // Returns the entry's own Bookmarks list; a null result means no entry matched the
            // slide id.
            return slideEmbedInfo.Bookmarks;
        }

        public BookmarkEmbedInfo GetBookMark(SlideShowPosition position, int shapeId, TimeSpan timing)
        {
            var slideEmbedInfo = _slideEmbedInfos.FirstOrDefault(x => x.Slide.SlideId == position.SlideId);
            if (slideEmbedInfo == null)
            {
                return null;
            }

            // Among bookmarks on the given shape, the first whose Position passes DiffLower
            // against timing with a 50 ms tolerance is returned, so list order decides when
            // several qualify.
            return slideEmbedInfo.Bookmarks.Where(x => x.ShapeId == shapeId)
                .FirstOrDefault(x => x.Position.DiffLower(timing, TimeSpan.FromMilliseconds(50)));
        }

        public void Seek(SlideShowPosition position)
        {
            var slideEmbedInfo =
                _slideEmbedInfos.FirstOrDefault(x => x.Slide.SlideId == position.SlideId);
            if (slideEmbedInfo == null)
            {
                return;
            }

            var max = slideEmbedInfo.Effects.Count;
            var effectIndex = position.ClickIndex - 1;
            if (effectIndex >= 0 && effectIndex < max)
            {
                var effectInfo = slideEmbedInfo.Effects[effectIndex];
            }
        }
    }
}
