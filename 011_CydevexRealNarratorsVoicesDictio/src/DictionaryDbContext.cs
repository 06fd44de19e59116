/*
 * Maps four kinds of dictionary entry onto tables of one SQLite file and adds an insert-or-update
 * helper for each kind. Each Upsert looks up the row by key through the matching Find method, then
 * either copies the new values onto the tracked instance or adds the entity, so changes stay
 * pending until a save. Every SaveChanges and SaveChangesAsync overload ends in the base save
 * followed by OnSaved, which raises Saved only after the save returns without throwing.
 */
using System;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Cydevex.RealNarrators.KnownLanguages.Dictionaries;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi.Expert;
using Cydevex.RealNarrators.Voices.Mute;

namespace Cydevex.RealNarrators.Voices.Dictionary
{
    public class DictionaryDbContext : DbContext
    {
        public DbSet<HitachiEntry> HitachiEntries { get; internal set; }
        public DbSet<SymEntry> SymEntries { get; internal set; }
        public DbSet<MuteEntry> MuteEntries { get; internal set; }
        public DbSet<SimpleEntry> SimpleEntries { get; internal set; }
        /// <summary>
        /// Raised after each completed save, even one that changed no rows; a save that throws does
        /// not raise it.
        /// </summary>
        public event EventHandler Saved;

        /// <summary>
        /// Path of the SQLite file, used as the connection's data source in OnConfiguring.
        /// </summary>
        private readonly string _filePath;

        public DictionaryDbContext(string filePath)
        {
            _filePath = filePath;
        }

        public HitachiEntry FindHitachiEntry(string word)
        {
            return HitachiEntries.Find(word);
        }

        /// <summary>
        /// Find checks entities this context already tracks before it queries the database, so a
        /// match is the tracked instance. SetValues copies e's property values onto that instance
        /// by name, and only properties whose values differ become modified. When nothing matches,
        /// e itself is tracked as Added. Nothing is written until SaveChanges.
        /// </summary>
        public EntityEntry<HitachiEntry> Upsert(HitachiEntry e)
        {
            var me = FindHitachiEntry(e.Word);
            if (me != null)
            {
                var entry = Entry(me);
                entry.CurrentValues.SetValues(e);
                return entry;
            }

            return HitachiEntries.Add(e);
        }

        public SymEntry FindSymEntry(string word)
        {
            return SymEntries.Find(word);
        }

        public EntityEntry<SymEntry> Upsert(SymEntry e)
        {
            var me = FindSymEntry(e.Word);
            if (me != null)
            {
                var entry = Entry(me);
                entry.CurrentValues.SetValues(e);
                return entry;
            }

            return SymEntries.Add(e);
        }

        public MuteEntry FindMuteEntry(string word)
        {
            return MuteEntries.Find(word);
        }

        public EntityEntry<MuteEntry> Upsert(MuteEntry e)
        {
            var me = FindMuteEntry(e.Word);
            if (me != null)
            {
                var entry = Entry(me);
                entry.CurrentValues.SetValues(e);
                return entry;
            }

            return MuteEntries.Add(e);
        }

        public SimpleEntry FindSimpleEntry(string word, RealNarrators.KnownLanguage language)
        {
            // Key values must be passed in the order of the composite key set in OnModelCreating:
            // Word, then Language.
            return SimpleEntries.Find(word, language);
        }

        /// <summary>
        /// Both key parts must match, so the same word in another language is added as a separate
        /// row rather than updated.
        /// </summary>
        public EntityEntry<SimpleEntry> Upsert(SimpleEntry e)
        {
            var me = FindSimpleEntry(e.Word, e.Language);
            if (me != null)
            {
                var entry = Entry(me);
                entry.CurrentValues.SetValues(e);
                return entry;
            }

            return SimpleEntries.Add(e);
        }

        /// <summary>
        /// Forwards to the bool overload so that Saved is raised once per call.
        /// </summary>
        public override int SaveChanges()
        {
            return SaveChanges(true);
        }

        public override int SaveChanges(bool acceptAllChangesOnSuccess)
        {
            var result = base.SaveChanges(acceptAllChangesOnSuccess);
            OnSaved();
            return result;
        }

        /// <summary>
        /// Routed through the overload below for the same reason.
        /// </summary>
        public override async System.Threading.Tasks.Task<int> SaveChangesAsync(
            System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            return await SaveChangesAsync(true, cancellationToken).ConfigureAwait(false);
        }

        public override async System.Threading.Tasks.Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess,
            System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            var result = await base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken).ConfigureAwait(false);
            // Because of ConfigureAwait(false) above, Saved handlers may run on a thread other
            // than the caller's.
            OnSaved();
            return result;
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            base.OnConfiguring(optionsBuilder);

            // A new connection is built from the path each time options are configured, with the
            // file path set as the connection string's Data Source.
            var connection = new SqliteConnection(new SqliteConnectionStringBuilder {DataSource = _filePath}.ToString());
            optionsBuilder.UseSqlite(connection);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            modelBuilder.Entity<HitachiEntry>(builder =>
            {
                builder.Property(x => x.Word)
                    .IsRequired();

                builder.Property(x => x.Reading)
                    .IsRequired();

                // The enum is stored as an integer through ToInt and read back through
                // ToHitVoiceHinshi. The column default is the enum's default value.
                builder.Property(x => x.Hinshi)
                    .HasConversion(
                        x => x.ToInt(),
                        x => x.ToHitVoiceHinshi())
                    .IsRequired()
                    .HasDefaultValue(default(HitVoiceHinshi));

                // The owned WordOption has no table or key of its own. Its seven values are stored
                // as columns of the HitachiEntry row, and each is required with a default of 0.
                builder.OwnsOne(x => x.WordOption, x =>
                {
                    x.Property(y => y.FutsuOpt1)
                        .IsRequired()
                        .HasDefaultValue(0);

                    x.Property(y => y.FutsuOpt2)
                        .IsRequired()
                        .HasDefaultValue(0);

                    x.Property(y => y.FutsuOpt3)
                        .IsRequired()
                        .HasDefaultValue(0);

                    x.Property(y => y.KoyuOpt1)
                        .IsRequired()
                        .HasDefaultValue(0);

                    x.Property(y => y.KeiyoOpt1)
                        .IsRequired()
                        .HasDefaultValue(0);

                    x.Property(y => y.DoshiKaOpt1)
                        .IsRequired()
                        .HasDefaultValue(0);

                    x.Property(y => y.DoshiRaOpt1)
                        .IsRequired()
                        .HasDefaultValue(0);
                });

                builder.HasKey(x => x.Word);

                // Selected is not mapped, so it is neither stored nor loaded; the same applies to
                // the other three entity types.
                builder.Ignore(x => x.Selected);
            });

            modelBuilder.Entity<SymEntry>(builder =>
            {
                builder.Property(x => x.Word)
                    .IsRequired();

                builder.Property(x => x.Sym)
                    .IsRequired();

                builder.HasKey(x => x.Word);

                builder.Ignore(x => x.Selected);
            });

            modelBuilder.Entity<MuteEntry>(builder =>
            {
                builder.Property(x => x.Word)
                    .IsRequired();

                builder.HasKey(x => x.Word);

                builder.Ignore(x => x.Selected);
            });

            modelBuilder.Entity<SimpleEntry>(builder =>
            {
                builder.Property(x => x.Word)
                    .IsRequired();

                builder.Property(x => x.Reading)
                    .IsRequired()
                    .HasDefaultValue("");

                // The column holds the language's Name string, and reading a row turns that string
                // back into a KnownLanguage through FromCode.
                builder.Property(x => x.Language)
                    .HasConversion(new ValueConverter<RealNarrators.KnownLanguage, string>(
                        x => x.Name,
                        y => RealNarrators.KnownLanguage.FromCode(y))
                    );

                builder.HasKey(x => new { x.Word, x.Language });

                builder.Ignore(x => x.Selected);
            });

            // Keeps EF Core from treating KnownLanguage as an entity type of its own, so it
            // appears in the model only as the converted Language column.
            modelBuilder.Ignore<RealNarrators.KnownLanguage>();
        }

        protected virtual void OnSaved()
        {
            Saved?.Invoke(this, EventArgs.Empty);
        }
    }
}
