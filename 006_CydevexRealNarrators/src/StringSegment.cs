/*
 * Represents an immutable view of a range of a string, given by Text, Start and an exclusive End.
 * Every constructor runs CheckRange. Each move or slice method returns a new segment over the same
 * Text, so positions stay absolute in the full string. Split recovers where each piece lies in the
 * full string.
 */
using System;
using System.Collections.Generic;

namespace Cydevex.RealNarrators
{
    public class StringSegment : IEquatable<StringSegment>
    {
        /// <summary>
        /// The text must not be null; its Length is read before any check.
        /// </summary>
        public StringSegment(string text)
        {
            Text = text;
            Start = 0;
            Length = text.Length;
            CheckRange(Text, Start, End);
        }
        public StringSegment(string text, int start)
        {
            Text = text;
            Start = start;
            Length = text.Length - start;
            CheckRange(Text, Start, End);
        }
        public StringSegment(string text, int start, int length)
        {
            Text = text;
            Start = start;
            Length = length;
            CheckRange(Text, Start, End);
        }

        /// <summary>
        /// The merged segment runs from the smallest Start to the largest End and includes any
        /// gaps. For example, [2,5) and [8,10) give Start 2, Length 8. All segments must share
        /// equal Text.
        /// </summary>
        public StringSegment(params StringSegment[] segments)
        {
            if (segments == null)
            {
                throw new ArgumentNullException(nameof(segments));
            }
            if (segments.Length < 1)
            {
                throw new ArgumentException(nameof(segments));
            }
            if (!System.Linq.Enumerable.All(segments, x => x.Text.Equals(System.Linq.Enumerable.First(segments).Text)))
            {
                throw new ArgumentException(nameof(segments));
            }
            var start = System.Linq.Enumerable.Min(segments, x => x.Start);
            var length = System.Linq.Enumerable.Max(segments, x => x.End) - start;
            Text = System.Linq.Enumerable.First(segments).Text;
            this.Start = start;
            this.Length = length;
            CheckRange(Text, Start, End);
        }

        public char this[int i]
        {
            get
            {
                // The index is relative to the segment, so index 0 reads Text[Start].
                if (i < 0 || i >= Length)
                {
                    throw new IndexOutOfRangeException();
                }
                return Text[Start + i];
            }
        }

        public string Text { get; }
        public int Start { get; }
        public int Length { get; }
        public int End => Start + Length;
        public bool IsEmpty => Length <= 0;
        public bool Any => Length > 0;

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((StringSegment)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash uses the same invariant-culture comparison of Text as Equals, so
                // segments that are equal also hash the same.
                var hashCode = StringComparer.InvariantCulture.GetHashCode(Text);
                hashCode = (hashCode * 397) ^ Start;
                hashCode = (hashCode * 397) ^ Length;
                return hashCode;
            }
        }

        public string SubStringBefore()
        {
            return Text.Substring(0, Start);
        }
        public string SubString()
        {
            return Text.Substring(Start, Length);
        }

        /// <summary>
        /// Keeps End fixed. Start 3, Length 5 (End 8) with MoveStart(2) gives Start 5, Length 3; a
        /// negative diff extends the segment to the left.
        /// </summary>
        public StringSegment MoveStart(int startDiff)
        {
            var start = Start + startDiff;
            var length = Length - startDiff;
            return new StringSegment(Text, start, length);
        }

        /// <summary>
        /// Keeps Start fixed and shifts End by endDiff.
        /// </summary>
        public StringSegment MoveEnd(int endDiff)
        {
            var length = Length + endDiff;
            return new StringSegment(Text, Start, length);
        }

        public StringSegment ChangeLength(int length)
        {
            return new StringSegment(Text, Start, length);
        }

        public StringSegment MoveStart(string text, StringComparison stringComparison)
        {
            // IndexOf returns an index into the whole Text, so subtracting Start turns it into a
            // shift. If the text is not found, the result is an equal copy.
            var index = IndexOf(text, stringComparison);
            if (index == -1)
            {
                return MoveStart(0);
            }
            else
            {
                return MoveStart(index - Start);
            }
        }

        public int IndexOf(string text, StringComparison stringComparison)
        {
            // The search covers only [Start, End), but the index it returns counts from the start
            // of the whole Text.
            return Text.IndexOf(text, Start, Length, stringComparison);
        }

        public override string ToString()
        {
            return SubString();
        }

        public bool Contains(StringSegment segment)
        {
            // This uses ordinal string inequality. The segment counts as contained only if both
            // Start and End lie inside this segment's range.
            if (Text != segment.Text)
            {
                return false;
            }
            if (Start > segment.Start)
            {
                return false;
            }
            if (End < segment.End)
            {
                return false;
            }
            return true;
        }

        public bool Contains(string text, StringComparison stringComparison)
        {
            return Text.IndexOf(text, Start, Length, stringComparison) != -1;
        }

        /// <summary>
        /// The offset counts from this segment's Start; the new segment begins at Start + offset.
        /// </summary>
        public StringSegment SubStringSegment(int offset, int length)
        {
            if (offset < 0)
            {
                throw new ArgumentException(nameof(offset));
            }
            if (Start + offset + length > End)
            {
                throw new ArgumentException(nameof(length));
            }
            return new StringSegment(Text, Start + offset, length);
        }

        /// <summary>
        /// Splits the segment's text, then finds each piece again in Text, starting from the end of
        /// the previous piece. Each result then carries its absolute position. For example, "a,b"
        /// with "," gives "a" at 0 and "b" at 2.
        /// </summary>
        public IEnumerable<StringSegment> Split(string[] sepalator, StringSplitOptions options)
        {
            StringSegment StringSegmentFactory(int offset, string text)
            {
                return new StringSegment(Text, offset, text.Length);
            }
            var offset = Start;
            foreach (var splitText in SubString().Split(sepalator, options))
            {
                // Empty pieces are always skipped, whatever the options say.
                if (string.IsNullOrEmpty(splitText))
                {
                    continue;
                }
                // The ordinal search is limited to [offset, End), so a piece cannot match text
                // outside the segment or before the previous piece.
                var found = Text.IndexOf(splitText, offset, End - offset, StringComparison.Ordinal);
                if (found != -1)
                {
                    offset = found;
                }
                yield return StringSegmentFactory(offset, splitText);
                offset += splitText.Length;
            }
        }

        public bool Equals(StringSegment other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Segments are equal only when their texts are equal under the invariant culture and
            // their positions and lengths are the same.
            return string.Equals(Text, other.Text, StringComparison.InvariantCulture) &&
                    Start == other.Start && Length == other.Length;
        }

        /// <summary>
        /// The end is exclusive, so End equal to text.Length is allowed.
        /// </summary>
        private static void CheckRange(string text, int start, int end)
        {
            if (start < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(start));
            }
            if (end > text.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(end));
            }
        }
    }
}
