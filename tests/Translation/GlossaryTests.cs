/*
 * Covers the translation glossary. It tests a TranslationDictionary kept in a database file in a
 * fresh temporary directory, its edit context with saving and cancelling, CSV and text import and
 * export, and TranslationDictionarySplitter. Open refreshes AzureTranslationLanguages from the
 * local server first and hands the same list to the dictionary. The tests also pass LanguageList
 * to the importer and the template, which match language names and codes against it.
 */
using System.IO;
using System.Linq;
using System.Text;
using AzureTranslatorStub;
using Cydevex.RealNarrators.Translation;
using Cydevex.RealNarrators.Translation.Azure;
using Cydevex.RealNarrators.Translation.Dictionary;
using Cydevex.RealNarrators.Translation.IO;
using Xunit;

namespace Cydevex.RealNarrators.Tests.Translation
{
    public class GlossaryTests
    {
        /// <summary>
        /// Entries print as From&gt;To&gt;code and are sorted, so the comparison does not depend on
        /// the order the store returns them in.
        /// </summary>
        private static string Dump(System.Collections.Generic.IEnumerable<Replacement> items) =>
            string.Join("|", items.Select(x => $"{x.From}>{x.To}>{x.Language.Code}").OrderBy(x => x));

        private static (TranslationDictionary, AzureTranslationLanguages, string) Open(AzureTranslatorServer server)
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            var languages = new AzureTranslationLanguages(new AzureClient(new TestAzureSettings { TranslateBasePath = server.BaseUri }));
            languages.Refresh();
            return (new TranslationDictionary(new TestAzureSettings { DictionaryName = Path.Combine(dir, "t.db") }, languages), languages, dir);
        }

        [Fact]
        public void CsvImportedExportedAndReadBack()
        {
            using var server = new AzureTranslatorServer();
            var (dictionary, languages, dir) = Open(server);
            var csv = Path.Combine(dir, "in.CSV");
            // The file has a UTF-8 byte order mark and an upper-case .CSV extension, and its
            // header names the columns by language name. The empty Japanese cell for 犬 yields no
            // entry, so three replacements come out of four cells.
            File.WriteAllText(csv, "from,Japanese,English\n猫,ねこ,cat\n犬,,dog\n", new UTF8Encoding(true));

            using (var ctx = dictionary.Open())
            {
                foreach (var r in Importer.Import(csv, languages.LanguageList))
                {
                    // AddIfNotExists leaves an existing entry alone when one with the same From
                    // and language is already present.
                    ctx.AddIfNotExists(r);
                }
                ctx.Save();
            }
            using var read = dictionary.Open();
            Assert.Equal("犬>dog>en|猫>cat>en|猫>ねこ>ja", Dump(read.Items));
            // Stored entries come back with full language data: code en reads back named English.
            Assert.Equal("English", read.Items.First(x => x.To == "dog").Language.Name);

            var xml = Path.Combine(dir, "out.txt");
            var template = Path.Combine(dir, "out.csv");
            // Both export forms, the .txt written by Exporter and the .csv template, import back
            // to the same three entries.
            Exporter.Export(read.Items, xml);
            BatchImportTemplate.Save(read.Items, languages.LanguageList, template);
            Assert.Equal(Dump(read.Items), Dump(Importer.Import(xml, languages.LanguageList)));
            Assert.Equal(Dump(read.Items), Dump(Importer.Import(template, languages.LanguageList)));
        }

        [Fact]
        public void EditsAreKeptOnlyWhenSaved()
        {
            using var server = new AzureTranslatorServer();
            var (dictionary, languages, _) = Open(server);
            var ja = languages.LanguageList.First(x => x.Is("ja"));
            using (var ctx = dictionary.Open())
            {
                ctx.Add(new Replacement { From = "a", To = "1", Language = ja });
                ctx.Add(new Replacement { From = "b", To = "2", Language = ja });
                ctx.Save();
                // Upsert finds the saved a entry even though its language comes from FromCode
                // rather than the list.
                ctx.Upsert(new Replacement { From = "a", To = "9", Language = TranslationLanguage.FromCode("ja") });
                // Delete needs only From and the language; To is left unset.
                ctx.Delete(new Replacement { From = "b", Language = ja });
                ctx.AddIfNotExists(new Replacement { From = "c", To = "3", Language = ja });
                // a already exists, so this call changes nothing and a keeps 9.
                ctx.AddIfNotExists(new Replacement { From = "a", To = "0", Language = ja });
                Assert.Equal("a>9>ja|c>3>ja", Dump(ctx.Items));
                // Cancel drops every change made since the last Save, bringing back b and a's old
                // value.
                ctx.Cancel();
                Assert.Equal("a>1>ja|b>2>ja", Dump(ctx.Items));
                ctx.Upsert(new Replacement { From = "a", To = "9", Language = ja });
                ctx.Save();
            }
            // A new context sees only what the last Save wrote.
            using var read = dictionary.Open();
            Assert.Equal("a>9>ja|b>2>ja", Dump(read.Items));
        }

        [Fact]
        public void AnEntryWithoutSourceTextLeavesTheSplitToTheOthers()
        {
            var ja = TranslationLanguage.FromCode("ja");
            // One of the replacements has an empty From. The split still marks only 猫 as a match,
            // and the text around it is returned unmatched.
            var splitter = new TranslationDictionarySplitter(new[] { new Replacement { From = "猫", To = "cat", Language = ja }, new Replacement { From = "", To = "x", Language = ja } });

            // Take(4) against three expected pieces makes the assertion fail if the empty From
            // added any further piece.
            Assert.Equal(new[] { ("白い", false), ("猫", true), ("です", false) }, splitter.Split("白い猫です").Take(4));
        }
    }
}
