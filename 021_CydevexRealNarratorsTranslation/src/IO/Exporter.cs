/*
 * Writes replacements to XML using the TranslationFormat names: a root element with one entry per
 * replacement, each holding from, to and language children. ImportReader reads this same shape
 * back. File.Create replaces any existing file.
 */
using Cydevex.RealNarrators.Translation.Dictionary;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Cydevex.RealNarrators.Translation.IO
{
    public static class Exporter
    {
        private static readonly NLog.ILogger _logger = NLog.LogManager.GetCurrentClassLogger();

        public static void Export(IEnumerable<Replacement> replacements, string file)
        {
            var rootE = new XElement(TranslationFormat.RootName);
            var doc = new XDocument(rootE);

            foreach (var entry in replacements)
            {
                var entryE = new XElement(TranslationFormat.EntryName,
                    new XElement(TranslationFormat.FromName, entry.From),
                    new XElement(TranslationFormat.ToName, entry.To),
                    new XElement(TranslationFormat.LanguageName, entry.Language.Code)
                );
                rootE.Add(entryE);
            }

            using (var fs = File.Create(file))
            {
                doc.Save(fs);
            }
        }
    }
}
