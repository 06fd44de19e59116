/*
 * Reads a CSV file that has a "from" column and one column per language, and yields an
 * ImportingItem for each non-empty translation cell. Read takes the first record as the header and
 * uses CheckHeader to find the "from" column. It then passes each data row to ReadEntry. The
 * sequence is lazy, so the file stays open until enumeration finishes or the enumerator is
 * disposed. A file that cannot be read, has no header or has no "from" column is logged and gives
 * an empty sequence.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using CsvHelper;
using NLog;
using Cydevex.RealNarrators.Extensions;

namespace Cydevex.RealNarrators.Translation.IO
{
    internal static class BatchImportReader
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public static IEnumerable<ImportingItem> Read(string file)
        {
            using (var tr = new StreamReader(file))
            using (var csv = new CsvReader(tr, CultureInfo.InvariantCulture))
            {
                // With this set to null, rows that are shorter than the header do not raise an
                // error, and their absent cells are skipped later as empty.
                csv.Configuration.MissingFieldFound = null;
                if (!csv.Read())
                {
                    _logger.Error("CSVファイルが読み込めません。{0}", file);
                    yield break;
                }

                if (!csv.ReadHeader())
                {
                    _logger.Error("CSVヘッダーが読み込めません。{0}", file);
                    yield break;
                }

                int fromHeaderIndex;
                if (!CheckHeader(csv.Context.HeaderRecord, out fromHeaderIndex))
                {
                    _logger.Error("CSVヘッダーが正しい形式ではありません。{0}", file);
                    yield break;
                }
                _logger.Debug("CSVヘッダーインデックス: {0}, {1}, {2}", fromHeaderIndex, csv.Context.RawRecord, file);

                while (csv.Read())
                {
                    foreach (var item in ReadEntry(csv, fromHeaderIndex))
                    {
                        yield return item;
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns the index of the first header cell equal to "from", ignoring case. For example,
        /// the header "English,FROM,Japanese" gives 1. With no such column it reports -1 and
        /// returns false.
        /// </summary>
        private static bool CheckHeader(string[] headerRecord, out int fromHeaderIndex)
        {
            for (int i = 0; i < headerRecord.Length; i++)
            { 
                if (string.Equals(headerRecord[i], "from", StringComparison.InvariantCultureIgnoreCase))
                {
                    fromHeaderIndex = i;
                    return true;
                }
            }

            fromHeaderIndex = -1;
            return false;
        }

        /// <summary>
        /// Pairs the row's "from" value with every other non-empty cell and uses that cell's column
        /// header as the language string. For example, with the header "from,Japanese,English", the
        /// row "cat,neko," yields only ("cat", "neko", "Japanese").
        /// </summary>
        private static IEnumerable<ImportingItem> ReadEntry(CsvReader csv, int fromHeaderIndex)
        {
            _logger.Trace("CSV: {0}", csv.Context.RawRecord);
            // An empty "from" cell is still passed on. Importer rejects it later.
            var name = csv.GetField(fromHeaderIndex);

            for (int i = 0; i < csv.Context.HeaderRecord.Length; i++)
            {
                if (i == fromHeaderIndex)
                {
                    continue;
                }

                var text = csv.GetField(i);
                if (text.IsNullOrEmpty())
                {
                    continue;
                }

                // The header text goes through unchanged. Matching it to a real language is left
                // to Importer.
                var langName = csv.Context.HeaderRecord[i];
                yield return new ImportingItem(name, text, langName);
            }
        }
        

    }
}
