/*
 * Immutable subtitle cue with its text and its start and end times, used by the SRT reader and by
 * the SRT and WebVTT writers. ToString is used for trace logging.
 */
using System;

namespace Cydevex.RealNarrators.VideoTool.SubTitle
{
    public sealed class SrtEntry
    {
        public SrtEntry(string text, TimeSpan start, TimeSpan end)
        {
            Text = text;
            Start = start;
            End = end;
        }

        public string Text { get; }

        public TimeSpan Start { get; }

        public TimeSpan End { get; }

        public override string ToString() => $"{nameof(Start)}: {Start}, {nameof(End)}: {End}, {nameof(Text)}: {Text}";
    }
}
