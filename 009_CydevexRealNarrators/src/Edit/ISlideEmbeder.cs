/*
 * Per-slide embedding contract: narration for a slide's effect chain, and narration attached to
 * bookmarks, each returning per-item results.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Cydevex.RealNarrators.PptApp.Edit;

namespace Cydevex.RealNarrators.Edit
{
    internal interface ISlideEmbeder
    {
        Task<IReadOnlyList<NarrationEmbedResult>> EmbedSlide(SlideEmbedInfo chain, SlideEditor slideEditor);
        Task<IReadOnlyList<BookmarkEmbedResult>> EmbedSlideBookmarks(IReadOnlyList<BookmarkEmbedInfo> bookmarkEmbedInfos, SlideEditor slideEditor);
    }
}
