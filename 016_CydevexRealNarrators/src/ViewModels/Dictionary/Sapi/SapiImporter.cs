/*
 * Imports dictionary entries from a file the user picks into the database for one language. Import
 * gets a path from the dialog factory, reads the file's entries, and pairs each one with any
 * stored entry for the same word and language. It gives each pair a state and shows the list
 * through ShowImporting. Save then acts on each item's ImportAction: it adds the entry, upserts
 * it, or adds it under a numbered alternate word.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CSharp.Japanese.Kanaxs;

using Microsoft.EntityFrameworkCore;

using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Dictionary.IO;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.Sapi
{
    #region Using Directives

    #endregion

    public class SapiImporter
    {
        public static void Import(DictionaryDbContext context, KnownLanguage language, DictionaryDialogs factory)
        {
            var file = factory.GetImportFile();

            if (string.IsNullOrWhiteSpace(file)) return;

            // ToList runs the lazy lookups once, so the items shown to the user are the same
            // objects Save later reads.
            var importList = GetImportingItems(ImportReader.Read(file), context.SimpleEntries, language).ToList();
            factory.ShowImporting(importList);
            Save(importList, language, context);
        }

        public static IEnumerable<ImportingItem> GetImportingItems(IEnumerable<ImportEntry> imps, DbSet<SimpleEntry> entries, KnownLanguage language)
        {
            foreach (var imp in imps) yield return Create(imp, entries, language);
        }

        private static ImportingItem Create(ImportEntry x, DbSet<SimpleEntry> entries, KnownLanguage language)
        {
            // DbSet.Find looks up by primary key values, so the word and language are passed in
            // key order.
            var matched = entries.Find(x.Word, language);
            return new ImportingItem(GetState(x, matched), x, Convert(matched));
        }

        private static ImportState GetState(ImportEntry x, SimpleEntry matched)
        {
            // Validity is checked first, so an entry with a null or empty word is marked Invalid
            // even if a stored match exists.
            if (!IsValid(x)) return ImportState.Invalid;
            if (matched == null) return ImportState.NotExits;
            if (IsSame(x, matched)) return ImportState.Same;
            return ImportState.Exist;
        }

        private static bool IsSame(ImportEntry x, SimpleEntry matched)
        {
            // Both the word and the reading must be equal as ordinal strings for the item to count
            // as Same.
            return x.Word == matched.Word && x.Reading == matched.Reading;
        }

        private static bool IsValid(ImportEntry x)
        {
            return !string.IsNullOrEmpty(x.Word);
        }

        private static ImportEntry Convert(SimpleEntry matched)
        {
            if (matched == null) return null;
            // Kind and Option are set to 0 for stored entries.
            return new ImportEntry { Word = matched.Word, Reading = matched.Reading, Kind = 0, Option = 0 };
        }

        private static void Save(IEnumerable<ImportingItem> items, KnownLanguage language, DictionaryDbContext _table)
        {
            var func = CreateCheck(_table);

            foreach (var x in items) {
                var mode = x.ImportAction;

                // An action outside these three cases leaves the item unsaved.
                switch (mode) {
                    case ImportAction.Add: {
                        var entry = Convert(x, language);
                        _table.Add(entry);
                        break;
                    }

                    case ImportAction.OverWrite: {
                        var entry = Convert(x, language);
                        _table.Upsert(entry);
                        break;
                    }

                    case ImportAction.AltName: {
                        _table.Add(ConvertAltname(x, language, func));
                        break;
                    }
                }
            }
        }

        private static Func<string, KnownLanguage, bool> CreateCheck(DictionaryDbContext context)
        {
            return (s, l) => context.FindSimpleEntry(s, l) != null;
        }

        private static SimpleEntry Convert(ImportingItem x, KnownLanguage lang)
        {
            return new SimpleEntry { Word = x.ImportEntry.Word, Reading = x.ImportEntry.Reading, Language = lang };
        }

        private static SimpleEntry ConvertAltname(ImportingItem x, KnownLanguage lang, Func<string, KnownLanguage, bool> check)
        {
            return new SimpleEntry { Word = FixWord(x, lang, check), Reading = x.ImportEntry.Reading, Language = lang };
        }

        private static string FixWord(ImportingItem x, KnownLanguage lang, Func<string, KnownLanguage, bool> check)
        {
            var normal = x.ImportEntry.Word;

            var num = 1;
            // The suffix is a full-width low line followed by the number made full-width, for
            // example 東京 with 1 becomes 東京＿１.
            Func<string, int, string> addNum = (s, i) => s + "＿" + i.ToString().Pipe(KanaEx.ToZenkaku);

            // Counting starts at 1, so the plain word is never reused. If 東京＿１ already exists, the
            // loop moves to 2 and returns 東京＿２.
            while (check(addNum(normal, num), lang)) { num++; }

            return addNum(normal, num);
        }
    }
}
