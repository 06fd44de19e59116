/*
 * Recognises the current PowerPoint file types (.pptx, .ppsx, .pptm) by extension and builds their
 * open-dialog filter text, in the same way as the older-format type.
 */
using System;
using System.IO;
using System.Linq;
using Cydevex.RealNarrators.Extensions;

namespace Cydevex.RealNarrators
{
    public static class PptxDocumentType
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
            // Path.GetExtension keeps the dot and returns only the last extension, so "a.ppt.pptx"
            // gives ".pptx"; the case-insensitive match accepts ".PPTM" as well.
            return Extensions.Any(e => ext.EndsWith(e, StringComparison.InvariantCultureIgnoreCase));
        }



        static PptxDocumentType()
        {
            Name = "PowerPoint";
            Description = "PowerPointプレゼンテーション";
            Extensions = new[] { ".pptx", ".ppsx", ".pptm" };
            var samples = Extensions.Select(e => "*" + e).ToArray();
            SamplePart = string.Join(",", samples);
            FilterPart = string.Join(";", samples);
            // This gives "PowerPointプレゼンテーション (*.pptx,*.ppsx,*.pptm)|*.pptx;*.ppsx;*.pptm".
            // Samples are joined with commas for display and with semicolons for matching.
            Filter = Description + " (" + SamplePart + ")" + "|" + FilterPart;
        }
    }
}
