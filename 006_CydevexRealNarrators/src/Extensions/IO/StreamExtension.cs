/*
 * Reads a whole stream as text, leaving the encoding choice to EncodingDetector.
 */
using System.IO;
using Cydevex.RealNarrators.Text;

namespace Cydevex.RealNarrators.Extensions.IO
{
    public static class StreamExtension
    {
        public static string ReadAsText(this Stream s) => EncodingDetector.GetString(s);
    }
}
