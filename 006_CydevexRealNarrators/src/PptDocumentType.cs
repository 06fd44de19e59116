/*
 * Recognises the older PowerPoint file types (.ppt, .pps) by extension and builds their
 * open-dialog filter text. The static constructor fills all of these properties once.
 */
using System;
using System.IO;
using System.Linq;
using Cydevex.RealNarrators.Extensions;

namespace Cydevex.RealNarrators
{
    public static class PptDocumentType
    {
        public static string Name { get; }
        public static string Description { get; }
        public static string[] Extensions { get; }
        public static string Filter { get; }
        public static string SamplePart { get; }
        public static string FilterPart { get; }

        public static bool IsSupported(string path)
        {
            if (path.IsNullOrWhiteSpace())
            {
                return false;
            }
            var ext = Path.GetExtension(path);
            if (ext.IsNullOrWhiteSpace())
            {
                return false;
            }
            // The comparison ignores case, so "Deck.PPS" gives ".PPS", which matches ".pps";
            // ".pptx" does not end with ".ppt", so the two document types stay apart.
            return Extensions.Any(e => ext.EndsWith(e, StringComparison.InvariantCultureIgnoreCase));
        }

        static PptDocumentType()
        {
            Name = "PowerPoint旧形式";
            Description = "PowerPoint 97-2007プレゼンテーション";
            Extensions = new[] { ".ppt", ".pps" };
            // Extensions must be assigned before this step because the filter parts are built from
            // it.
            var samples = Extensions.Select(e => "*" + e).ToArray();
            SamplePart = string.Join(",", samples);
            FilterPart = string.Join(";", samples);
            // This gives "PowerPoint 97-2007プレゼンテーション (*.ppt,*.pps)|*.ppt;*.pps": the display
            // text, a bar, then semicolon-separated patterns, as the open-dialog filter format
            // expects.
            Filter = Description + " (" + SamplePart + ")" + "|" + FilterPart;
        }
    }
}
