/*
 * Checks the SRT and WebVTT writers on the same entries: ordering by start time, numbering from 1,
 * timestamp punctuation and how text lines are written.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Cydevex.RealNarrators.VideoTool.SubTitle;
using Xunit;

namespace Cydevex.RealNarrators.Tests.Media
{
    public class SubtitleWriterTests
    {
        /// <summary>
        /// The entries are out of time order, and their text holds a newline, a tag and an
        /// ampersand.
        /// </summary>
        static readonly SrtEntry[] Entries =
        {
            new SrtEntry("second <b> & more", TimeSpan.FromSeconds(3), TimeSpan.FromMilliseconds(4500)),
            new SrtEntry("first\nline two", TimeSpan.Zero, TimeSpan.FromSeconds(2)),
        };

        [Fact]
        public async Task WritesSrtInTimeOrder()
        {
            var path = Path.GetTempFileName();
            await SrtWriter.WriteSrt(path, Entries);

            var nl = Environment.NewLine;
            // SRT output sorts by start, puts a comma before milliseconds and copies text
            // unchanged, its newline included.
            Assert.Equal(
                "1" + nl + "00:00:00,000 --> 00:00:02,000" + nl + "first\nline two" + nl + nl +
                "2" + nl + "00:00:03,000 --> 00:00:04,500" + nl + "second <b> & more" + nl + nl,
                File.ReadAllText(path));
            File.Delete(path);
        }

        [Fact]
        public async Task WritesWebVttLinesEscapedAndSkipsEntriesWithoutText()
        {
            var path = Path.GetTempFileName();
            // The third entry has null text and must be dropped without leaving a gap in the
            // numbering.
            await WebVttWriter.WriteWebVtt(path, new[] { Entries[0], Entries[1], new SrtEntry(null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(2)) });

            var nl = Environment.NewLine;
            // WebVTT puts a dot before milliseconds, splits text on newlines, prefixes each line
            // with a dash and HTML-escapes <, > and &.
            Assert.Equal(
                "WEBVTT " + nl + nl +
                "1" + nl + "00:00:00.000 --> 00:00:02.000" + nl + "- first" + nl + "- line two" + nl + nl +
                "2" + nl + "00:00:03.000 --> 00:00:04.500" + nl + "- second &lt;b&gt; &amp; more" + nl + nl,
                File.ReadAllText(path));
            File.Delete(path);
        }
    }
}
