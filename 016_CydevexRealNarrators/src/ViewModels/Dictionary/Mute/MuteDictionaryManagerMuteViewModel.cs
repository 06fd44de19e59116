/*
 * Lists the mute entries tracked by the dictionary database context, filters them by word, and
 * sends add, edit, remove, import and export requests to dialogs, importer and writer helpers. The
 * main constructor wraps the context's local view of mute entries, so entries the context adds or
 * removes also appear in or leave Items. Edit and Delete are enabled only while SelectedItem is
 * non-null, and each command's subscription forwards to a protected virtual handler. Commands and
 * subscriptions are collected in one disposable group.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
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
using Cydevex.RealNarrators.Voices.Mute;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.Mute
{
    /// <summary>
    /// 無音化辞書　無音化一覧の行動を記載したViewModel
    /// </summary>
    internal class MuteDictionaryManagerMuteViewModel : IDictionaryManagerSubViewModel
    {
        private readonly DictionaryDbContext _dbContext;
        private readonly DictionaryDialogs _factory;
        private readonly CompositeDisposable d = new CompositeDisposable();

        public string Header { get; set; } = "高品質日本語音声無音化";

        public MuteDictionaryManagerMuteViewModel(DictionaryDbContext dbContext, DictionaryDialogs factory)
        {
            _dbContext = dbContext;
            _factory = factory;

            // EF Core's local view collection stays in step with the context's tracked entities,
            // and the always-true filter starts by showing every entry.
            Items = dbContext.MuteEntries.Local
                .ToObservableCollection()
                .ToFilteredReadOnlyObservableCollection(x => true);

            SelectedItem = new ReactiveProperty<MuteEntry>()
                .AddTo(d);


            SelectedItems = new ReactiveProperty<IList>().AddTo(d);
            Add = new ReactiveCommand().AddTo(d);
            Edit = SelectedItem
                .Select(x => x != null)
                .ToReactiveCommand<MuteEntry>()
                .AddTo(d);
            Delete = SelectedItem
                .Select(x => x != null)
                .ToReactiveCommand<IList>()
                .AddTo(d);
            Import = new ReactiveCommand().AddTo(d);
            Export = new ReactiveCommand().AddTo(d);

            Add.Subscribe(OnRequestAdd).AddTo(d);
            Edit.Subscribe(OnRequestEdit).AddTo(d);
            Delete.Subscribe(OnRequestRemove).AddTo(d);
            Import.Subscribe(OnRequestImport).AddTo(d);
            Export.Subscribe(OnRequestExport).AddTo(d);

        }

        /// <summary>
        /// Parameterless constructor fills Items with five blank entries and leaves the context,
        /// dialogs, selection properties and commands unset.
        /// </summary>
        public MuteDictionaryManagerMuteViewModel()
        {
            Items = new ObservableCollection<MuteEntry>
            {
                new MuteEntry(),
                new MuteEntry(),
                new MuteEntry(),
                new MuteEntry(),
                new MuteEntry(),
            }
            .ToFilteredReadOnlyObservableCollection(x => true);
        }

        public IFilteredReadOnlyObservableCollection<MuteEntry> Items { get; }
        public ReactiveProperty<MuteEntry> SelectedItem { get; }
        public ReactiveProperty<IList> SelectedItems { get; }
        public ReactiveCommand Add { get; }
        public ReactiveCommand<MuteEntry> Edit { get; }
        public ReactiveCommand<IList> Delete { get; }
        public ReactiveCommand Import { get; }
        public ReactiveCommand Export { get; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        INotifyCollectionChanged IDictionaryManagerSubViewModel.Items => Items;

        /// <summary>
        /// A null or empty text restores the full list. Otherwise the filter is an ordinal,
        /// case-sensitive substring match: "ab" keeps "cab" but drops "AB".
        /// </summary>
        public void UpdateFilter(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                Items.Refresh(x => true);
                return;
            }

            Items.Refresh(x => x.Word.Contains(text));
        }

        protected virtual void OnRequestAdd()
        {
            // An empty string is passed as the starting word for the add dialog.
            _factory.ShowMuteAdd("");
        }

        protected virtual void OnRequestEdit(MuteEntry e)
        {
            _factory.ShowMuteEdit(e);
        }

        protected virtual void OnRequestRemove(IList e)
        {
            // **NOTE**
            //  Entityリストにitemsそのものを入れると、その要素を削除するだけでDbを介してEntityの要素も削除してしまうので、
            //  一度ToArrayで別の要素の配列を作ってから操作する。
            var ws = e.OfType<MuteEntry>().ToArray();
            // Entries marked as deleted drop out of the local view, and so out of Items.
            // Non-MuteEntry objects in the list were skipped by OfType.
            _dbContext.MuteEntries.RemoveRange(ws);
        }

        protected virtual void OnRequestImport()
        {
            MuteImporter.Import(_dbContext, _factory);
        }

        protected virtual void OnRequestExport()
        {
            // Header is passed to the dialog helper. A null or whitespace result is treated as a
            // cancelled choice, so nothing is written.
            var fn = _factory.GetExportFile(Header);
            if (fn.IsNullOrWhiteSpace()) return;

            // The whole MuteEntries set is passed to the writer, not only the entries that pass
            // the current filter.
            var xs = _dbContext.MuteEntries;
            ExportWriter.Write(fn, xs);
        }

    }
}
