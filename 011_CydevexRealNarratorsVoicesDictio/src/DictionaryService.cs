/*
 * Keeps one SQLite dictionary file under the roaming directory and hands out contexts and sorted
 * snapshots of its four entry tables. The constructor fixes the file path and makes sure the
 * database exists before any other call. CreateContext gives the caller a long-lived, preloaded
 * context whose saves raise HitachiDicUpdated. Each Get method opens its own short-lived context
 * and returns a read-only list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NLog;
using Microsoft.EntityFrameworkCore;
using Cydevex.RealNarrators.Voices.Hitachi;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi.Expert;
using Cydevex.RealNarrators.Voices.Mute;
using Cydevex.RealNarrators.Voices.Ms;
using Cydevex.RealNarrators.KnownLanguages;
using Cydevex.RealNarrators.KnownLanguages.Dictionaries;

namespace Cydevex.RealNarrators.Voices.Dictionary
{
    public class DictionaryService : IHitachiDictionaryProvider, IMsDictionaryProvider
    {
        public event EventHandler HitachiDicUpdated;

        private readonly IDictionaryConfig _config;
        private readonly ILogger _logger;
        private readonly string _dbPath;

        public DictionaryService(IDictionaryConfig config, ILogger logger)
        {
            _config = config;
            _logger = logger;

            var dir = DirectoryService.RoamingDirectory.FullName;
            _dbPath = Path.Combine(dir, _config.FileName);

            CreateTable();
        }

        /// <summary>
        /// The caller owns the returned context and must dispose it. Loading all four sets fills
        /// each set's Local view. The Saved handler raises HitachiDicUpdated for a save to any
        /// table, not only to Hitachi entries.
        /// </summary>
        public DictionaryDbContext CreateContext()
        {
            var ctx = new DictionaryDbContext(_dbPath);
            ctx.HitachiEntries.Load();
            ctx.SymEntries.Load();
            ctx.MuteEntries.Load();
            ctx.SimpleEntries.Load();
            ctx.Saved += (sender, args) => { HitachiDicUpdated?.Invoke(this, EventArgs.Empty); };
            return ctx;
        }

        #region Command

        private void CreateTable()
        {
            using (var context = new DictionaryDbContext(_dbPath))
            {
                // Creates the file and all tables when the database does not exist; an existing
                // database is left unchanged.
                context.Database.EnsureCreated();
            }
        }

        #endregion

        public IReadOnlyCollection<HitachiEntry> GetHitachiDictionary()
        {
            using (var context = new DictionaryDbContext(_dbPath))
            {
                // The query does the ordering: longest word first, with ties sorted by word, so
                // "ABC" comes before "AB", then "AC", then "B". ToList materializes the rows
                // before the context is disposed, and the other three Get methods use the same
                // order.
                return context.HitachiEntries
                    .OrderByDescending(x => x.Word.Length)
                    .ThenBy(x => x.Word)
                    .ToList()
                    .AsReadOnly();
            }
        }

        public IReadOnlyCollection<SymEntry> GetHitachiSymDictionary()
        {
            using (var context = new DictionaryDbContext(_dbPath))
            {
                return context.SymEntries
                    .OrderByDescending(x => x.Word.Length)
                    .ThenBy(x => x.Word)
                    .ToList()
                    .AsReadOnly();
            }
        }

        public IReadOnlyCollection<MuteEntry> GetMuteDictionary()
        {
            using (var context = new DictionaryDbContext(_dbPath))
            {
                return context.MuteEntries
                    .OrderByDescending(x => x.Word.Length)
                    .ThenBy(x => x.Word)
                    .ToList()
                    .AsReadOnly();
            }
        }

        public IReadOnlyCollection<SimpleEntry> GetSimpleDictionary()
        {
            using (var context = new DictionaryDbContext(_dbPath))
            {
                return context.SimpleEntries
                    .OrderByDescending(x => x.Word.Length)
                    .ThenBy(x => x.Word)
                    .ToList()
                    .AsReadOnly();
            }
        }
    }
}
