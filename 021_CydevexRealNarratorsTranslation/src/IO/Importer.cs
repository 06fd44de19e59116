/*
 * Turns an import file into Replacement objects for the given languages. Import chooses a reader
 * by file extension: CSV goes to BatchImportReader and everything else is read as XML by
 * ImportReader. Each raw ImportingItem is then checked by TryParse, and only those that pass are
 * yielded. Bad items are logged and skipped rather than stopping the import. The sequence is lazy,
 * so the file is read only as it is enumerated.
 */
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Translation.Dictionary;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NLog;

namespace Cydevex.RealNarrators.Translation.IO
{
    public static class Importer
    {
        private static readonly ILogger _logger;

        static Importer()
        {
            _logger = LogManager.GetCurrentClassLogger();
        }

        public static IEnumerable<Replacement> Import(string file, IReadOnlyList<TranslationLanguage> languages)
        {
            var reader = GetReader(file);
            foreach (var item in reader(file))
            {
                Replacement replacement;
                if (TryParse(item, languages, out replacement))
                {
                    yield return replacement;
                }
            }
        }

        private static Func<string, IEnumerable<ImportingItem>> GetReader(string file)
        {
            // "data.CSV" picks the CSV reader. "data.xml", or a file with no extension (where
            // GetExtension returns an empty string), falls through to XML.
            if (Path.GetExtension(file).EndsWith(".csv", StringComparison.OrdinalIgnoreCase))
            {
                _logger.Info("CSVモード");
                return BatchImportReader.Read;
            }
            else
            {
                _logger.Info("XMLモード");
                return ImportReader.Read;
            }
        }

        /// <summary>
        /// Rejects an item whose from or to is empty, or whose language is blank. Whitespace-only
        /// from or to text is still accepted. Any exception during the checks is logged and treated
        /// as a failed item, so one bad record never ends the enumeration.
        /// </summary>
        private static bool TryParse(ImportingItem item, IReadOnlyList<TranslationLanguage> languages, out Replacement replacement)
        {
            try
            {
                var from = item.FromName;
                var to = item.ToName;
                var lang = item.LanguageName;
                if (from.IsNullOrEmpty())
                {
                    _logger.Error("翻訳元{0}は正しい形式ではありません。{1}", from, item);
                    replacement = null;
                    return false;
                }
                if (to.IsNullOrEmpty())
                {
                    _logger.Error("翻訳先{0}は正しい形式ではありません。{1}", to, item);
                    replacement = null;
                    return false;
                }
                if (lang.IsNullOrWhiteSpace())
                {
                    _logger.Error("翻訳言語{0}は正しい形式ではありません。{1}", lang, item);
                    replacement = null;
                    return false;
                }
                // The raw string is either a CSV column header or an XML language value. Matching
                // is left to Is, and the first language it accepts wins.
                var language = languages.FirstOrDefault(x => x.Is(lang));
                if (language == null)
                {
                    // The log lists every supported language to show which values would have
                    // matched.
                    _logger.Error("{0} は対応する言語ではありません。{1}\r\n{2}", lang, item, languages.ToStrings(", "));
                    replacement = null;
                    return false;
                }
                replacement = new Replacement() { From = from, To = to, Language = language };
                return true;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                replacement = null;
                return false;
            }

           
        }
    }
}
