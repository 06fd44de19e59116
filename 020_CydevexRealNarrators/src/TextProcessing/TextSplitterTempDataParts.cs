/*
 * Immutable payloads attached to TextSplitterTempData: animation numbering, bookmark shape and
 * position, and bgm settings. Bookmarks are compared by shape and position, so TextSplitter can
 * merge groups that point to the same place.
 */
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Voices;
using System;
using System.Collections.Generic;

namespace Cydevex.RealNarrators.TextProcessing
{
    #region TextSplitterTempData
    /// <summary>
    /// テキスト解析途中の一時的なデータを入れています。
    /// </summary>
    internal class SAnimeData
    {
        public SAnimeData(int index, int value, bool isSlideStart)
        {
            Index = index;
            Value = value;
            IsSlideStart = isSlideStart;
        }
        /// <summary>
        /// Position in the chain of animation items from one split call; -1 marks an item with no
        /// tag value at the start of the chain.
        /// </summary>
        public int Index { get; }
        /// <summary>
        /// アニメーション終了番号
        /// </summary>
        public int Value { get; }
        /// <summary>
        /// 次のアニメーションがスライド最初のアニメの場合にtrueになる。
        /// </summary>
        public bool IsSlideStart { get; }
    }


    internal class SBookMarkData
    {
        public SBookMarkData(int shape, TimeSpan pos)
        {
            Shape = shape;
            Pos = pos;
        }

        public int Shape { get; }

        public TimeSpan Pos { get; }

        /// <summary>
        /// Used by TextSplitter to group bookmarks; SBookMarkData itself does not override Equals,
        /// so plain equality stays reference-based.
        /// </summary>
        public static IEqualityComparer<SBookMarkData> ShapePosComparer { get; } = new ShapePosEqualityComparer();


        private sealed class ShapePosEqualityComparer : IEqualityComparer<SBookMarkData>
        {
            public bool Equals(SBookMarkData x, SBookMarkData y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (ReferenceEquals(x, null)) return false;
                if (ReferenceEquals(y, null)) return false;
                // Objects of different runtime types never match, even with equal shape and
                // position.
                if (x.GetType() != y.GetType()) return false;
                if (x.Shape == y.Shape)
                    return x.Pos.Equals(y.Pos);
                return false;
            }

            public int GetHashCode(SBookMarkData obj)
            {
                // Multiplication binds tighter than xor, so this is (Shape * 397) xor the position
                // hash; equal shape and position always give equal hashes.
                return obj.Shape * 397 ^ obj.Pos.GetHashCode();
            }
        }
    }

    internal class BgmData
    {
        public BgmData(int bgmLength, int bgmVolume, string bgmFile)
        {
            BgmLength = bgmLength;
            BgmVolume = bgmVolume;
            BgmFile = bgmFile;
        }
        /// <summary>
        /// TextSplitter copies these three values unchanged into the result's BgmSplitItem.
        /// </summary>
        public int BgmLength { get; }
        public int BgmVolume { get; }
        public string BgmFile { get; }
    }

    #endregion
}
