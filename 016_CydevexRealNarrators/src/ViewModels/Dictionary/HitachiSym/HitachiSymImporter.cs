/*
 * Imports symbol dictionary entries from a file the user picks into the SymEntries table. Import
 * gets a path from the dialogs and stops on a blank one. Otherwise it reads the file's entries and
 * classifies each one against any stored entry with the same Word. It shows the classified items
 * through ShowImporting, and Save then applies the ImportAction each item carries. The same item
 * list is shared by the dialog and Save.
 */
using CSharp.Japanese.Kanaxs;
using Microsoft.EntityFrameworkCore;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Dictionary.IO;
using Cydevex.RealNarrators.Voices.Hitachi.Expert;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.HitachiSym
{
    public class HitachiSymImporter
    {
        public static void Import(DictionaryDbContext context, DictionaryDialogs factory)
        {
            var ファイル = factory.GetImportFile();
            if (string.IsNullOrWhiteSpace(ファイル))
            {
                return;
            }

            // ToList runs the lazy GetImportingItems once, so each Find lookup happens before the
            // dialog opens and Save gets the same item objects.
            var items = GetImportingItems(ImportReader.Read(ファイル), context.SymEntries).ToList();
            factory.ShowImporting(items);

            Save(items, context);
        }

        private static IEnumerable<ImportingItem> GetImportingItems(IEnumerable<ImportEntry> imps, DbSet<SymEntry> entries)
        {
            foreach (var imp in imps)
            {
                yield return Create(imp, entries);
            }
        }

        private static ImportingItem Create(ImportEntry x, DbSet<SymEntry> entries)
        {
            // Find treats Word as the key and gives null when no stored entry has it.
            var mathced = entries.Find(x.Word);
            return new ImportingItem(GetState(x, mathced), x, Convert(mathced));
        }

        /// <summary>
        /// Validity is checked first, so an invalid entry reads as Invalid even when a stored entry
        /// matches its word.
        /// </summary>
        private static ImportState GetState(ImportEntry x, SymEntry matched)
        {
            if (!IsValid(x))
            {
                return ImportState.Invalid;
            }
            if (matched == null)
            {
                return ImportState.NotExits;
            }
            if (IsSame(x, matched))
            {
                return ImportState.Same;
            }

            return ImportState.Exist;
        }

        private static bool IsSame(ImportEntry x, SymEntry matched)
        {
            // Same needs both word and reading to match; equal word with a different reading falls
            // through to Exist.
            return x.Word == matched.Word && x.Reading == matched.Sym;
        }

        private static bool IsValid(ImportEntry x)
        {
            return !string.IsNullOrWhiteSpace(x.Word) && SymPtn.IsMatch(x.Reading);
        }

        /// <summary>
        /// Turns the stored entry into an ImportEntry so it can be shown beside the imported one;
        /// gives null when nothing matched.
        /// </summary>
        private static ImportEntry Convert(SymEntry matched)
        {
            if (matched == null) return null;
            return new ImportEntry
            {
                Word = matched.Word,
                Reading = matched.Sym,
                Kind = EntryKind.Sym,
                Option = RegisterOption.None
            };
        }

        private static void Save(IEnumerable<ImportingItem> items, DictionaryDbContext _table)
        {
            var チェック = CreateCheck(_table);

            foreach (var x in items)
            {
                // An item whose action is none of these three cases is not written.
                switch (x.ImportAction)
                {
                    case ImportAction.Add:
                        var add = Convert(x);
                        _table.Add(add);
                        break;

                    // Upsert replaces the stored entry with this word instead of adding a second
                    // one.
                    case ImportAction.OverWrite:
                        var over = Convert(x);
                        _table.Upsert(over);
                        break;

                    // AltName keeps the stored entry and adds the reading under a new word that no
                    // stored entry uses yet.
                    case ImportAction.AltName:
                        _table.Add(ConvertAltname(x, チェック));
                        break;
                }
            }
        }

        private static Predicate<string> CreateCheck(DictionaryDbContext context)
        {
            return s => context.FindSymEntry(s) != null;
        }

        private static SymEntry Convert(ImportingItem x)
        {
            return new SymEntry
            {
                Word = x.ImportEntry.Word,
                Sym = x.ImportEntry.Reading
            };
        }

        private static SymEntry ConvertAltname(ImportingItem x, Predicate<string> check)
        {
            return new SymEntry
            {
                Word = FixWord(x, check),
                Sym = x.ImportEntry.Reading
            };
        }

        /// <summary>
        /// Adds "＿" and a counter, passed through KanaEx.ToZenkaku, starting at 1. The counter
        /// rises while check finds an entry with that name, so if suffix 1 is taken the result uses
        /// suffix 2.
        /// </summary>
        private static string FixWord(ImportingItem x, Predicate<string> check)
        {
            var 名前 = x.ImportEntry.Word;
            int n = 1;
            Func<string, int, string> 加工 = (string s, int i) => s + "＿" + PipeExtension.Pipe<string, string>(i.ToString(), KanaEx.ToZenkaku);
            while (check(加工(名前, n))) n++;
            return 加工(名前, n);
        }
    }
}
