/*
 * Where a running slide show stands: slide, click within the slide and the slide's click count.
 * Positions are values: equal when all their fields are equal.
 */
using System;

namespace Cydevex.RealNarrators.PptApp.Playback
{
    public sealed class SlideShowPosition : IEquatable<SlideShowPosition>
    {
        public SlideShowPosition(uint slideId, int clickIndex, int clickCount, bool isLastSlide)
        {
            SlideId = slideId;
            ClickIndex = clickIndex;
            ClickCount = clickCount;
            IsLastSlide = isLastSlide;
        }

        public uint SlideId { get; }
        public int ClickIndex { get; }
        public int ClickCount { get; }
        public bool IsLastSlide { get; }
        public bool IsSlideStart => ClickIndex <= 0;
        public bool IsSlideEnd => ClickIndex >= ClickCount;
        public bool IsEndOfSlideShow => IsLastSlide && IsSlideEnd;

        /// <summary>
        /// The click index moved by <paramref name="delta"/>, kept within the slide.
        /// </summary>
        public int MoveClickIndex(int delta) => Math.Max(0, Math.Min(ClickCount, ClickIndex + delta));

        public bool Equals(SlideShowPosition other)
        {
            if (ReferenceEquals(null, other)) return false;
            return SlideId == other.SlideId && ClickIndex == other.ClickIndex && ClickCount == other.ClickCount && IsLastSlide == other.IsLastSlide;
        }

        public override bool Equals(object obj) => Equals(obj as SlideShowPosition);

        public override int GetHashCode() => HashCode.Combine(SlideId, ClickIndex, ClickCount, IsLastSlide);

        public static bool operator ==(SlideShowPosition left, SlideShowPosition right) => Equals(left, right);

        public static bool operator !=(SlideShowPosition left, SlideShowPosition right) => !Equals(left, right);

        public override string ToString()
        {
            return $"{nameof(SlideId)}: {SlideId}, {nameof(ClickIndex)}: {ClickIndex}/{ClickCount}, {nameof(IsLastSlide)}: {IsLastSlide}";
        }
    }
}
