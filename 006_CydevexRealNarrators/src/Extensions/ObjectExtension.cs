/*
 * DumpOnDebug always returns an empty string. TryDump is compiled in only for DEBUG builds and
 * fills a string with an ObjectDumper dump of the value.
 */
using System.Diagnostics;
using Cydevex.RealNarrators.PptApp;

namespace Cydevex.RealNarrators.Extensions
{
    public static class ObjectExtension
    {
        public static string DumpOnDebug<T>(this T self)
        {
            return "";
        }

        [Conditional("DEBUG")]
        private static void TryDump<T>(this T self, ref string str)
        {
            str = ObjectDumper.Dump(self, typeof(T), 4);
        }
    }
}
