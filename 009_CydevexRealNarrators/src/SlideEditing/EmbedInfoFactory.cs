/*
 * Turns a slide's split narration text into a SlideEmbedInfo that says where each narration goes.
 * Main-sequence items flagged as slide start are merged into one before block. Items whose Index
 * is a valid block position are tied to that block, and the rest become after blocks. The three
 * filters are disjoint, so each item lands in exactly one group. Sub-sequence items become
 * bookmark requests matched to media play effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.TextProcessing;

namespace Cydevex.RealNarrators.SlideEditing
{
    public static class EmbedInfoFactory
    {
        public static SlideEmbedInfo Create(RnSlide slide, SplitResult splited, EffectInfoBlockCollection blocks)
        {
            var splitedSAnimes = splited.MainSequence;

            // The readings of all slide-start items are merged, so the before block exists even
            // when it holds no narration.
            var before =
                CreateBeforeEffects(
                    splitedSAnimes.Where(x => x.IsSlideStart));

            var effectsSAnimes = splitedSAnimes.Where(x => (x.IsSlideStart == false) && IsIn(x.Index, blocks));
            var effects =
                CreateEffects(
                    blocks,
                    effectsSAnimes);

            var after =
                CreateAfterEffects(
                    splitedSAnimes.Where(x => (x.IsSlideStart == false) && (IsIn(x.Index, blocks) == false)));

            var bookMarks =
                CreateBookmarkEffects(
                    splited.SubSequence, blocks);

            var embedInfo =
                new SlideEmbedInfo(
                    slide,
                    before,
                    effects,
                    after,
                    bookMarks);
            return embedInfo;
        }

        static BlockEmbedInfo CreateBeforeEffects(IEnumerable<AnimationSplitItem> beforeEffectSAnime)
        {
            var infos =
                beforeEffectSAnime
                .SelectMany(x => x.ReadingInfos)
                .ToList();

            var block =
                new BlockEmbedInfo(
                    new EffectInfoBlock(),
                    EffectOption.AfterPrevious,
                    infos);

            return block;
        }

        /// <summary>
        /// Walks the blocks in order, so the results follow block order rather than split item
        /// order. Blocks with no matching item are skipped. Unlike after blocks, matched items are
        /// kept even when they have no readings.
        /// </summary>
        static IReadOnlyList<BlockEmbedInfo> CreateEffects(
            EffectInfoBlockCollection blocks,
            IEnumerable<AnimationSplitItem> effectsSAnime)
        {
            var result = new List<BlockEmbedInfo>();

            var splitItems = effectsSAnime.ToList();

            for (var srcBlockIndex = 0; srcBlockIndex < blocks.Count; srcBlockIndex++)
            {
                var srcBlock = blocks[srcBlockIndex];

                // SingleOrDefault throws if two split items share the same index.
                var target = splitItems.SingleOrDefault(a => a.Index == srcBlockIndex);
                if (target != null)
                {
                    // An SAnimeValue of 1 gives AfterPrevious; any other value, such as 0 or 2,
                    // gives WithPrevious.
                    var option = (target.SAnimeValue == 1) ? EffectOption.AfterPrevious : EffectOption.WithPrevious;
                    var infos = target.ReadingInfos;
                    var info = new BlockEmbedInfo(srcBlock, option, infos);
                    result.Add(info);
                }
            }

            return result;
        }

        static IReadOnlyList<BlockEmbedInfo> CreateAfterEffects(
            IEnumerable<AnimationSplitItem> effectsSAnime)
        {
            var result = new List<BlockEmbedInfo>();

            foreach (var splitItem in effectsSAnime)
            {
                // Items with no readings are dropped, so every after block carries narration.
                var any = splitItem.ReadingInfos.IsEmpty() == false;
                if (any == false) continue;

                var infos = splitItem.ReadingInfos;
                var info = new BlockEmbedInfo(new EffectInfoBlock(), EffectOption.WithPrevious, infos);
                result.Add(info);
            }
            return result;
        }

        static IReadOnlyList<BookmarkEmbedInfo> CreateBookmarkEffects(
            IEnumerable<BookMarkSplitItem> bookMarkSplitItems,
            EffectInfoBlockCollection blocks)
        {
            // Every media effect in every block is a candidate owner for bookmarks.
            var mediaPlayEffects =
                blocks
                .SelectMany(b => b)
                .Where(e => e.IsMediaEffect)
                .ToList();

            Func<BookMarkSplitItem, BookmarkEmbedInfo> factory =
                bookMarkSplitItem =>
                {
                    var shapeId = bookMarkSplitItem.ShapeId;
                    var infos = bookMarkSplitItem.ReadingInfos;
                    // The first media effect on the same shape id is taken; when there is none,
                    // the bookmark keeps a null effect.
                    var mediaPlayEffect =
                        mediaPlayEffects.FirstOrDefault(
                            e => e.ShapeInfo.Id == shapeId);
                    var info =
                        new BookmarkEmbedInfo(
                            bookMarkSplitItem.ShapeId,
                            bookMarkSplitItem.Position,
                            infos,
                            mediaPlayEffect);
                    return info;
                };


            // Bookmarks without narration are dropped. The rest are ordered by the owning effect's
            // index, with unmatched ones last through int.MaxValue, then by position within the
            // media. For example, bookmarks on an effect at index 1 come before those on an effect
            // at index 3.
            var bookmarks =
                bookMarkSplitItems
                .Where(x => x.ReadingInfos.IsEmpty() == false)
                .Select(factory)
                // MediaPlayEffect の Index で ソートしてから一つずつ処理する。
                .OrderBy(x => x.MediaPlayEffect?.Index ?? int.MaxValue)
                .ThenBy(x => x.Position)
                .ToList();

            return bookmarks;
        }

        /// <summary>
        /// An index counts as inside only when it is a valid position in blocks, for example 0 to 4
        /// when there are five blocks. Negative indexes therefore go to the after blocks.
        /// </summary>
        static bool IsIn(int sAnimeIndex, EffectInfoBlockCollection blocks) => (sAnimeIndex >= 0) && (sAnimeIndex < blocks.Count);
    }
}
