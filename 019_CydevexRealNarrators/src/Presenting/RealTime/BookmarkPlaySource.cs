/*
 * Supplies the narration attached to a matched bookmark and the narration that precedes it: every
 * earlier slide read in full, followed by the earlier bookmarks' narration. Callers replay the
 * preceding readings to restore voice and caption settings before the bookmark's own narration
 * plays.
 */
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.TextProcessing;
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators.Presenting.RealTime
{
    internal class BookmarkPlaySource : INarrationPlaySource
    {
        private readonly BookmarkEmbedInfo matched;
        private readonly List<SlideEmbedInfo> befores;
        private readonly List<BookmarkEmbedInfo> _beforeBookmarks;

        public BookmarkPlaySource(
            BookmarkEmbedInfo matched,
            List<SlideEmbedInfo> befores,
            List<BookmarkEmbedInfo> beforeBookmarks)
        {
            this.matched = matched;
            this.befores = befores;
            _beforeBookmarks = beforeBookmarks;
        }

        public IEnumerable<IReadingInfo> GetReadingInfos()
        {
            // With no matched bookmark this returns null rather than an empty sequence.
            return matched?.Narration;
        }

        public IEnumerable<IReadingInfo> GetPreviousReadingInfos()
        {
            return befores
                .SelectMany(Selector)
                .Concat(_beforeBookmarks.SelectMany(x => x.Narration));
        }

        /// <summary>
        /// One earlier slide in reading order: its start narration, then each effect's narration,
        /// then each end block's narration.
        /// </summary>
        private IEnumerable<IReadingInfo> Selector(SlideEmbedInfo arg)
        {
            return arg.SlideStart.Narration
                .Concat(arg.Effects.SelectMany(x => x.Narration))
                .Concat(arg.SlideEnd.SelectMany(x => x.Narration));
        }
    }
}
