/*
 * Reads a PowerPoint media item's total length and its trimmed start and end points, treats each
 * number as milliseconds, and packs them as TimeSpans into an immutable TimeInfo, whose ToString
 * prints all three for logging or debugging.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;

namespace Cydevex.RealNarrators.PptApp.Edit
{
    public class TimeInfo
    {
        public TimeInfo(TimeSpan length, TimeSpan start, TimeSpan end)
        {
            Length = length;
            Start = start;
            End = end;
        }

        public TimeSpan Length
        {
            get;
        }

        public TimeSpan Start
        {
            get;
        }

        public TimeSpan End
        {
            get;
        }

        public override string ToString()
        {
            return $"{nameof(Length)}: {Length}, {nameof(Start)}: {Start}, {nameof(End)}: {End}";
        }
    }

    internal static class TimeInfoHelper
    {
        public static TimeInfo From(MediaFormat mediaFormat)
        {
            var length = mediaFormat.Length;
            var start = mediaFormat.StartPoint;
            var end = mediaFormat.EndPoint;

            // Each raw value is a millisecond count, so a StartPoint of 1500 becomes
            // 00:00:01.5000000 and a Length of 60000 becomes 00:01:00.
            var l = TimeSpan.FromMilliseconds(length);
            var s = TimeSpan.FromMilliseconds(start);
            var e = TimeSpan.FromMilliseconds(end);

            return new TimeInfo(l, s, e);
        }
    }
}
