/*
 * The groups of a split note (SplitResult): readings per animation (MainSequence), readings per
 * media bookmark (SubSequence), and the note's BGM and chapter.
 */
using System;
using System.Collections.Generic;

namespace Cydevex.RealNarrators.TextProcessing
{
    /// <summary>
    /// Readings that go with animation Index; index -1 holds what comes before the first
    /// &lt;SAnime&gt; tag (played at the slide start). SAnimeValue is the tag's value (-1 when none).
    /// </summary>
    public class AnimationSplitItem
    {
        public AnimationSplitItem(int index, int sAnimeValue, IReadOnlyList<IReadingInfo> readingInfos)
        {
            Index = index;
            SAnimeValue = sAnimeValue;
            ReadingInfos = readingInfos;
        }

        public int Index { get; }

        public int SAnimeValue { get; }

        public bool IsSlideStart => Index == -1;

        public IReadOnlyList<IReadingInfo> ReadingInfos { get; }
    }

    public class BookMarkSplitItem
    {
        public BookMarkSplitItem(int shapeId, TimeSpan position, IReadOnlyList<IReadingInfo> readingInfos)
        {
            ShapeId = shapeId;
            Position = position;
            ReadingInfos = readingInfos;
        }

        public int ShapeId { get; }

        public TimeSpan Position { get; }

        public IReadOnlyList<IReadingInfo> ReadingInfos { get; }
    }

    public class BgmSplitItem
    {
        public BgmSplitItem(string file, int volume, int length)
        {
            File = file;
            Volume = volume;
            Length = length;
        }

        public string File { get; }

        public int Volume { get; }

        public int Length { get; }
    }

    public class ChapterSplitItem
    {
        public ChapterSplitItem(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
