/*
 * Parses an SRT file into SrtEntry values. The whole file is read as UTF-8 and passed through
 * NormalizeNewLine. The text is split where a blank CRLF line is followed by an index line and a
 * timing line, and each block is converted. Blocks that fail to convert are dropped. The nested
 * Result type carries either a value or a failure flag from conversion to filtering.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Cydevex.RealNarrators.Extensions;

namespace Cydevex.RealNarrators.VideoTool.SubTitle
{
    public static class SrtReader
    {
        /// <summary>
        /// Matches only the second CRLF of a blank line, since the first one sits in the
        /// lookbehind. It matches only when an index line and a d:d:d,d --&gt; d:d:d,d line follow.
        /// A blank line inside a cue's text therefore does not split the cue.
        /// </summary>
        static readonly Regex Regex = new Regex(@"(?<=\r\n)\r\n(?=\d+\r\n\d+:\d+:\d+,\d+\s+-->\s+\d+:\d+:\d+,\d+)", RegexOptions.Multiline | RegexOptions.Compiled);

        public static async Task<IEnumerable<SrtEntry>> Read(string src)
        {
            var text = (await ReadAll(src)).NormalizeNewLine();

            // The Select and Where steps run when the result is enumerated, not when Read returns,
            // and they run again on each enumeration.
            return new StringSegment(text).Split(Regex)
                .Select(Conv)
                .Where(x => x.Ok)
                .Select(x => x.Value);
        }

        static async Task<string> ReadAll(string src)
        {
            using (var s = File.OpenRead(src))
            using (var textReader = new StreamReader(s, new UTF8Encoding(true)))
            {
                return await textReader.ReadToEndAsync();
            }
        }

        static Result<SrtEntry> Conv(StringSegment arg)
        {
            using (var sr = new StringReader(arg.SubString()))
            {
                // A block whose first line is not an integer is rejected.
                var index = ReadIndex(sr);

                if (index < 0)
                {
                    return Result<SrtEntry>.Error();
                }

                var (start, end) = ReadTime(sr);

                // Only end is checked, because ReadTime sets both values to MinValue together when
                // the timing line doesn't match.
                if (end == TimeSpan.MinValue)
                {
                    return Result<SrtEntry>.Error();
                }

                // Everything after the timing line, line breaks included, becomes the cue text.
                var text = sr.ReadToEnd();

                return new Result<SrtEntry>(new SrtEntry(text, start, end));
            }
        }

        static int ReadIndex(TextReader tr)
        {
            // Returns -1 when the line does not parse as an integer, which marks the block as
            // invalid.
            return tr.ReadLine().TryParseInt() ?? -1;
        }

        static (TimeSpan, TimeSpan) ReadTime(TextReader tr)
        {
            // For example, 00:01:02,500 --> 00:01:04,000 gives a start of 1 min 2.5 s and an end
            // of 1 min 4 s.
            var m = Regex.Match(tr.ReadLine(), @"(?<start>\d+:\d+:\d+,\d+)\s+-->\s+(?<end>\d+:\d+:\d+,\d+)");

            if (m.Success)
            {
                var startStr = m.Groups["start"].Value;
                var endStr = m.Groups["end"].Value;

                var format = new DateTimeFormatInfo();

                // ParseExact needs two-digit hour, minute and second fields and three-digit
                // milliseconds. A line the regex accepts with other widths, such as 0:01:02,5,
                // makes it throw a FormatException that nothing here catches.
                var start = TimeSpan.ParseExact(startStr, @"hh\:mm\:ss\,fff", format);
                var end = TimeSpan.ParseExact(endStr, @"hh\:mm\:ss\,fff", format);

                return (start, end);
            }

            return (TimeSpan.MinValue, TimeSpan.MinValue);
        }

        /// <summary>
        /// Carries either a value or a status. A result built with the public constructor is Ok.
        /// End and Error build empty results, and reading Value on them throws
        /// InvalidOperationException.
        /// </summary>
        readonly struct Result<T>
        {
            readonly T _value;

            public static Result<T> End() => new Result<T>(true, false);

            public static Result<T> Error() => new Result<T>(false, true);

            public Result(T value)
            {
                _value = value;
                Ended = false;
                Failed = false;
            }

            Result(bool ended, bool failed)
            {
                _value = default;
                Ended = ended;
                Failed = failed;
            }

            public T Value
            {
                get
                {
                    if (Ended || Failed)
                    {
                        throw new InvalidOperationException();
                    }

                    return _value;
                }
            }

            public bool Ended { get; }

            public bool Failed { get; }

            public bool Ok => !Ended && !Failed;
        }
    }
}
