/*
 * Immutable record of one embedded media shape: its shape, its audio or video type, its timing and
 * its bookmarks, with a display label.
 */
using System.Collections.Generic;
using Cydevex.RealNarrators.Extensions;


namespace Cydevex.RealNarrators.PptApp.Edit
{
    public class MediaInfo
    {
        /// <summary>
        /// Stores arguments without checks, so a null ShapeInfo only fails when DisplayName or
        /// ToString is read.
        /// </summary>
        public MediaInfo(ShapeInfo shapeInfo, MediaType mediaType,
                         TimeInfo time,
                         IReadOnlyList<BookMarkInfo> bookMarks)
        {
            ShapeInfo = shapeInfo;
            MediaType = mediaType;
            Time = time;
            BookMarks = bookMarks;
        }

        public ShapeInfo ShapeInfo { get; }

        public MediaType MediaType { get; }

        public TimeInfo Time { get; }

        public IReadOnlyList<BookMarkInfo> BookMarks { get; }


        /// <summary>
        /// Joins the shape Id and Name with a space.
        /// </summary>
        public string DisplayName => $"{ShapeInfo.Id} {ShapeInfo.Name}";

        public override string ToString()
        {
            return $"{nameof(ShapeInfo)}: {ShapeInfo}, {nameof(MediaType)}: {MediaType}, {nameof(Time)}: {Time}, {nameof(BookMarks)}: {BookMarks.ToLines()}";
        }
    }
}
