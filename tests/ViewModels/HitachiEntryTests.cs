/*
 * The Hitachi dictionary's entry window rules (HitachiEntryModel: accent editing and the error
 * messages per part of speech) and its import (HitachiImporter with a file the test makes).
 */
using System;
using System.IO;
using System.Linq;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.ViewModels.Dictionary;
using Cydevex.RealNarrators.ViewModels.Dictionary.Hitachi;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;
using NLog;
using Xunit;

namespace Cydevex.RealNarrators.Tests.ViewModels
{
    /// <summary>
    /// Each test builds its own model or temp-directory database, so the tests share no state.
    /// </summary>
    public class HitachiEntryTests
    {
        /// <summary>
        /// Counts only HitachiCharElement items, so the reset element at Elements[0] is skipped and
        /// index 0 is the first mora.
        /// </summary>
        private static HitachiCharElement Mora(HitachiEntryModel m, int i) => m.Elements.OfType<HitachiCharElement>().ElementAt(i);

        /// <summary>
        /// One letter per mora, H for high and L for low; トーキョー has four morae (ト, ー, キョ, ー), so
        /// the result has four letters.
        /// </summary>
        private static string Highs(HitachiEntryModel m) => string.Concat(m.Elements.OfType<HitachiCharElement>().Select(x => x.High ? "H" : "L"));

        [Fact]
        public void AccentClicksSetOneAccentPerWord()
        {
            // A hiragana reading is stored as katakana, and with no accent mark the pattern is
            // LHHH: a low first mora, then high to the end.
            var m = new HitachiEntryModel { Word = "東京", Reading = "とーきょー" };
            Assert.Equal("トーキョー", m.Reading);
            Assert.Equal("LHHH", Highs(m));

            // Pushing キョ (mora 2) puts ’ after it, so pitch falls on the mora that follows: LHHL.
            Mora(m, 2).Push.Execute(null);
            Assert.Equal("トーキョ’ー", m.Reading);
            Assert.Equal("LHHL", Highs(m));

            // A push moves the word's single accent rather than adding one, so the mark after キョ
            // goes and the pattern becomes HLLL.
            Mora(m, 0).Push.Execute(null);
            Assert.Equal("ト’ーキョー", m.Reading);
            Assert.Equal("HLLL", Highs(m));

            // A word separator after the second mora: each word keeps its own accent.
            Mora(m, 1).WordAfter.Execute(null);
            // With ／ after mora 1, キョー is a word of its own, so this push adds a second accent
            // while ト’ー keeps its mark.
            Mora(m, 2).Push.Execute(null);
            Assert.Equal("ト’ー／キョ’ー", m.Reading);

            // A second accent typed in one word is dropped; clicking the accented mora clears it.
            m.Reading = "ト’ーキョ’ー";
            // A typed reading is normalised on assignment: only the first ’ within a word is kept.
            Assert.Equal("ト’ーキョー", m.Reading);
            // Pushing the mora that already carries the accent removes it, and an unaccented
            // reading still gives a Result.
            Mora(m, 0).Push.Execute(null);
            Assert.Equal("トーキョー", m.Reading);
            Assert.NotNull(m.Result);

            // The leading reset button shows its text; a click on it clears the accents and separators.
            Mora(m, 2).Push.Execute(null);
            Mora(m, 1).WordAfter.Execute(null);
            Assert.Equal("トー／キョ’ー", m.Reading);
            Assert.Equal(Resources.HitachiEntryView_ResetContent, m.Elements[0].ToString());
            ((HitachiResetElement)m.Elements[0]).Push.Execute(null);
            // The reset removes both ／ and ’, bringing the pitch back to LHHH.
            Assert.Equal("トーキョー", m.Reading);
            Assert.Equal("LHHH", Highs(m));
        }

        /// <summary>
        /// HinshiList is indexed by the enum's integer value, so its order must match
        /// HitVoiceHinshi; the assert checks that exactly one of Errors and Result is set.
        /// </summary>
        private static string Errors(string word, string reading, HitVoiceHinshi hinshi)
        {
            var m = new HitachiEntryModel();
            m.Hinshi = m.HinshiList[(int)hinshi];
            m.Word = word;
            m.Reading = reading;
            Assert.Equal(m.Errors == null, m.Result != null);
            return m.Errors ?? "";
        }

        [Fact]
        public void ValidationFollowsPartOfSpeech()
        {
            Assert.Equal("", Errors("東京", "とーきょー", HitVoiceHinshi.普通名詞));
            Assert.Equal(Resources.HitachiEntryView_NoWord, Errors("", "とーきょー", HitVoiceHinshi.普通名詞));
            Assert.Equal(Resources.HitachiEntryView_NoReading, Errors("東京", "", HitVoiceHinshi.普通名詞));
            // Seventeen morae exceed the limit for a common noun.
            Assert.Equal(Resources.HitachiEntryView_MustLessThan16, Errors("長い", "アイウエオアイウエオアイウエオアイ", HitVoiceHinshi.普通名詞));
            // A ｜ in the reading needs a part of speech that allows phrases.
            Assert.Equal(Resources.HitachiEntryView_MustSetPhraseHinshi, Errors("東京都", "とーきょー｜と", HitVoiceHinshi.普通名詞));

            Assert.Equal("", Errors("赤い", "あかい", HitVoiceHinshi.Keiyoushi));
            Assert.Equal(Resources.HitachiEntryView_KeiyoushiWordWrror, Errors("赤", "あかい", HitVoiceHinshi.Keiyoushi));
            Assert.Equal(Resources.HitachiEntryView_KeiyoushiReadingError, Errors("赤い", "あか", HitVoiceHinshi.Keiyoushi));

            Assert.Equal("", Errors("走る", "はしる", HitVoiceHinshi.Doushi_3));
            // A conjugated verb fails both the word and the reading checks, and both messages are
            // joined by a line break, word first.
            Assert.Equal(Resources.HitachiEntryView_DoushiWordError + Environment.NewLine + Resources.HitachiEntryView_DoushiReadingError,
                Errors("走った", "はしった", HitVoiceHinshi.Doushi_3));

            Assert.Equal("", Errors("東京都", "とーきょー｜と", HitVoiceHinshi.Duplicate_word));
            Assert.Equal(Resources.HitachiEntryView_NoSepalatorError, Errors("東京都", "とーきょーと", HitVoiceHinshi.Duplicate_word));
            // The two parts hold 9 + 6 = 15 morae, which is already too many for a duplicate word.
            Assert.Equal(Resources.HitachiEntryView_MustLessThan15, Errors("長い", "アイウエオアイウエ｜オアイウエオ", HitVoiceHinshi.Duplicate_word));
        }

        /// <summary>
        /// Only FileName varies; every dictionary is enabled.
        /// </summary>
        private class Config : IDictionaryConfig
        {
            public string FileName { get; set; }
            public bool SimpleEnabled => true;
            public bool MuteEnabled => true;
            public bool HitachiEnabled => true;
            public bool HitachiSymEnabled => true;
        }

        [Fact]
        public void ImportAddsOverwritesAndRenames()
        {
            var dir = Directory.CreateTempSubdirectory("hitimport").FullName;
            try
            {
                var service = new DictionaryService(new Config { FileName = Path.Combine(dir, "d.db") }, LogManager.GetCurrentClassLogger());
                using (var ctx = service.CreateContext())
                {
                    // These two seeded entries are what the imported 大阪 and 弊社 lines are compared
                    // with.
                    ctx.Add(new HitachiEntry { Word = "大阪", Reading = "オーサカ" });
                    ctx.Add(new HitachiEntry { Word = "弊社", Reading = "ヘーシャ" });
                    ctx.SaveChanges();
                }
                var file = Path.Combine(dir, "in.txt");
                // 走る with a conjugated reading is invalid, 大阪 differs from the stored reading, and
                // へーしゃ matches ヘーシャ once converted to katakana.
                File.WriteAllText(file, "東京,とーきょー,固有名詞,0\r\n走る,はしった,動詞,0\r\n大阪,おおさか’,0,0\r\n弊社,へーしゃ,0,0\r\n");

                var dialogs = new DictionaryDialogs { ImportFile = file };
                dialogs.Choose = items =>
                {
                    Assert.Equal(new[] { ImportState.NotExits, ImportState.Invalid, ImportState.Exist, ImportState.Same }, items.Select(x => x.ImportState));
                    // AltName stores the duplicate under a new name instead of skipping it.
                    items[3].ImportAction = ImportAction.AltName;
                };
                using (var ctx = service.CreateContext())
                {
                    // Import takes the path from GetImportFile and calls Choose before it writes;
                    // nothing reaches the file until SaveChanges.
                    HitachiImporter.Import(ctx, dialogs);
                    ctx.SaveChanges();
                }

                // 大阪 takes the file's reading, the invalid verb is absent, and 固有名詞 is stored as
                // Hinshi 1.
                Assert.Equal("大阪,オオサカ’,0|弊社,ヘーシャ,0|弊社＿１,ヘーシャ,0|東京,トーキョー,1",
                    string.Join("|", service.GetHitachiDictionary().OrderBy(x => x.Word, StringComparer.Ordinal).Select(x => $"{x.Word},{x.Reading},{x.Hinshi.ToInt()}")));
            }
            finally
            {
                // Pooled connections can keep d.db open, so they are released before the directory
                // is deleted.
                Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
                Directory.Delete(dir, true);
            }
        }
    }
}
