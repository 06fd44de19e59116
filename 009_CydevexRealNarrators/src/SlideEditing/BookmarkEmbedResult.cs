/*
 * Keeps what embedding one bookmark narration produced: the bookmark, its media play effect, and
 * the narration and caption objects. It also keeps the effects added to play the narration and to
 * show and hide the caption, whether fake narration was used, and the real narration names.
 */
using System.Collections.Generic;

using Cydevex.RealNarrators.PptApp.Edit;

namespace Cydevex.RealNarrators.SlideEditing
{
    public class BookmarkEmbedResult
    {
        public BookmarkEmbedResult(
            BookmarkEmbedResultType type,
            BookMarkInfo bookMarkInfo,
            EffectInfo mediaPlayEffect,
            Narration narration,
            Caption caption,
            EffectInfo narrationEffect,
            EffectInfo captionEffect,
            EffectInfo captionHideEffect,
            bool fakeNarrationEmbedding,
            IList<string> realNarrations)
        {
            Type = type;
            BookMarkInfo = bookMarkInfo;
            MediaPlayEffect = mediaPlayEffect;
            NarrationEffect = narrationEffect;
            Narration = narration;
            CaptionEffect = captionEffect;
            CaptionHideEffect = captionHideEffect;
            Caption = caption;
            FakeNarrationEmbedding = fakeNarrationEmbedding;
            RealNarration = realNarrations;
        }

        public BookmarkEmbedResultType Type { get; }
        public BookMarkInfo BookMarkInfo { get; }
        public EffectInfo MediaPlayEffect { get; }
        public EffectInfo NarrationEffect { get; }
        public Narration Narration { get; }
        public EffectInfo CaptionEffect { get; }
        public EffectInfo CaptionHideEffect { get; }
        public Caption Caption { get; }
        public bool FakeNarrationEmbedding { get; }
        public IList<string> RealNarration { get; }

        /// <summary>
        /// Success depends only on a narration effect having been created, so a result whose
        /// caption effects are null still counts as a success.
        /// </summary>
        public bool Success => NarrationEffect != null;
    }
}
