/*
 * String helpers for emptiness checks, line-break normalisation and splitting, plus an int clamp.
 * NormalizeNewLine and RemoveNewLine go through a first step that turns CRLF and lone CR into LF;
 * the other line-ending styles are produced from that.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Cydevex.RealNarrators.Extensions
{
    public static class StringExtension
    {
        public static TextReader ToTextReader(this string str)
        {
            return new StringReader(str);
        }

        /// <summary>
        /// False for null, empty or whitespace-only text. HasContentOrWhiteSpace below accepts
        /// whitespace and is false only for null or empty.
        /// </summary>
        public static bool HasContent(this string str)
        {
            return !str.IsNullOrWhiteSpace();
        }

        public static bool HasContentOrWhiteSpace(this string str)
        {
            return !str.IsNullOrEmpty();
        }

        public static bool IsNullOrEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }

        public static bool IsNullOrWhiteSpace(this string str)
        {
            return string.IsNullOrWhiteSpace(str);
        }

        public static string NormalizeNewLine(this string str, NewLine el = NewLine.System)
        {
            // Null and empty are returned as is. Any value other than Cr, Lf or Crlf, including
            // System, uses Environment.NewLine.
            if (string.IsNullOrEmpty(str)) return str;

            switch (el)
            {
                case NewLine.Cr:
                    return NormalizeNewLineToCr(str);
                case NewLine.Lf:
                    return NormalizeNewLineToLf(str);
                case NewLine.Crlf:
                    return NormalizeNewLineToCrlf(str);
                default:
                    return NormalizeNewLineToSystem(str);
            }
        }

        public static string EnsureLineBreak(this string str)
        {
            // Null throws. Only Environment.NewLine counts, so on Windows a string ending in a
            // bare \n still gets \r\n appended.
            if (str.EndsWith(Environment.NewLine))
                return str;
            return str + Environment.NewLine;
        }

        public static string RemoveNewLine(this string self)
        {
            return NormalizeNewLineToLf(self).Replace("\n", "");
        }
        /// <summary>
        /// Splits at each position right after a \n that is not followed by another \n. Pieces keep
        /// their line break, and blank lines stay attached to the line before: "a\n\nb\n" gives
        /// "a\n\n", "b\n" and a final empty string. A lone \r is not a break here.
        /// </summary>
        private static readonly Regex _splitLineBreakRegex =
            new Regex($@"(?<=\n)(?!\n)", RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

        public static IEnumerable<string> SplitByLineBreak(this string self)
        {
            return _splitLineBreakRegex.Split(self);
        }

        public static IEnumerable<string> SplitIncludeSplitter(this string self, string splitter)
        {
            // The capture group makes Regex.Split return the splitter as its own element: "a,b"
            // with "," gives "a", ",", "b". Escaping makes splitters such as "." match literally.
            var pattern = "(" + Regex.Escape(splitter) + ")";
            return Regex.Split(self, pattern);
        }

        private static string NormalizeNewLineToCr(string str)
        {
            return str.Replace("\r\n", "\r").Replace("\n", "\r");
        }

        private static string NormalizeNewLineToLf(string str)
        {
            // CRLF must be replaced before a lone CR; otherwise "\r\n" would become two line
            // breaks. The Cr variant above relies on the same order.
            return str.Replace("\r\n", "\n").Replace("\r", "\n");
        }

        private static string NormalizeNewLineToCrlf(string str)
        {
            // Going through LF first keeps an existing CRLF from doubling into \r\r\n.
            return NormalizeNewLineToLf(str).Replace("\n", "\r\n");
        }

        private static string NormalizeNewLineToSystem(string str)
        {
            return NormalizeNewLineToLf(str).Replace("\n", Environment.NewLine);
        }
    }

    public static class ValueFixer
    {
        /// <summary>
        /// 値を範囲にフィットさせる
        /// </summary>
        public static int Between(this int self, int min, int max)
        {
            // Example: 15 with 0 and 10 gives 10, and -3 gives 0. If min exceeds max, values below
            // min return min.
            if (self < min)
            {
                return min;
            }
            else if (self > max)
            {
                return max;
            }
            else
            {
                return self;
            }
        }
    }
}
