/*
 * Backs one section of the dictionary manager: it lists the entries tracked by a
 * DictionaryDbContext through a filterable read-only view and offers reactive commands to add,
 * edit, delete, import and export them. The constructor subscribes each command to a protected
 * virtual handler. Each handler passes the work to the DictionaryDialogs helper, the importer, the
 * export writer or the context itself. Every reactive property, command and subscription built
 * there goes into one CompositeDisposable. The list is a view over the context's local cache, so
 * rows appear or vanish as entities are tracked or removed.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using Microsoft.EntityFrameworkCore;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Reactive.Bindings.Helpers;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Dictionary.IO;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.Hitachi
{
    internal class HitachiDictionaryManagerViewModel : IDictionaryManagerSubViewModel
    {
        private readonly DictionaryDbContext _dbContext;
        private readonly DictionaryDialogs _factory;
        /// <summary>
        /// Collects the reactive properties, commands and subscriptions created in the constructor
        /// so they can be disposed together.
        /// </summary>
        private readonly System.Reactive.Disposables.CompositeDisposable d = new System.Reactive.Disposables.CompositeDisposable();

        public HitachiDictionaryManagerViewModel(DictionaryDbContext dbContext, DictionaryDialogs factory)
        {
            _dbContext = dbContext;
            _factory = factory;
            // Wraps the context's Local collection, which holds only entities already tracked,
            // with a filter that accepts everything until UpdateFilter replaces it.
            Items = dbContext.HitachiEntries.Local.ToObservableCollection().ToFilteredReadOnlyObservableCollection<HitachiEntry>((HitachiEntry x) => true);
            SelectedItem = new ReactiveProperty<HitachiEntry>().AddTo<ReactiveProperty<HitachiEntry>>(this.d);
            SelectedItems = new ReactiveProperty<IList>().AddTo<ReactiveProperty<IList>>(this.d);
            Add = new ReactiveCommand().AddTo<ReactiveCommand>(this.d);
            // Edit and Delete start enabled (the true argument) and then follow SelectedItem, so
            // they can execute only while an item is selected.
            this.Edit = (from x in SelectedItem
            select x != null).ToReactiveCommand<HitachiEntry>(true).AddTo<ReactiveCommand<HitachiEntry>>(this.d);
            Delete = (from x in SelectedItem
            select x != null).ToReactiveCommand<IList>(true).AddTo<ReactiveCommand<IList>>(this.d);
            Import = new ReactiveCommand().AddTo<ReactiveCommand>(this.d);
            Export = new ReactiveCommand().AddTo<ReactiveCommand>(this.d);
            Add.Subscribe(new Action(OnRequestAdd)).AddTo(this.d);
            this.Edit.Subscribe(new Action<HitachiEntry>(OnRequestEdit)).AddTo(this.d);
            Delete.Subscribe(new Action<IList>(OnRequestRemove)).AddTo(this.d);
            Import.Subscribe(new Action(OnRequestImport)).AddTo(this.d);
            Export.Subscribe(new Action(OnRequestExport)).AddTo(this.d);
        }

        /// <summary>
        /// Fills Items with five default entries and nothing more; the context, dialogs, selection
        /// properties and commands all stay null in this form, so no command can be bound or run.
        /// </summary>
        public HitachiDictionaryManagerViewModel()
        {
            Items = new ObservableCollection<HitachiEntry>
            {
                new HitachiEntry(),
                new HitachiEntry(),
                new HitachiEntry(),
                new HitachiEntry(),
                new HitachiEntry()
            }.ToFilteredReadOnlyObservableCollection<HitachiEntry>((HitachiEntry x) => true);
        }

        public IFilteredReadOnlyObservableCollection<HitachiEntry> Items { get; }

        public ReactiveProperty<HitachiEntry> SelectedItem { get; }

        public ReactiveProperty<IList> SelectedItems { get; }

        public ReactiveCommand Add { get; }

        public ReactiveCommand<HitachiEntry> Edit { get; }

        public ReactiveCommand<IList> Delete { get; }

        public ReactiveCommand Import { get; }

        public ReactiveCommand Export { get; }

        public string Header { get; set; } = "高品質日本語音声";

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Hands the same filtered view to callers that only need collection-change notifications.
        /// </summary>
        INotifyCollectionChanged IDictionaryManagerSubViewModel.Items => this.Items;

        public void UpdateFilter(string text)
        {
            // Null or empty text restores the accept-all filter; otherwise string.Contains does an
            // ordinal, case-sensitive substring match on Word, so the text "bc" keeps an entry
            // whose word is "abcd" but not one whose word is "aBCd".
            if (string.IsNullOrEmpty(text))
            {
                this.Items.Refresh(x => true);
                return;
            }
            this.Items.Refresh(r => r.Word.Contains(text));
        }

        protected virtual void OnRequestAdd()
        {
            this._factory.ShowHitachiAdd("");
        }

        protected virtual void OnRequestEdit(HitachiEntry e)
        {
            this._factory.ShowHitachiEdit(e);
        }

        protected virtual void OnRequestRemove(IList e)
        {
            // OfType drops any list element that is not an entry, so a mixed or empty selection
            // removes only the entries in it, possibly none; RemoveRange only marks them deleted
            // in the context, and nothing in this method saves that change.
            HitachiEntry[] array = e.OfType<HitachiEntry>().ToArray<HitachiEntry>();
            this._dbContext.HitachiEntries.RemoveRange(array);
        }

        protected virtual void OnRequestImport()
        {
            HitachiImporter.Import(this._dbContext, this._factory);
        }

        protected virtual void OnRequestExport()
        {
            // The Header text is passed to the dialog helper; a blank or missing path ends the
            // export without writing anything.
            string exportFile = this._factory.GetExportFile(this.Header);
            if (exportFile.IsNullOrWhiteSpace())
            {
                return;
            }
            // The whole DbSet is handed over, not the filtered Items view, so the export covers
            // every stored entry regardless of the current filter.
            DbSet<HitachiEntry> hitachiEntries = this._dbContext.HitachiEntries;
            ExportWriter.Write(exportFile, hitachiEntries);
        }
    }
}
