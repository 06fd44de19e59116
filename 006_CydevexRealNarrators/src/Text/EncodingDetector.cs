/*
 * Reads a whole stream as text: a byte order mark picks UTF-8/16/32, otherwise strict UTF-8 is
 * tried and Shift_JIS (code page 932) is the fallback.
 */
using System.IO;
using System.Linq;

namespace Cydevex.RealNarrators.Text
{
    public static class EncodingDetector
    {
        public static string GetString(Stream stream)
        {
            using var memory = new MemoryStream();
            // Reads from the stream's current position to its end.
            stream.CopyTo(memory);
            var bytes = memory.ToArray();

            // The UTF-32 little-endian mark starts with the UTF-16 little-endian mark, so the
            // UTF-32 encodings must be tried first.
            var boms = new System.Text.Encoding[]
            {
                new System.Text.UTF32Encoding(false, true), new System.Text.UTF32Encoding(true, true),
                System.Text.Encoding.UTF8, System.Text.Encoding.Unicode, System.Text.Encoding.BigEndianUnicode,
            };
            foreach (var encoding in boms)
            {
                var preamble = encoding.GetPreamble();
                if (bytes.Length >= preamble.Length && bytes.Take(preamble.Length).SequenceEqual(preamble))
                {
                    // The mark is skipped so that it does not become a leading character.
                    return encoding.GetString(bytes, preamble.Length, bytes.Length - preamble.Length);
                }
            }

            try
            {
                // Throwing on invalid bytes instead of substituting them is what sends non-UTF-8
                // text to the fallback. An empty stream gives an empty string here.
                return new System.Text.UTF8Encoding(false, true).GetString(bytes);
            }
            catch (System.Text.DecoderFallbackException)
            {
                // Code page 932 must be registered through the provider before GetEncoding can
                // return it on .NET Core and later.
                System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
                return System.Text.Encoding.GetEncoding(932).GetString(bytes);
            }
        }
    }
}
