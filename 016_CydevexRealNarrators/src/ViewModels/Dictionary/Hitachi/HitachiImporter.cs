/*
 * Imports a word-dictionary file into the Hitachi dictionary (the pattern of HitachiSymImporter):
 * each line is read as word, reading, part of speech and checked by the entry window's own rules
 * (HitachiEntryModel), compared with the registered entry, shown in the import window, and then
 * added, overwritten or added under another name as chosen there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharp.Japanese.Kanaxs;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Dictionary.IO;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.Hitachi
{
    public class HitachiImporter
    {
        public static void Import(DictionaryDbContext context, DictionaryDialogs factory)
        {
            var file = factory.GetImportFile();
            if (string.IsNullOrWhiteSpace(file))
                return;

            var items = GetImportingItems(ImportReader.Read(file), context).ToList();
            factory.ShowImporting(items);

            Save(items, context);
        }

        public static IEnumerable<ImportingItem> GetImportingItems(IEnumerable<ImportEntry> imps, DictionaryDbContext context)
        {
            foreach (var x in imps)
            {
                var entry = ToEntry(x);
                if (entry == null)
                {
                    yield return new ImportingItem(ImportState.Invalid, x, null);
                    continue;
                }

                // The line as the dictionary would hold it (full-width word, normalised reading).
                var normal = new ImportEntry { Word = entry.Word, Reading = entry.Reading, Kind = entry.Hinshi.ToInt(), Option = x.Option };
                var matched = context.FindHitachiEntry(entry.Word);
                var state = matched == null ? ImportState.NotExits
                    : matched.Reading == entry.Reading && matched.Hinshi == entry.Hinshi ? ImportState.Same
                    : ImportState.Exist;
                yield return new ImportingItem(state, normal, Convert(matched));
            }
        }

        public static void Save(IEnumerable<ImportingItem> items, DictionaryDbContext context)
        {
            foreach (var x in items)
            {
                switch (x.ImportAction)
                {
                    case ImportAction.Add:
                        context.Add(ToEntry(x.ImportEntry));
                        break;
                    case ImportAction.OverWrite:
                        context.Upsert(ToEntry(x.ImportEntry));
                        break;
                    case ImportAction.AltName:
                        var entry = ToEntry(x.ImportEntry);
                        entry.Word = FixWord(entry.Word, s => context.FindHitachiEntry(s) != null);
                        context.Add(entry);
                        break;
                }
            }
        }

        /// <summary>The entry the entry window would make of the line, or null when it is invalid there.</summary>
        private static HitachiEntry ToEntry(ImportEntry x)
        {
            var model = new HitachiEntryModel();
            if (x.Kind < 0 || x.Kind >= model.HinshiList.Count)
                return null;
            model.Hinshi = model.HinshiList[x.Kind];
            model.Word = x.Word;
            model.Reading = x.Reading;
            return model.Result;
        }

        private static ImportEntry Convert(HitachiEntry matched)
        {
            return matched == null ? null
                : new ImportEntry { Word = matched.Word, Reading = matched.Reading, Kind = matched.Hinshi.ToInt(), Option = 0 };
        }

        private static string FixWord(string word, Predicate<string> exists)
        {
            var i = 1;
            while (exists(word + "＿" + KanaEx.ToZenkaku(i.ToString()))) i++;
            return word + "＿" + KanaEx.ToZenkaku(i.ToString());
        }
    }
}
