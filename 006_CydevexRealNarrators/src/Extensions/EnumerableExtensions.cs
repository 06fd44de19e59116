/*
 * Formats sequences as text and tests them for emptiness, with separate non-generic and generic
 * overloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators.Extensions
{
    public static class EnumerableExtensions
    {
        public static string ToLines(this IEnumerable self)
        {
            // Calls ToStrings with a newline separator, so the result has one item per line.
            return self.ToStrings(Environment.NewLine);
        }

        public static string ToLines<T>(this IEnumerable<T> self)
        {
            return self.ToStrings(Environment.NewLine);
        }

        public static string ToStrings(this IEnumerable self, string sepalator = ", ")
        {
            if (self == null) return "<null>";
            // OfType<object> drops null items, so they add neither text nor a separator. The
            // generic overload below calls ToString on each item and throws on a null item.
            return string.Join(sepalator, self.OfType<object>().Select(x => x.ToString()));
        }

        public static string ToStrings<T>(this IEnumerable<T> self, string sepalator = ", ")
        {
            if (self == null) return "<null>";
            return string.Join(sepalator, self.Select(x => x.ToString()));
        }

        public static bool IsNullOrEmpty(this IEnumerable self)
        {
            if (self == null) return true;
            // Only the first element is requested, so a long or lazy sequence is not fully
            // enumerated. A sequence holding only nulls counts as empty here.
            return !self.OfType<object>().Any();
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> self)
        {
            if (self == null) return true;
            return !self.Any();
        }
    }
}
