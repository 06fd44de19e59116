/*
 * Watches the files of the file list on disk. When one is changed, deleted or renamed, the user
 * is asked (on the thread that created the service) whether to read it again, take it off the
 * list, or open it under its new name.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Threading;
using Cydevex.RealNarrators.FileList;

namespace Cydevex.RealNarrators.Files
{
    public class FileWatchingService : IDisposable
    {
        private readonly RnFileList _fileList;
        private readonly FileOpenService _fileOpenService;
        private readonly IFileOpenMessageBoxService _messageBoxService;
        private readonly SynchronizationContext _context = SynchronizationContext.Current;
        private readonly Dictionary<RnFile, FileSystemWatcher> _watchers = new Dictionary<RnFile, FileSystemWatcher>();

        public FileWatchingService(RnFileList fileList, FileOpenService fileOpenService, IFileOpenMessageBoxService messageBoxService)
        {
            _fileList = fileList;
            _fileOpenService = fileOpenService;
            _messageBoxService = messageBoxService;
            foreach (var file in fileList) Watch(file);
            fileList.CollectionChanged += OnListChanged;
        }

        private void OnListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var file in new List<RnFile>(_watchers.Keys)) if (!_fileList.Contains(file)) Unwatch(file);
            foreach (var file in _fileList) if (!_watchers.ContainsKey(file)) Watch(file);
        }

        private void Watch(RnFile file)
        {
            var watcher = new FileSystemWatcher(Path.GetDirectoryName(file.FullPath), Path.GetFileName(file.FullPath))
            {
                NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName
            };
            // One write raises several change events: the file is asked about once per write time, never
            // about the program's own save.
            var handled = File.GetLastWriteTimeUtc(file.FullPath);
            watcher.Changed += (s, e) => Post(() =>
            {
                var written = File.GetLastWriteTimeUtc(file.FullPath);
                if (written == handled || written == file.SavedWriteTimeUtc || !_fileList.Contains(file)) return;
                handled = written;
                if (_messageBoxService.ConfirmReload(file)) _fileOpenService.Reload(file);
            });
            watcher.Deleted += (s, e) => Post(() =>
            {
                if (_fileList.Contains(file) && _messageBoxService.ConfirmRemove(file)) _fileList.Remove(file);
            });
            watcher.Renamed += (s, e) => Post(() =>
            {
                if (!_fileList.Contains(file) || !_messageBoxService.ConfirmLoad(e.FullPath)) return;
                _fileList.Remove(file);
                _ = _fileOpenService.OpenFileAsync(new[] { e.FullPath });
            });
            watcher.EnableRaisingEvents = true;
            _watchers.Add(file, watcher);
        }

        private void Unwatch(RnFile file)
        {
            _watchers[file].Dispose();
            _watchers.Remove(file);
        }

        private void Post(Action action)
        {
            if (_context == null) action();
            else _context.Post(_ => action(), null);
        }

        public void Dispose()
        {
            _fileList.CollectionChanged -= OnListChanged;
            foreach (var watcher in _watchers.Values) watcher.Dispose();
            _watchers.Clear();
        }
    }
}
