/*
 * Checks that ReadAsText picks the encoding from the bytes themselves, returning the same Japanese
 * text from a Shift_JIS stream with no marker and from a UTF-16 stream that opens with its byte
 * order mark.
 */
using System.IO;
using System.Text;
using Cydevex.RealNarrators.Extensions.IO;
using Xunit;

namespace Cydevex.RealNarrators.Tests.Core
{
    public class EncodingDetectorTests
    {
        [Fact]
        public void ReadsShiftJisAndBomText()
        {
            // Code page 932 exists on .NET Core only after this provider is registered; without it
            // GetEncoding(932) throws.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            const string text = "日本語,にほんご";
            var sjis = new MemoryStream(Encoding.GetEncoding(932).GetBytes(text));
            var utf16 = new MemoryStream(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(Encoding.Unicode.GetPreamble(), Encoding.Unicode.GetBytes(text))));

            Assert.Equal(text, sjis.ReadAsText());
            Assert.Equal(text, utf16.ReadAsText());
        }
    }
}
