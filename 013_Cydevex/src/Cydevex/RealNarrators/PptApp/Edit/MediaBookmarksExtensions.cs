/*
 * Exposes the media bookmarks of a PowerPoint media object as a sequence of BookMarkInfo items.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;

namespace Cydevex.RealNarrators.PptApp.Edit
{
    static class MediaBookmarksExtensions
    {
        public static IEnumerable<BookMarkInfo> ToBookMarkInfos(this MediaBookmarks mediaBookmarks)
        {
            // OfType casts the untyped COM collection and skips items that are not MediaBookmark;
            // the result is deferred and re-reads the collection on each enumeration.
            return mediaBookmarks.OfType<MediaBookmark>()
                                 .Select(x => new BookMarkInfo(x));
        }
    }
}
