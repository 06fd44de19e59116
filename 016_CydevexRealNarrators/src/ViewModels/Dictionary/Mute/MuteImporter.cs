/*
 * Reads a user-chosen import file of words, pairs each entry with any mute entry already stored
 * under that word, and classifies the pair. The dialog is shown the classified list, and Save then
 * applies whatever ImportAction each item carries. Add inserts a new entry, OverWrite upserts, and
 * AltName inserts the word under a numbered variant that is not yet stored. Items with any other
 * action are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using CSharp.Japanese.Kanaxs;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Dictionary.IO;
using Cydevex.RealNarrators.Voices.Mute;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.Mute
{
    public class MuteImporter
    {
        public static void Import(DictionaryDbContext context, DictionaryDialogs factory)
        {
            var fileName = factory.GetImportFile();
            if (string.IsNullOrWhiteSpace(fileName))
                return;

            // ToList runs the lazy lookup once, so every database Find happens before the dialog
            // and Save, and both see the same list.
            var imps = GetImportingItems(ImportReader.Read(fileName), context.MuteEntries)
                .ToList();

            factory.ShowImporting(imps);

            Save(imps, context);
        }
        public static IEnumerable<ImportingItem> GetImportingItems(IEnumerable<ImportEntry> imps, DbSet<MuteEntry> entries)
        {
            foreach (var x in imps)
                yield return Create(x, entries);
        }

        private static ImportingItem Create(ImportEntry x, DbSet<MuteEntry> entries)
        {
            // Find looks the entry up by key, which is the word itself, so a blank word just finds
            // nothing.
            var matched = entries.Find(x.Word);

            return new ImportingItem(GetState(x, matched), x, Convert(matched));
        }

        private static ImportState GetState(ImportEntry x, MuteEntry matched)
        {
            // The validity check comes first, so a blank word is Invalid whether or not a match
            // exists.
            if (!IsValid(x))
                return ImportState.Invalid;
            return
                matched == null ?
                ImportState.NotExits :
                IsSame(x, matched) ?
                ImportState.Same :
                ImportState.Exist;
        }
        private static bool IsSame(ImportEntry x, MuteEntry matched)
        {
            return 
                x.Word == matched.Word ;
        }
        private static bool IsValid(ImportEntry x)
        {
            return
                !string.IsNullOrWhiteSpace(x.Word);
        }

        /// <summary>
        /// Only Word is carried over to show the existing entry; Reading, Kind and Option are
        /// blanked, and a missing match stays null.
        /// </summary>
        private static ImportEntry Convert(MuteEntry matched)
        {
            return
                matched == null ?
                null :
                new ImportEntry()
                {
                    Word    = matched.Word,
                    Reading = "",
                    Kind    = 0,
                    Option  = 0
                };
        }
        
        private static void Save(IEnumerable<ImportingItem> items, DictionaryDbContext _table)
        {
            var check = CreateCheck(_table);

            foreach (var x in items)
            {
                switch (x.ImportAction)
                {
                    case ImportAction.Add:
                        var entry = Convert(x);
                        _table.Add(entry);
                        break;
                    case ImportAction.OverWrite:
                        var entry2 = Convert(x);
                        _table.Upsert(entry2);
                        break;
                    case ImportAction.AltName:        
                        _table.Add(ConvertAltname(x, check));
                        break;
                }
            }
        }
        private static MuteEntry Convert(ImportingItem x)
        {
            return new MuteEntry()
                {
                    Word    = x.ImportEntry.Word,
                };
        }
        /// <summary>
        /// The predicate queries the context on each call.
        /// </summary>
        private static Predicate<string> CreateCheck(DictionaryDbContext context)
        {
            return s => context.FindMuteEntry(s) != null;
        }


        private static MuteEntry ConvertAltname(ImportingItem x, Predicate<string> check)
        {
            return new MuteEntry()
                {
                    Word    = FixWord(x, check),
                };
        }

        /// <summary>
        /// Tries suffixes from 1 upward and returns the first unused one. For "abc", "abc＿１" is
        /// tried first; if that exists, "abc＿２" is next.
        /// </summary>
        private static string FixWord(ImportingItem x, Predicate<string> check)
        {
            var s0 = x.ImportEntry.Word;
            int i = 1;
            Func<string, int, string> getWord =
                (s, j) => s + "＿" + j.ToString().Pipe(KanaEx.ToZenkaku);

            for (; check(getWord(s0, i)); i++) ;
            return getWord(s0, i);
        }
    }
}
