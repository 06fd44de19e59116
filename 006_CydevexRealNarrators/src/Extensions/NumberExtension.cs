/*
 * Parses strings into nullable numbers, returning null instead of throwing when the text is null
 * or not a valid number in the current culture.
 */
namespace Cydevex.RealNarrators.Extensions
{
    public static class NumberExtension
    {
        public static int? TryParseInt(this string str)
        {
            if (int.TryParse(str, out var v))
            {
                return v;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Example: "1,5" parses as 15 where the comma is the thousands separator, and as 1.5 where
        /// it is the decimal separator.
        /// </summary>
        public static double? TryParseDouble(this string str)
        {
            if (double.TryParse(str, out var v))
            {
                return v;
            }
            else
            {
                return null;
            }
        }
    }
}
