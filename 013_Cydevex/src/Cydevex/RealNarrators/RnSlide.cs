/*
 * A slide of an opened presentation: its id and number, its note, its animation blocks as
 * PowerPoint reported them and its thumbnail image (null when none could be made).
 */
using System.Collections.Generic;
using Cydevex.RealNarrators.PptApp.Edit;

namespace Cydevex.RealNarrators
{
    public class RnSlide
    {
        public RnSlide(uint slideId, int slideNumber, string note, EffectInfoBlockCollection effectInfos, string thumbnailPath)
        {
            SlideId = slideId;
            SlideNumber = slideNumber;
            Note = note;
            EffectInfos = effectInfos;
            ThumbnailPath = thumbnailPath;
        }

        /// <summary>A slide for the designer.</summary>
        public static RnSlide CreateDymmy() => new RnSlide(0, 1, "", new EffectInfoBlockCollection(new List<EffectInfoBlock>()), null);

        public uint SlideId { get; }

        /// <summary>The position in the presentation, from 1.</summary>
        public int SlideNumber { get; }

        /// <summary>The note text; replaced when an edited note is saved.</summary>
        public string Note { get; set; }

        public EffectInfoBlockCollection EffectInfos { get; }

        public string ThumbnailPath { get; }

        public override string ToString() => $"{nameof(SlideId)}: {SlideId}, {nameof(SlideNumber)}: {SlideNumber}";
    }
}
