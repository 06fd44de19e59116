/*
 * Reads the XML shape written by Exporter and yields an ImportingItem for each entry element
 * directly under the root. A missing from, to or language child becomes a null field, which
 * Importer then rejects. Any failure to load is logged and gives an empty sequence.
 */
using Cydevex.RealNarrators.Translation.Dictionary;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using NLog;

namespace Cydevex.RealNarrators.Translation.IO
{
    internal static class ImportReader
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public static IEnumerable<ImportingItem> Read(string file)
        {
            var rootE = Load(file);
            if (rootE == null)
            {
                yield break;
            }

            foreach (var entryE in rootE.Elements(TranslationFormat.EntryName))
            {
                var fromE = entryE.Element(TranslationFormat.FromName);
                var toE = entryE.Element(TranslationFormat.ToName);
                var langE = entryE.Element(TranslationFormat.LanguageName);

                yield return new ImportingItem(fromE?.Value, toE?.Value, langE?.Value);
            }
        }

        private static XElement Load(string file)
        {
            try
            {
                // Element returns null when the root is not named "translations". Read treats that
                // like a load failure.
                return XDocument.Load(file).Element(TranslationFormat.RootName);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                // Returning null instead of rethrowing lets a bad file end the import quietly with
                // nothing imported.
                return null;
            }
        }
    }
}
