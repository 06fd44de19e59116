/*
 * Backs the dictionary manager tab for reading entries by exposing the context's locally tracked
 * SymEntries as a filterable read-only collection. Five commands lead to dialogs, removal, import
 * and export. Add and Edit only open dialogs through the factory. Delete removes entries from the
 * context directly, and Import and Export hand the context to the importer and the writer.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Reactive.Bindings.Helpers;
using Reactive.Bindings.Notifiers;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Dictionary.IO;
using Cydevex.RealNarrators.Voices.Hitachi.Expert;
using Unity;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.HitachiSym
{

    internal class HitachiSymDictionaryManagerViewModel : IDictionaryManagerSubViewModel
    {
        private readonly DictionaryDbContext _dbContext;
        private readonly Services.DictionaryDialogs _factory;
        private readonly CompositeDisposable d = new CompositeDisposable();

        public string Header { get; set; } = "高品質日本語音声詳細読み";

        public HitachiSymDictionaryManagerViewModel(DictionaryDbContext dbContext, Services.DictionaryDialogs factory)
        {
            _dbContext = dbContext;
            _factory = factory;
            
            // Wraps the context's Local view, so only entries already loaded or added to the
            // context appear, and later additions and removals show up without a new query; the
            // first filter lets everything through.
            Items = dbContext.SymEntries.Local.ToObservableCollection().ToFilteredReadOnlyObservableCollection(x => true);
            SelectedItem = new ReactiveProperty<SymEntry>().AddTo(d);
            SelectedItems = new ReactiveProperty<IList>().AddTo(d);

            Add = new ReactiveCommand().AddTo(d);
            // Edit and Delete both watch SelectedItem, so they can run only once an item is
            // selected; Delete still receives the whole selection list as its parameter.
            Edit = SelectedItem.Select(x => x != null).ToReactiveCommand<SymEntry>().AddTo(d);
            Delete = SelectedItem.Select(x => x != null).ToReactiveCommand<IList>().AddTo(d);
            Import = new ReactiveCommand().AddTo(d);
            Export = new ReactiveCommand().AddTo(d);

            Add.Subscribe(OnRequestAdd).AddTo(d);
            Edit.Subscribe(OnRequestEdit).AddTo(d);
            Delete.Subscribe(OnRequestRemove).AddTo(d);
            Import.Subscribe(OnRequestImport).AddTo(d);
            Export.Subscribe(OnRequestExport).AddTo(d);
        }

        // Designer 用
        public HitachiSymDictionaryManagerViewModel()
        {
            // Design-time sample rows with no context or factory; the selection properties and
            // commands stay null here.
            Items = new ObservableCollection<SymEntry>
            {
                new SymEntry(),
                new SymEntry(),
                new SymEntry(),
                new SymEntry(),
                new SymEntry(),
            }.ToFilteredReadOnlyObservableCollection(x => true);
        }

        public IFilteredReadOnlyObservableCollection<SymEntry> Items { get; set; }
        public ReactiveProperty<SymEntry> SelectedItem { get; }
        public ReactiveProperty<IList> SelectedItems { get; }
        
        public ReactiveCommand Add { get; }
        public ReactiveCommand<SymEntry> Edit { get; }
        public ReactiveCommand<IList> Delete { get; }

        public ReactiveCommand Import { get; }
        public ReactiveCommand Export { get; }
        public void UpdateFilter(string text)
        {
            // Null or empty text shows every entry again; otherwise the match is a case-sensitive
            // substring test on Word, so "ab" keeps "cab" but not "CAB".
            if (string.IsNullOrEmpty(text))
            {
                Items.Refresh(x => true);
                return;
            }
            Items.Refresh(x => x.Word.Contains(text));
        }

        protected virtual void OnRequestAdd()
        {
            _factory.ShowHitachiSymAdd("");
        }

        protected virtual void OnRequestEdit(SymEntry e)
        {
            _factory.ShowHitachiSymEdit(e);
        }

        protected virtual void OnRequestRemove(IList e)
        {
            // Copies the selected SymEntry items into an array first, so removal works on a fixed
            // snapshot; other element types are skipped, and an empty selection removes nothing.
            var toDelete = e.OfType<SymEntry>().ToArray();
            _dbContext.SymEntries.RemoveRange(toDelete);
        }

        protected virtual void OnRequestImport()
        {
            HitachiSymImporter.Import(_dbContext, _factory);
        }

        protected virtual void OnRequestExport()
        {
            // Header is also the name passed to the file prompt; a null or blank path ends the
            // export with nothing written.
            var path = _factory.GetExportFile(Header);
            if (path.IsNullOrWhiteSpace())
            {
                return;
            }

            var dbSet = _dbContext.SymEntries;
            ExportWriter.Write(path, dbSet);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        INotifyCollectionChanged IDictionaryManagerSubViewModel.Items => Items;
    }
}
