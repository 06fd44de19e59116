/*
 * Holds the outcome of splitting text: a main sequence of animation items and a sub sequence of
 * bookmark items fixed at construction, plus BGM and chapter items that callers may assign
 * afterwards.
 */
using System.Collections.Generic;

namespace Cydevex.RealNarrators.TextProcessing
{
    public class SplitResult
    {
        public SplitResult(
            IReadOnlyList<AnimationSplitItem> mainSequence,
            IReadOnlyList<BookMarkSplitItem> subSequence
        ) {
            MainSequence = mainSequence;
            SubSequence = subSequence;
        }

        public IReadOnlyList<AnimationSplitItem> MainSequence { get; }
        public IReadOnlyList<BookMarkSplitItem> SubSequence { get; }
        
        public BgmSplitItem BgmSplitItem { get; set; }
        public ChapterSplitItem ChapterSplitItem { get; set; }
    }
}
