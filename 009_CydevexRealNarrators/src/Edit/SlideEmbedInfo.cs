/*
 * Data holders describing what to embed on one slide: narration for the slide start, for each
 * effect block and for the slide end, plus narration bookmarks on media shapes.
 * EmbedInfoFactory.Create builds a SlideEmbedInfo. EmbedService passes it to SplitSlideEmbeder and
 * hands its Bookmarks to EmbedSlideBookmarks.
 */
using NAudio.Wave;
using Cydevex.RealNarrators.Audio.Properties;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.TextProcessing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators.Edit
{
    public class SlideEmbedInfo
    {
        public SlideEmbedInfo(
            RnSlide slide,
            BlockEmbedInfo slideStart,
            IReadOnlyList<BlockEmbedInfo> effects,
            IReadOnlyList<BlockEmbedInfo> slideEnd,
            IReadOnlyList<BookmarkEmbedInfo> bookmarks)
        {
            Slide = slide;
            SlideStart = slideStart;
            Effects = effects;
            SlideEnd = slideEnd;
            Bookmarks = bookmarks;
        }

        public RnSlide Slide { get; }

        /// <summary>
        /// Bgm is the only settable property and the constructor does not set it, so it stays null
        /// until assigned.
        /// </summary>
        public BgmInfo Bgm { get; set; }

        public BlockEmbedInfo SlideStart { get; }

        public IReadOnlyList<BlockEmbedInfo> Effects { get; }

        public IReadOnlyList<BlockEmbedInfo> SlideEnd { get; }

        public IReadOnlyList<BookmarkEmbedInfo> Bookmarks { get; }
    }
    
    /// <summary>
    /// Pairs one effect block with the reading infos to narrate for it and an EffectOption.
    /// </summary>
    public class BlockEmbedInfo
    {
        public BlockEmbedInfo([NotNull] EffectInfoBlock target, EffectOption option, IReadOnlyList<IReadingInfo> narration)
        {
            Target = target;
            Option = option;
            Narration = narration;
        }

        [NotNull]
        public EffectInfoBlock Target { get; }

        public EffectOption Option { get; }

        /// <summary>
        /// Narration is multiple. Items related to same block be same.
        /// </summary>
        [NotNull]
        public IReadOnlyList<IReadingInfo> Narration { get; }

        /// <summary>
        /// Returns false when Narration is null, despite the NotNull mark, and also when it is
        /// empty.
        /// </summary>
        public bool Any()
        {
            return Narration?.Any() ?? false;
        }

        public bool IsEmpty()
        {
            return Narration == null || Narration.IsEmpty();
        }

        /// <summary>
        /// The last effect of the block, or the default value when the block has no effects. First
        /// gives the opposite end of the block.
        /// </summary>
        public EffectInfo GetRealTarget()
        {
            return Target.LastOrDefault();
        }

        public EffectInfo First()
        {
            return Target.FirstOrDefault();
        }
    }


    /// <summary>
    /// Narration tied to a time Position inside the media of shape ShapeId. EmbedService matches
    /// results to media effects by this ShapeId.
    /// </summary>
    public class BookmarkEmbedInfo
    {
        public BookmarkEmbedInfo(int shapeId, TimeSpan position, IReadOnlyList<IReadingInfo> narration)
        {
            ShapeId = shapeId;
            Position = position;
            Narration = narration;
        }

        public int ShapeId { get; }
        public TimeSpan Position { get; }

        /// <summary>
        /// Narration is multiple. Items related to same block be same.
        /// </summary>
        [NotNull]
        public IReadOnlyList<IReadingInfo> Narration { get; }

        /// <summary>
        /// Omits Narration and shows only the shape and position.
        /// </summary>
        public override string ToString()
        {
            return
                $"{nameof(ShapeId)}: {ShapeId}, {nameof(Position)}: {Position}";
        }
    }
}
