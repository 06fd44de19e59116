/*
 * The translation glossary in a SQLite file (EF Core). Add, Upsert and Delete change the tracked
 * entries only; Save writes them, Cancel throws them away. The key is (From, Language), the
 * language stored as its code and read back as the matching language of the list.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Cydevex.RealNarrators.Translation.Azure;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace Cydevex.RealNarrators.Translation.Dictionary
{
    public class TranslationContext : DbContext, IAzureDictionaryContext
    {
        /// <summary>
        /// Read in OnConfiguring to open the SQLite file.
        /// </summary>
        private readonly string _filePath;
        /// <summary>
        /// Only used to map stored language codes back to list entries; it may be null.
        /// </summary>
        private readonly ITranslationLanguages _languages;

        public TranslationContext(string filePath, ITranslationLanguages languages)
        {
            _filePath = filePath;
            _languages = languages;
        }

        /// <summary>
        /// Filled in by DbContext when it discovers its DbSet properties.
        /// </summary>
        public DbSet<Replacement> Replacements { get; internal set; }

        /// <summary>
        /// Shows tracked entries only, so rows not yet loaded or queried do not appear; the
        /// collection EF Core returns stays in sync with the tracker.
        /// </summary>
        public ObservableCollection<Replacement> Items => Replacements.Local.ToObservableCollection();

        public void Add(Replacement add)
        {
            // No duplicate check; AddIfNotExists and Upsert look the key up first.
            Replacements.Add(add);
        }

        public void AddIfNotExists(Replacement add)
        {
            // Find looks in the tracked entries first and only then queries the database.
            if (Find(add) == null)
            {
                Replacements.Add(add);
            }
        }

        public void Upsert(Replacement add)
        {
            var old = Find(add);
            if (old == null)
            {
                Replacements.Add(add);
            }
            else
            {
                // Copies the new values onto the tracked instance, which is then marked Modified
                // and written on Save; the key values are the same because Find matched them.
                Entry(old).CurrentValues.SetValues(add);
            }
        }

        public void Delete(Replacement delete)
        {
            // Looked up by key, so the argument need not be the tracked instance itself.
            var old = Find(delete);
            if (old != null)
            {
                Replacements.Remove(old);
            }
        }

        public void Save()
        {
            // Writes all pending adds, updates and deletes in one SaveChanges call.
            SaveChanges();
        }

        public void Cancel()
        {
            // ToList takes a snapshot because detaching entries changes the tracker's entries
            // while the loop runs.
            foreach (var entry in ChangeTracker.Entries().ToList())
            {
                switch (entry.State)
                {
                    case EntityState.Added:
                        // Added entries stop being tracked and are never written.
                        entry.State = EntityState.Detached;
                        break;
                    case EntityState.Modified:
                        // Modified entries get their loaded values back before being marked
                        // unchanged, so objects already shown revert too.
                        entry.CurrentValues.SetValues(entry.OriginalValues);
                        entry.State = EntityState.Unchanged;
                        break;
                    case EntityState.Deleted:
                        // Deleted entries are kept, unchanged.
                        entry.State = EntityState.Unchanged;
                        break;
                }
            }
        }

        private Replacement Find(Replacement r)
        {
            // Key values are given in the order of HasKey: From, then Language.
            return Replacements.Find(r.From, r.Language);
        }

        private TranslationLanguage ToLanguage(string code)
        {
            // Prefers the matching entry of the current language list; for example, before any
            // refresh the list is empty and FromCode builds the language from the code alone.
            return _languages?.LanguageList?.FirstOrDefault(x => x.Is(code)) ?? TranslationLanguage.FromCode(code);
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            base.OnConfiguring(optionsBuilder);

            // A new connection is created from the file path each time options are configured.
            var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = _filePath }.ToString());
            optionsBuilder.UseSqlite(connection);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            modelBuilder.Entity<Replacement>(builder =>
            {
                builder.Property(x => x.From)
                    .IsRequired();

                // To cannot be null in the table; rows inserted without it get "".
                builder.Property(x => x.To)
                    .IsRequired()
                    .HasDefaultValue("");

                // Stored as the language code and read back through ToLanguage.
                builder.Property(x => x.Language)
                    .HasConversion(new ValueConverter<TranslationLanguage, string>(
                        x => x.Code,
                        y => ToLanguage(y)));

                // One entry per From text and target language.
                builder.HasKey(x => new { x.From, x.Language });
            });

            // TranslationLanguage is only a converted column value, not an entity of its own.
            modelBuilder.Ignore<TranslationLanguage>();
        }
    }
}
