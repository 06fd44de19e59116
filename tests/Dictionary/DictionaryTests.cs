/*
 * The pronunciation dictionary: file import/export round trip through the SQLite database, the
 * entry keys, and the import line rules.
 */
using System;
using System.IO;
using System.Linq;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Dictionary.IO;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;
using NLog;
using Xunit;

namespace Cydevex.RealNarrators.Tests.Dictionary
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets a fresh temporary directory,
    /// which Dispose removes along with the database files in it.
    /// </summary>
    public class DictionaryTests : IDisposable
    {
        private class Config : IDictionaryConfig
        {
            public string FileName { get; set; }
            public bool SimpleEnabled => true;
            public bool MuteEnabled => true;
            public bool HitachiEnabled => true;
            public bool HitachiSymEnabled => true;
        }

        private readonly string _dir = Directory.CreateTempSubdirectory("dict").FullName;

        public void Dispose()
        {
            // Pooled SQLite connections can keep the database files open, so the pools are cleared
            // before the directory is deleted.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            Directory.Delete(_dir, true);
        }

        private DictionaryService NewService(string name)
        {
            // Each name gives a separate database file in the test's directory, so two services in
            // one test do not share entries.
            return new DictionaryService(new Config { FileName = Path.Combine(_dir, name) }, LogManager.GetCurrentClassLogger());
        }

        private static void Import(DictionaryService service, string file)
        {
            // All lines of the file go through one context and are written by a single SaveChanges
            // at the end.
            using (var ctx = service.CreateContext())
            {
                foreach (var e in ImportReader.Read(file))
                    ctx.Upsert(new HitachiEntry { Word = e.Word, Reading = e.Reading, Hinshi = e.Kind.ToHitVoiceHinshi() });
                ctx.SaveChanges();
            }
        }

        [Fact]
        public void ImportExportImportKeepsEntries()
        {
            var src = Path.Combine(_dir, "in.txt");
            // The three lines give a part of speech by name, one by number, and one with neither
            // part of speech nor option.
            File.WriteAllText(src, "東京,とーきょー,固有名詞,0\r\n走る,はしる,8,0\r\n弊社,へーしゃ\r\n");
            var first = NewService("a.db");
            Import(first, src);
            var out1 = Path.Combine(_dir, "out.txt");
            ExportWriter.Write(out1, first.GetHitachiDictionary());

            var second = NewService("b.db");
            Import(second, out1);

            // Ordinal sorting makes the dump independent of row order: 弊 (U+5F0A), 東 (U+6771) and
            // 走 (U+8D70) sort in that order.
            string Dump(DictionaryService s) => string.Join("|", s.GetHitachiDictionary().OrderBy(x => x.Word, StringComparer.Ordinal)
                .Select(x => $"{x.Word},{x.Reading},{x.Hinshi.ToInt()}"));
            // 固有名詞 is stored as 1, the numeric 8 stays 8, and the line without a part of speech
            // gets 0; the second database, filled from the exported file, must dump identically.
            Assert.Equal("弊社,へーしゃ,0|東京,とーきょー,1|走る,はしる,8", Dump(first));
            Assert.Equal(Dump(first), Dump(second));
        }

        [Fact]
        public void UpsertReplacesByKeyAndSaveRaisesUpdate()
        {
            var service = NewService("k.db");
            var raised = 0;
            // Counts HitachiDicUpdated events; the test only needs SaveChanges to raise at least
            // one.
            service.HitachiDicUpdated += (s, e) => raised++;
            using (var ctx = service.CreateContext())
            {
                ctx.Upsert(new HitachiEntry { Word = "東京", Reading = "とーきょー" });
                ctx.SaveChanges();
                // A second HitachiEntry with the same Word replaces the first even though the
                // first was already saved, so the word alone is the key.
                ctx.Upsert(new HitachiEntry { Word = "東京", Reading = "とうきょう" });
                // Simple entries are keyed by word and language together: the Japanese and English
                // Tokyo both stay, and the second English one replaces the first, leaving 2
                // entries with Tokio as the English reading.
                ctx.Upsert(new SimpleEntry { Word = "Tokyo", Reading = "トーキョー", Language = KnownLanguage.日本語 });
                ctx.Upsert(new SimpleEntry { Word = "Tokyo", Reading = "tokyo", Language = KnownLanguage.英語 });
                ctx.Upsert(new SimpleEntry { Word = "Tokyo", Reading = "Tokio", Language = KnownLanguage.英語 });
                ctx.SaveChanges();
            }

            Assert.True(raised > 0);
            Assert.Equal("とうきょう", service.GetHitachiDictionary().Single().Reading);
            var simple = service.GetSimpleDictionary();
            Assert.Equal(2, simple.Count);
            Assert.Equal("Tokio", simple.Single(x => x.Language == KnownLanguage.英語).Reading);
        }

        [Fact]
        public void ImportLineRules()
        {
            var text = "a,あ,形容詞,x\n" +   // name of a part of speech, bad option -> 0
                       "b い 3 1\r\n" +     // old space-separated form
                       ",う\n" +            // no word: dropped
                       "   ,え\n" +         // blank word: dropped
                       "c\n" +              // no reading: dropped
                       "d,\n" +             // empty reading is kept
                       "e,お,不明\n";       // unknown part of speech -> 0
            using (var reader = new ImportReader(new StringReader(text)))
            {
                var e = reader.GetEntries().ToList();
                // Each entry is shown as word:reading:kind:option, where 形容詞 gives kind 2 and the
                // space-separated line keeps its 3 and 1.
                Assert.Equal("a:あ:2:0 b:い:3:1 d::0:0 e:お:0:0",
                    string.Join(" ", e.Select(x => $"{x.Word}:{x.Reading}:{x.Kind}:{x.Option}")));
            }
        }
    }
}
