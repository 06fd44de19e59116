/*
 * Looks up embedded narration for a slide-show position in a list of per-slide embed info. Each
 * Get method finds the first slide whose SlideId matches the position and checks that the position
 * qualifies: the slide-start flag, a click index within the effects, the effect option, the
 * slide-end flag, or bookmark shape and timing. It then wraps the match together with every slide
 * listed before it. When nothing qualifies it returns null, which RealTimeSlideShowPlayer reports
 * as Complete without playing anything.
 */
using System.Collections.Generic;
using System.Linq;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.PptApp.Playback;
using Cydevex.RealNarrators.SlideEditing;

namespace Cydevex.RealNarrators.Presenting.RealTime
{
    class RtSlideShowNarrationIterator
    {
        private readonly IReadOnlyList<SlideEmbedInfo> _slideEmbedInfos;

        public RtSlideShowNarrationIterator(IReadOnlyList<SlideEmbedInfo> slideEmbedInfoses)
        {
            _slideEmbedInfos = slideEmbedInfoses;
        }

        public SlideEmbedInfo GetSlide(SlideShowPosition position)
        {
            // The first match wins, and null is returned when none matches.
            return _slideEmbedInfos.FirstOrDefault(x => x.Slide.SlideId == position.SlideId);
        }

        public SlideStartPlaySource GetSlideStart(SlideShowPosition position)
        {
            // Only a position flagged as slide start can yield start narration.
            if (!position.IsSlideStart)
            {
                return null;
            }

            var currentSlideEmbedInfo = _slideEmbedInfos.FirstOrDefault(x => x.Slide.SlideId == position.SlideId);

            if (currentSlideEmbedInfo?.SlideStart == null)
            {
                return null;
            }

            // TakeWhile keeps the slides before the current one in list order; for example, ids
            // [5, 9, 3] with current slide 3 give [5, 9].
            var previouscSlideInfos = _slideEmbedInfos.TakeWhile(x => x.Slide.SlideId != position.SlideId).ToList();

            return new SlideStartPlaySource(currentSlideEmbedInfo.SlideStart, previouscSlideInfos);
        }

        public WithAnimationPlaySource GetWithAnimation(SlideShowPosition position)
        {
            var currentSlideEmbedInfo = _slideEmbedInfos.FirstOrDefault(x => x.Slide.SlideId == position.SlideId);

            if (currentSlideEmbedInfo == null)
            {
                return null;
            }

            var effectCount = currentSlideEmbedInfo.Effects.Count;
            // ClickIndex counts from 1, so click 1 maps to Effects[0]; with 3 effects, ClickIndex
            // 0 gives -1 and ClickIndex 4 gives 3, and both return null.
            var effectIndex = position.ClickIndex - 1;

            if (effectIndex < 0 || effectCount <= effectIndex)
            {
                return null;
            }

            var blockEmbedInfo = currentSlideEmbedInfo.Effects[effectIndex];

            // Only synchronized effects are returned here; GetAfterAnimation returns all the
            // others.
            if (blockEmbedInfo.Option != EffectOption.WithPrevious)
            {
                return null;
            }

            var previouscSlideInfos = _slideEmbedInfos.TakeWhile(x => x.Slide.SlideId != position.SlideId).ToList();

            return new WithAnimationPlaySource(blockEmbedInfo, currentSlideEmbedInfo, previouscSlideInfos);
        }

        public AfterAnimationPlaySource GetAfterAnimation(SlideShowPosition position)
        {
            var currentSlideEmbedInfo = _slideEmbedInfos.FirstOrDefault(x => x.Slide.SlideId == position.SlideId);

            if (currentSlideEmbedInfo == null)
            {
                return null;
            }

            var effectCount = currentSlideEmbedInfo.Effects.Count;
            var effectIndex = position.ClickIndex - 1;

            if (effectIndex < 0 || effectCount <= effectIndex)
            {
                return null;
            }

            var blockEmbedInfo = currentSlideEmbedInfo.Effects[effectIndex];

            // WithPrevious effects are left to GetWithAnimation, so each effect index yields a
            // source from at most one of the two methods.
            if (blockEmbedInfo.Option == EffectOption.WithPrevious)
            {
                return null;
            }

            var previouscSlideInfos = _slideEmbedInfos.TakeWhile(x => x.Slide.SlideId != position.SlideId).ToList();

            return new AfterAnimationPlaySource(blockEmbedInfo, currentSlideEmbedInfo, previouscSlideInfos);
        }

        public SlideEndPlaySource GetSlideEnd(SlideShowPosition position)
        {
            // Only a position flagged as slide end can yield end narration.
            if (!position.IsSlideEnd)
            {
                return null;
            }

            var currentSlideEmbedInfo = _slideEmbedInfos.FirstOrDefault(x => x.Slide.SlideId == position.SlideId);

            if (currentSlideEmbedInfo?.SlideEnd == null)
            {
                return null;
            }

            var previouscSlideInfos = _slideEmbedInfos.TakeWhile(x => x.Slide.SlideId != position.SlideId).ToList();

            // Unlike the start source, the end source receives the whole SlideEmbedInfo rather
            // than one part of it.
            return new SlideEndPlaySource(currentSlideEmbedInfo, previouscSlideInfos);
        }

        public IReadOnlyList<BookmarkEmbedInfo> GetBookMarks(SlideShowPosition position)
        {
            var currentSlideEmbedInfo = _slideEmbedInfos.FirstOrDefault(x => x.Slide.SlideId == position.SlideId);

            if (currentSlideEmbedInfo == null)
            {
                return null;
            }

            // Returns the slide's own Bookmarks list; null means only that the slide itself was
            // not found.
            return currentSlideEmbedInfo.Bookmarks;
        }

        public BookmarkPlaySource GetBookMark(SlideShowPosition position, int shapeId, System.TimeSpan timing)
        {
            var currentSlideEmbedInfo = _slideEmbedInfos.FirstOrDefault(x => x.Slide.SlideId == position.SlideId);

            if (currentSlideEmbedInfo == null)
            {
                return null;
            }

            var bookmarkEmbedInfos = currentSlideEmbedInfo.Bookmarks;
            // Picks the first bookmark on the given shape whose Position passes DiffLower against
            // the reported timing with a 50 ms argument.
            var matched = bookmarkEmbedInfos
                .Where(x => x.ShapeId == shapeId)
                .FirstOrDefault(x => x.Position.DiffLower(timing, System.TimeSpan.FromMilliseconds(50)));

            var previouscSlideInfos = _slideEmbedInfos.TakeWhile(x => x.Slide.SlideId != position.SlideId).ToList();
            // Bookmarks before the match in list order count as previous; when nothing matched,
            // matched is null and every bookmark counts as previous.
            var previousBookmarks = bookmarkEmbedInfos.TakeWhile(x => x != matched).ToList();

            return new BookmarkPlaySource(matched, previouscSlideInfos, previousBookmarks);
        }

        public void Seek(SlideShowPosition position)
        {
            var currentSlideEmbedInfo = _slideEmbedInfos.FirstOrDefault(x => x.Slide.SlideId == position.SlideId);

            if (currentSlideEmbedInfo == null)
            {
                return;
            }

            var effectCount = currentSlideEmbedInfo.Effects.Count;
            var effectIndex = position.ClickIndex - 1;

            if (effectIndex < 0 || effectCount <= effectIndex)
            {
                return;
            }
        }
    }
}
