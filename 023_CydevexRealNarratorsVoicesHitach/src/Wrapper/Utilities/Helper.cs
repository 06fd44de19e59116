/*
 * Helpers the engine contexts use to pass settings: the Shift_JIS code of a sign character (the
 * engine takes sign settings by that code), the delimiter flag of an engine delimiter index, and
 * the line end a symbol string must carry.
 */
using System.Text;

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.Utilities
{
    public static class Helper
    {
        private static readonly Encoding ShiftJis = GetShiftJis();

        private static Encoding GetShiftJis()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Encoding.GetEncoding("shift_jis");
        }

        /// <summary>
        /// The Shift_JIS code of the first character: one byte as is, two bytes as lead * 256 + trail.
        /// </summary>
        public static int GetSJisCharCode(this string s)
        {
            var bytes = ShiftJis.GetBytes(s.Substring(0, 1));
            return bytes.Length == 1 ? bytes[0] : (bytes[0] << 8) | bytes[1];
        }
    }

    public static class HitachiDelimitersHelper
    {
        /// <summary>
        /// Engine delimiter index 0..7 to its flag.
        /// </summary>
        public static HitachiDelimiters IndexToHitachiDelimiters(int index)
        {
            return (HitachiDelimiters)(1 << index);
        }
    }

    public static class Symbol
    {
        /// <summary>
        /// The engine reads a symbol string up to its line end, so one is added when missing.
        /// </summary>
        public static string EnsureEol(string sym)
        {
            return sym.EndsWith("\n") ? sym : sym + "\n";
        }
    }
}
