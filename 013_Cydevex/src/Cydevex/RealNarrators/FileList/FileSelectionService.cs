/*
 * The file chosen in the file list. A new choice is announced first (FileSelecting) and does not
 * happen when a listener cancels it. The first file opened into an empty choice is chosen; when
 * the chosen file leaves the list, the one that takes its place (or the last) is chosen.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reactive.Linq;
using Reactive.Bindings;

namespace Cydevex.RealNarrators.FileList
{
    public class FileSelectionService
    {
        private readonly RnFileList _fileList;
        private readonly ReactivePropertySlim<RnFile> _selectedFile = new ReactivePropertySlim<RnFile>();

        public FileSelectionService(RnFileList fileList)
        {
            _fileList = fileList;
            SelectedFile = _selectedFile.ToReadOnlyReactivePropertySlim();
            FileSelected = _selectedFile.Select(x => x != null);
            var listChanged = Observable.FromEventPattern<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
                h => fileList.CollectionChanged += h, h => fileList.CollectionChanged -= h);
            SelectedFileIndex = _selectedFile.CombineLatest(listChanged.Select(_ => 0).StartWith(0), (f, _) => f == null ? -1 : fileList.IndexOf(f))
                .DistinctUntilChanged();
            fileList.CollectionChanged += OnListChanged;
        }

        public IReadOnlyReactiveProperty<RnFile> SelectedFile { get; }

        public IObservable<bool> FileSelected { get; }

        /// <summary>The place of the chosen file in the list (from 0), -1 when none.</summary>
        public IObservable<int> SelectedFileIndex { get; }

        public event CancelEventHandler FileSelecting;

        /// <summary>Chooses the file unless a listener cancels; false when cancelled.</summary>
        public bool SelectFile(RnFile file)
        {
            if (file == _selectedFile.Value) return true;
            var args = new CancelEventArgs();
            FileSelecting?.Invoke(this, args);
            if (args.Cancel) return false;
            _selectedFile.Value = file;
            return true;
        }

        /// <summary>Moves the choice by <paramref name="offset"/> files, stopping at the first and the last.</summary>
        public void SelectRelativeFile(int offset)
        {
            if (_fileList.Count == 0) return;
            var index = Math.Clamp(_fileList.IndexOf(_selectedFile.Value) + offset, 0, _fileList.Count - 1);
            SelectFile(_fileList[index]);
        }

        private void OnListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var selected = _selectedFile.Value;
            if (selected == null)
            {
                if (e.Action == NotifyCollectionChangedAction.Add) _selectedFile.Value = (RnFile)e.NewItems[0];
                return;
            }

            if (_fileList.Contains(selected)) return;
            var index = e.OldStartingIndex >= 0 ? e.OldStartingIndex : 0;
            _selectedFile.Value = _fileList.Count == 0 ? null : _fileList[Math.Min(index, _fileList.Count - 1)];
        }
    }
}
