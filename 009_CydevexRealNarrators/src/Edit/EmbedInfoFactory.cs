/*
 * Turns a slide's split narration results into a SlideEmbedInfo, and defines the result types that
 * record timing after embedding. Create sorts the main sequence into slide-start items, items
 * whose index names an existing effect block, and leftovers. From these it builds the before,
 * per-block and after entries, while bookmark items become bookmark entries. The result classes
 * nest file, slide, block and animation levels. Each level computes its duration from the level
 * below, and Dump writes an XML timeline whose start and end times are accumulated offsets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.Tags;
using Cydevex.RealNarrators.TextProcessing;
using Unity;

namespace Cydevex.RealNarrators.Edit
{
    public class EmbedInfoFactory
    {
        private readonly ILogger _logger;
        private readonly TagList _tagList;
        private readonly TextSplitter _textSplitter;

        [InjectionConstructor]
        public EmbedInfoFactory(TagList tagList, TextSplitter textSplitter, ILogger logger)
        {
            _tagList = tagList;
            _textSplitter = textSplitter;
            _logger = logger;
        }

        /// <summary>
        /// Checks the token once on entry only; the body has no await, so the work finishes before
        /// the task is returned. The main-sequence queries are lazy, and each one enumerates the
        /// sequence again.
        /// </summary>
        public async Task<SlideEmbedInfo> Create(RnSlide slide, SplitResult splited, EffectInfoBlockCollection blocks, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();

            var animationSplitResults = splited.MainSequence;
            var bookmarkSplitResults = splited.SubSequence;

            var embedBeforeInfos = CreateBookmarkEffects(bookmarkSplitResults);

            var beforeEffectSAnime = animationSplitResults.Where(x => x.IsSlideStart);

            var beforeEffect = CreateBeforeEffects(beforeEffectSAnime);

            // An item goes to the per-block list only if its Index lies inside the block range;
            // slide-start items are excluded first, so no item lands in two groups.
            var effectSAnime = animationSplitResults.Where(x => !x.IsSlideStart && IsIn(x.Index, blocks));
            var embedInfos = CreateEffects(blocks, effectSAnime);

            // Takes indexes outside the range, e.g. -1 or Count, which have no real block.
            var afterEffectSAnime = animationSplitResults.Where(x => !x.IsSlideStart && !IsIn(x.Index, blocks));
            var afterEffect = CreateAfterEffects(afterEffectSAnime);

            return new SlideEmbedInfo(slide, beforeEffect, embedInfos, afterEffect, embedBeforeInfos);
        }

        /// <summary>
        /// Flattens the reading infos of all slide-start items, in order, into one Narration entry
        /// on an empty block; the entry is created even when the list is empty.
        /// </summary>
        private BlockEmbedInfo CreateBeforeEffects(IEnumerable<AnimationSplitItem> beforeEffectSAnime)
        {
            var readingInfos = beforeEffectSAnime.SelectMany(x => x.ReadingInfos).ToList();
            return new BlockEmbedInfo(new EffectInfoBlock(), EffectOption.Narration, readingInfos);
        }

        /// <summary>
        /// Walks the blocks in order and emits an entry only for blocks that have a matching item,
        /// so the list follows block order and can be shorter than blocks. For example, three
        /// blocks and items with indexes 0 and 2 give entries for blocks 0 and 2.
        /// </summary>
        private IReadOnlyList<BlockEmbedInfo> CreateEffects(EffectInfoBlockCollection blocks, IEnumerable<AnimationSplitItem> effectsSAnime)
        {
            var embedInfos = new List<BlockEmbedInfo>();
            var sAnimeSplitItems = effectsSAnime.ToList();
            {
                for (var srcBlockIndex = 0; srcBlockIndex < blocks.Count; srcBlockIndex++)
                {
                    var block = blocks[srcBlockIndex];

                    // SingleOrDefault throws InvalidOperationException if two items share an
                    // index.
                    var sAnimeSplitItem = sAnimeSplitItems.SingleOrDefault(a => a.Index == srcBlockIndex);
                    if (sAnimeSplitItem != null)
                    {
                        // An SAnimeValue of 1 gives Narration; any other value gives Run.
                        var option = sAnimeSplitItem.SAnimeValue == 1 ? EffectOption.Narration : EffectOption.Run;
                        var readingInfos = sAnimeSplitItem.ReadingInfos;
                        var embedInfo = new BlockEmbedInfo(block, option, readingInfos);
                        embedInfos.Add(embedInfo);
                    }
                }
            }
            return embedInfos;
        }


        /// <summary>
        /// Each remaining item that has reading infos becomes its own Run entry on a new empty
        /// block; items without any are dropped.
        /// </summary>
        private IReadOnlyList<BlockEmbedInfo> CreateAfterEffects(IEnumerable<AnimationSplitItem> effectsSAnime)
        {
            var embedInfos = new List<BlockEmbedInfo>();
            foreach (var sAnimeSplitItem in effectsSAnime)
            {
                if (sAnimeSplitItem.ReadingInfos.IsEmpty())
                {
                    continue;
                }

                var readingInfos = sAnimeSplitItem.ReadingInfos;
                var embedInfo = new BlockEmbedInfo(new EffectInfoBlock(), EffectOption.Run, readingInfos);
                embedInfos.Add(embedInfo);
            }
            return embedInfos;
        }

        /// <summary>
        /// Keeps the shape id and position of each bookmark item that has reading infos, in input
        /// order.
        /// </summary>
        private IReadOnlyList<BookmarkEmbedInfo> CreateBookmarkEffects(IEnumerable<BookMarkSplitItem> results)
        {
            var embedBeforeInfos = new List<BookmarkEmbedInfo>();
            foreach (var result in results)
            {
                if (result.ReadingInfos.IsEmpty())
                {
                    continue;
                }

                var readingInfos = result.ReadingInfos;
                var embedInfo = new BookmarkEmbedInfo(result.ShapeId, result.Position, readingInfos);
                embedBeforeInfos.Add(embedInfo);
            }
            return embedBeforeInfos;
        }

        /// <summary>
        /// Half-open range check: with Count 3, indexes 0 to 2 are in, and -1 or 3 are out.
        /// </summary>
        private static bool IsIn(int sAnimeIndex, EffectInfoBlockCollection blocks)
        {
            var isNotNegative = sAnimeIndex >= 0;
            var isBelowCount = sAnimeIndex < blocks.Count;
            return isNotNegative && isBelowCount;
        }
    }

    /// <summary>
    /// Per-file result; callers fill the slide list after construction.
    /// </summary>
    public class EmbedResult
    {
        public EmbedResult(string path)
        {
            Path = path;
            SlideResults = new List<SlideEmbedResult>();
        }

        public string Path { get; }

        public List<SlideEmbedResult> SlideResults { get; }

        public uint StartId { get; set; }

        public uint EndId { get; set; }

        public BgmSlideInfo BgmSlideInfo { get; set; }

        public TimeSpan GetTotalDuration()
        {
            // Sums each slide's transition plus block durations; the result is zero when there are
            // no slides.
            return SlideResults.Select(x => x.GetTotalDuration()).Aggregate(TimeSpan.Zero, (prev, cur) => prev + cur);
        }

        /// <summary>
        /// The root element starts at zero. Each slide gets the running total of the slides before
        /// it as its offset, so slide times are absolute within the file.
        /// </summary>
        public System.Xml.Linq.XElement Dump()
        {
            var fileElement = new System.Xml.Linq.XElement(System.Xml.Linq.XNamespace.None.GetName("file"));
            fileElement.SetAttributeValue(System.Xml.Linq.XNamespace.None.GetName("path"), Path);
            fileElement.SetAttributeValue(System.Xml.Linq.XNamespace.None.GetName("slideCount"), SlideResults.Count);
            fileElement.SetAttributeValue(System.Xml.Linq.XNamespace.None.GetName("start"), TimeSpan.Zero);
            fileElement.SetAttributeValue(System.Xml.Linq.XNamespace.None.GetName("end"), GetTotalDuration());

            var offset = TimeSpan.Zero;
            foreach (var slide in SlideResults)
            {
                fileElement.Add(slide.Dump(offset));
                offset += slide.GetTotalDuration();
            }
            return fileElement;
        }
    }

    public static class EmbedResultExtension
    {
        /// <summary>
        /// Returns the first slide with that id, or null when none matches.
        /// </summary>
        public static SlideEmbedResult Find(this EmbedResult embedResult, uint slideid)
        {
            return embedResult.SlideResults.FirstOrDefault(x => x.SlideId == slideid);
        }
    }

    public class BgmSlideInfo
    {
        /// <summary>
        /// This overload leaves UseExistingSlide false.
        /// </summary>
        public BgmSlideInfo(uint bgmSlideId)
        {
            BgmSlideId = bgmSlideId;
        }

        public BgmSlideInfo(uint bgmSlideId, bool useExistingSlide)
        {
            BgmSlideId = bgmSlideId;
            UseExistingSlide = useExistingSlide;
        }

        public uint BgmSlideId { get; }
        public bool UseExistingSlide { get; }
    }

    /// <summary>
    /// One slide's blocks in play order, plus the transition time that runs before them.
    /// </summary>
    public class SlideEmbedResult : System.Collections.ObjectModel.Collection<AnimationBlockEmbedResult>
    {
        public SlideEmbedResult(uint slideId, TimeSpan transision)
        {
            SlideId = slideId;
            Transision = transision;
        }

        public uint SlideId { get; }

        public TimeSpan Transision { get; }

        public ChapterInfo ChapterInfo { get; set; }

        public TimeSpan GetTotalAnimationLength()
        {
            var total = TimeSpan.Zero;
            foreach (var embedResult in this)
            {
                total += embedResult.GetDuration();
            }
            return total;
        }

        /// <summary>
        /// Transition plus the sum of block durations, e.g. 2s plus blocks of 3s and 4s gives 9s.
        /// </summary>
        public TimeSpan GetTotalDuration()
        {
            var total = GetTotalAnimationLength();
            return Transision + total;
        }

        public System.Xml.Linq.XElement Dump(TimeSpan offset)
        {
            var slideElement = new System.Xml.Linq.XElement(System.Xml.Linq.XNamespace.None.GetName("slide"));
            slideElement.SetAttributeValue(System.Xml.Linq.XNamespace.None.GetName("slideId"), SlideId);
            slideElement.SetAttributeValue(System.Xml.Linq.XNamespace.None.GetName("blockCount"), Count);
            slideElement.SetAttributeValue(System.Xml.Linq.XNamespace.None.GetName("start"), offset);
            slideElement.SetAttributeValue(System.Xml.Linq.XNamespace.None.GetName("end"), offset + GetTotalDuration());

            // Blocks start after the transition: with offset 10s, transition 2s and blocks of 3s
            // and 4s, the blocks start at 12s and 15s and the slide ends at 19s.
            var blockOffset = Transision;
            foreach (var block in this)
            {
                slideElement.Add(block.Dump(offset + blockOffset));
                blockOffset += block.GetDuration();
            }
            return slideElement;
        }

    }

    /// <summary>
    /// Animations of one block, all placed at the block's start time; Bookmarks are not counted in
    /// the duration or written by Dump.
    /// </summary>
    public class AnimationBlockEmbedResult : System.Collections.ObjectModel.Collection<AnimationEmbedResult>
    {
        public IList<BookmarkEmbedResult> Bookmarks { get; } = new List<BookmarkEmbedResult>();


        /// <summary>
        /// The block lasts as long as its longest animation. Max on an empty block throws
        /// InvalidOperationException, which also reaches the slide and file totals.
        /// </summary>
        public TimeSpan GetDuration()
        {
            return this.Select(x => x.Length).Max();
        }

        public System.Xml.Linq.XElement Dump(TimeSpan offset)
        {
            var blockElement = new System.Xml.Linq.XElement(System.Xml.Linq.XNamespace.None.GetName("block"));
            blockElement.SetAttributeValue(System.Xml.Linq.XNamespace.None.GetName("animationCount"), Count);
            blockElement.SetAttributeValue(System.Xml.Linq.XNamespace.None.GetName("start"), offset);
            blockElement.SetAttributeValue(System.Xml.Linq.XNamespace.None.GetName("end"), offset + GetDuration());
            // Every animation receives the same offset, the start of the block.
            foreach (var animation in this)
            {
                blockElement.Add(animation.Dump(offset));
            }
            return blockElement;
        }

    }

    /// <summary>
    /// The constructor used decides IsNarration: the one taking a caption sets it true.
    /// </summary>
    public class AnimationEmbedResult
    {
        public AnimationEmbedResult(EffectInfo effectInfo)
        {
            EffectInfo = effectInfo;
            IsNarration = false;
        }

        public AnimationEmbedResult(EffectInfo effectInfo, string caption)
        {
            EffectInfo = effectInfo;
            IsNarration = true;
            Caption = caption;
        }

        public EffectInfo EffectInfo { get; }

        public string Name => EffectInfo.Name;

        /// <summary>
        /// Comes from the effect's total timing and feeds the block and slide durations.
        /// </summary>
        public TimeSpan Length => EffectInfo.Timing.TotalTime;

        public bool IsNarration { get; }

        public String Caption { get; }

        public override string ToString()
        {
            return $"{nameof(Name)}: {Name}, {nameof(Length)}: {Length}, {nameof(IsNarration)}: {IsNarration}, {nameof(Caption)}: {Caption}";
        }

        public System.Xml.Linq.XElement Dump(TimeSpan offset)
        {
            var element = new System.Xml.Linq.XElement(System.Xml.Linq.XNamespace.None.GetName("animation"));
            // The element text is the ToString summary; start and end carry the absolute times.
            element.SetValue(ToString());
            element.SetAttributeValue(System.Xml.Linq.XNamespace.None.GetName("start"), offset);
            element.SetAttributeValue(System.Xml.Linq.XNamespace.None.GetName("end"), offset + Length);
            return element;
        }
    }

    class NarrationEmbedResult
    {
        public NarrationEmbedResult(EffectInfo effectInfo, string read)
        {
            EffectInfo = effectInfo;
            Text = read;
        }

        public EffectInfo EffectInfo { get; }

        public String Text { get; }
    }

    /// <summary>
    /// Records a bookmark's narration effect, with the bookmark position as Offset, the effect's
    /// total time as Length, and the narration's joined display text as Caption.
    /// </summary>
    public class BookmarkEmbedResult
    {
        public BookmarkEmbedResult(EffectInfo narrationPlay, BookmarkEmbedInfo bookmarkEmbedInfo)
        {
            NarrationPlay = narrationPlay;
            BookmarkEmbedInfo = bookmarkEmbedInfo;
            Offset = bookmarkEmbedInfo.Position;
            Length = narrationPlay.Timing.TotalTime;
            Caption = bookmarkEmbedInfo.Narration.ConcatShow();
        }

        public EffectInfo NarrationPlay { get; }

        public BookmarkEmbedInfo BookmarkEmbedInfo { get; }

        public TimeSpan Offset { get; }

        public TimeSpan Length { get; }

        public string Caption { get; }

        public override string ToString()
        {
            return $"{nameof(NarrationPlay)}: {NarrationPlay}\r\n{nameof(BookmarkEmbedInfo)}: {BookmarkEmbedInfo}";
        }
    }
}
