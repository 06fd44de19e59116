/*
 * Writes replacements as a CSV template in the layout BatchImportReader reads: a "from" column,
 * then one column per language headed by the language's Name. There is one row per distinct From
 * string, and a cell stays empty where that language has no replacement. The file is written as
 * UTF-8 with a byte-order mark.
 */
using CsvHelper;
using Cydevex.RealNarrators.Translation.Dictionary;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using NLog;

namespace Cydevex.RealNarrators.Translation.IO
{
    public static class BatchImportTemplate
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public static void Save(IEnumerable<Replacement> replacements, IReadOnlyList<TranslationLanguage> languages, string file)
        {
            var rList = replacements.ToList();
            var langs = rList.Select(x => x.Language).Distinct().ToList();
            var fromStrings = rList.GroupBy(x => x.From);
            // OrderBy is stable, so languages that already have replacements come first and each
            // group keeps its given order. For example, given [English, Japanese, French] with
            // replacements only in Japanese, the columns are from, Japanese, English, French.
            var langsSorted = languages.OrderBy(x => langs.Contains(x) ? 0 : 1).ToList();

            using (var tw = new StreamWriter(file, false, new UTF8Encoding(true)))
            using (var csv = new CsvWriter(tw, CultureInfo.InvariantCulture))
            {
                // ヘッダー
                csv.WriteField("from");
                foreach (var lang in langsSorted)
                {
                    csv.WriteField(lang.Name);
                }
                csv.NextRecord();
                // 内容
                foreach (var fromString in fromStrings)
                {
                    csv.WriteField(fromString.Key);
                    foreach (var lang in langsSorted)
                    {
                        // When several replacements share both From and language, only the first
                        // is written.
                        var toString = fromString.FirstOrDefault(x => x.Language.Equals(lang));
                        if (toString != null)
                        {
                            csv.WriteField(toString.To);
                        }
                        else
                        {
                            csv.WriteField(string.Empty);
                        }
                    }
                    csv.NextRecord();
                }
            }
        }
    }
}
