/*
 * Turns slide timings into subtitle entries: one for each narrated animation, and one for each
 * bookmark, that has real narration content. An entry's absolute time is the slide start plus the
 * block offset, plus the bookmark position for bookmarks. Enumeration is lazy and checks for
 * cancellation once per animation and per bookmark.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NLog;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.VideoSaving.Timing;
using Cydevex.RealNarrators.VideoTool.SubTitle;

namespace Cydevex.RealNarrators.VideoSaving.Subtitle
{
    // ReSharper disable once InconsistentNaming
    internal static class SrtSourceFactory
    {
        /// <summary>
        /// Entries follow slide order and block order. Within a block, all animation entries come
        /// before all bookmark entries, and no sorting by time is done here.
        /// </summary>
        public static IEnumerable<SrtEntry> GetSources(IList<SlideTiming> timings, CancellationToken token)
        {
            foreach (var slideTiming in timings)
            {
                foreach (var abTiming in slideTiming.AnimationBlockTimings)
                {
                    var ab = abTiming.Result;
                    foreach (var animation in ab.Animations)
                    {
                        // Every animation in a block starts at the block's absolute start. For
                        // example, a slide at 10s with a block offset of 2s gives 12s.
                        foreach (var srtEntry in SrtEntries(animation, slideTiming.Start + abTiming.Start, token))
                        {
                            yield return srtEntry;
                        }
                    }

                    foreach (var bookmark in ab.Bookmarks)
                    {
                        foreach (var srtEntry in SrtEntries(bookmark, slideTiming.Start + abTiming.Start, token))
                        {
                            yield return srtEntry;
                        }
                    }
                }
            }
        }

        private static IEnumerable<SrtEntry> SrtEntries(AnimationEmbedResult animationResult, TimeSpan start, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            if (animationResult.IsNarration && animationResult.RealNarration.Any(x => x.HasContent()))
            {
                // The cue lasts for the animation's own length, not for the whole block.
                var end = start + animationResult.Length;
                var result = new SrtEntry(animationResult.Caption, start, end);
                yield return result;
            }
        }

        private static IEnumerable<SrtEntry> SrtEntries(BookmarkEmbedResult bookmarkEmbedResult, TimeSpan start, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            if (bookmarkEmbedResult.RealNarration.Any(x => x.HasContent()))
            {
                // Example: a block start of 12s, a bookmark position of 1.5s and a narration total
                // of 3s give a cue from 13.5s to 16.5s.
                var offset = start + bookmarkEmbedResult.BookMarkInfo.Position;
                var end = offset + bookmarkEmbedResult.NarrationEffect.Timing.TotalTime;
                var result = new SrtEntry(bookmarkEmbedResult.Caption.CaptionValue, offset, end);
                yield return result;
            }
        }
    }
}
