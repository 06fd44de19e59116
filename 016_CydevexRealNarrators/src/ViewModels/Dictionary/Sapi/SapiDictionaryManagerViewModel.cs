/*
 * The dictionary manager's page for one language of the Microsoft voices (the pattern of the
 * mute page): the entries of SimpleEntries in that language, with add, edit, delete, import
 * and export.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Microsoft.EntityFrameworkCore;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Reactive.Bindings.Helpers;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Dictionary.IO;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.Sapi
{
    /// <summary>
    /// One tab of the dictionary manager, for a single language. It lists and edits the
    /// SimpleEntries rows of that language through the shared DictionaryDbContext.
    /// </summary>
    internal class SapiDictionaryManagerViewModel : IDictionaryManagerSubViewModel
    {
        private readonly DictionaryDbContext _dbContext;
        private readonly DictionaryDialogs _factory;
        private readonly CompositeDisposable d = new CompositeDisposable();

        public SapiDictionaryManagerViewModel(DictionaryDbContext dbContext, KnownLanguage lang, DictionaryDialogs factory)
        {
            _dbContext = dbContext;
            _factory = factory;
            Lang = lang;
            Header = lang.ToString();

            // The list is a filtered view over the context's Local collection. It shows only
            // entries already tracked by the context, and additions or removals appear without a
            // reload.
            Items = dbContext.SimpleEntries.Local
                .ToObservableCollection()
                .ToFilteredReadOnlyObservableCollection(x => x.Language == Lang);

            SelectedItem = new ReactiveProperty<SimpleEntry>().AddTo(d);
            SelectedItems = new ReactiveProperty<IList>().AddTo(d);
            Add = new ReactiveCommand().WithSubscribe(() => _factory.ShowSimpleAdd(Lang, "")).AddTo(d);
            // Edit is enabled whenever a single item is selected. The entry is passed in as the
            // command parameter.
            Edit = SelectedItem.Select(x => x != null).ToReactiveCommand<SimpleEntry>().WithSubscribe(_factory.ShowSimpleEdit).AddTo(d);
            // Delete is enabled by SelectedItem but removes the IList given as its parameter.
            // OfType skips anything that is not a SimpleEntry, and ToArray copies the items before
            // removal. RemoveRange only marks the entries as deleted in the context.
            Delete = SelectedItem.Select(x => x != null).ToReactiveCommand<IList>()
                .WithSubscribe(e => _dbContext.SimpleEntries.RemoveRange(e.OfType<SimpleEntry>().ToArray())).AddTo(d);
            Import = new ReactiveCommand().WithSubscribe(() => SapiImporter.Import(_dbContext, Lang, _factory)).AddTo(d);
            Export = new ReactiveCommand().WithSubscribe(OnRequestExport).AddTo(d);
        }

        public KnownLanguage Lang { get; }
        public string Header { get; }
        public IFilteredReadOnlyObservableCollection<SimpleEntry> Items { get; }
        public ReactiveProperty<SimpleEntry> SelectedItem { get; }
        public ReactiveProperty<IList> SelectedItems { get; }
        public ReactiveCommand Add { get; }
        public ReactiveCommand<SimpleEntry> Edit { get; }
        public ReactiveCommand<IList> Delete { get; }
        public ReactiveCommand Import { get; }
        public ReactiveCommand Export { get; }

        INotifyCollectionChanged IDictionaryManagerSubViewModel.Items => Items;

        /// <summary>
        /// Empty text restores the language-only filter. Otherwise Contains matches
        /// case-sensitively: "ab" finds "tab" but not "AB".
        /// </summary>
        public void UpdateFilter(string text)
        {
            if (string.IsNullOrEmpty(text))
                Items.Refresh(x => x.Language == Lang);
            else
                Items.Refresh(x => x.Language == Lang && x.Word.Contains(text));
        }

        private void OnRequestExport()
        {
            var fn = _factory.GetExportFile(Header);
            if (fn.IsNullOrWhiteSpace()) return;

            // The export queries the DbSet, so it reads rows from the database rather than the
            // filtered Local view. Any search text is ignored, and unsaved additions are left out.
            ExportWriter.Write(fn, _dbContext.SimpleEntries.Where(x => x.Language == Lang));
        }
    }
}
