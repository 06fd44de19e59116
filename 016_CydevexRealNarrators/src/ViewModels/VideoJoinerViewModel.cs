/*
 * Backs a window where the user collects video files, by dialog or drag and drop, and joins them
 * into one MP4 file, one WMV file, or both. Files holds the paths in list order. MP4 paths are
 * joined with Mp4BoxLauncher and WMV/ASF paths with FFmpegWrapper, each after its own save dialog.
 * WMV support depends on FFmpegWrapper.AsfConcatSupported, both in the dialog filter and in IsWmv.
 * Each handler except Cancel marks its work busy through BusyNotifier, and the inverse of
 * BusyNotifier decides whether the dialog, delete and join commands can run.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Reactive.Bindings.Notifiers;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.VideoSaving;
using Cydevex.RealNarrators.VideoTool.FFmpeg;
using Cydevex.RealNarrators.VideoTool.Mp4Box;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Unity;

namespace Cydevex.RealNarrators.ViewModels
{
    internal class VideoJoinerViewModel : INotifyPropertyChanged, IDisposable
    {
        private readonly NLog.ILogger _logger;
        private readonly CompositeDisposable d = new CompositeDisposable();

        public WindowCloseRequester WindowCloseRequester { get; } = new WindowCloseRequester();

        [InjectionConstructor]
        public VideoJoinerViewModel()
        {
            _logger = NLog.LogManager.GetCurrentClassLogger();
            BusyNotifier = new BusyNotifier();
            // Receives IsSupported as its check for paths.
            DropTarget = new CustomDropHandler2(IsSupported);

            Files = new ReactiveCollection<string>().AddTo(d);

            // The inverse of BusyNotifier lets these commands execute only while no handler is
            // inside a ProcessStart scope; FileDrop and Cancel are not tied to it.
            OpenFileSelectDialog = BusyNotifier.Inverse().ToReactiveCommand().AddTo(d);
            FileDrop = new ReactiveCommand<string[]>().AddTo(d);
            Delete = BusyNotifier.Inverse().ToReactiveCommand<IList>().AddTo(d);

            Join = BusyNotifier.Inverse().ToReactiveCommand().AddTo(d);
            Cancel = new ReactiveCommand().AddTo(d);

            OpenFileSelectDialog.Subscribe(OnFileSelectDialog).AddTo(d);
            FileDrop.Subscribe(OnFileDorop).AddTo(d);
            Delete.Subscribe(OnDelete).AddTo(d);
            Join.Subscribe(OnJoin).AddTo(d);
            Cancel.Subscribe(OnCancel).AddTo(d);

            // Drops raised by the handler's event call OnFileDorop directly, bypassing the
            // FileDrop command and its execute condition.
            DropTarget.FileDrop += (sender, strings) =>
            {
                OnFileDorop(strings);
            };
        }

        /// <summary>
        /// ビジー表示用
        /// </summary>
        public BusyNotifier BusyNotifier { get; }
        /// <summary>
        /// ファイルリスト
        /// </summary>
        public ReactiveCollection<string> Files { get; }

        /// <summary>
        /// ファイル選択ダイアログ表示Command(View->VMへ)
        /// </summary>
        public ReactiveCommand OpenFileSelectDialog { get; }
        /// <summary>
        /// ファイルドロップCommand（View->VMへ）
        /// </summary>
        public ReactiveCommand<string[]> FileDrop { get; }
        /// <summary>
        /// 削除Command
        /// </summary>
        public ReactiveCommand<IList> Delete { get; }

        /// <summary>
        /// 結合Command
        /// </summary>
        public ReactiveCommand Join { get; }
        /// <summary>
        /// キャンセルCommand
        /// </summary>
        public ReactiveCommand Cancel { get; }

        public CustomDropHandler2 DropTarget { get; }

        public void Dispose()
        {
            d.Dispose();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The busy scope spans the await, so the dialog, delete and join commands stay disabled
        /// while the dialog is open. Files chosen here are limited only by the extension filter,
        /// not by IsSupported.
        /// </summary>
        private async void OnFileSelectDialog()
        {
            using (BusyNotifier.ProcessStart())
            {
                var builder = CommonOpenFileDialogBuilder.CreateSelectMultiFile().AddExtension("MP4動画ファイル", "*.mp4", "*.m4v");
                if (FFmpegWrapper.AsfConcatSupported)
                {
                    builder.AddExtension("WMV動画ファイル", "*.wmv", "*.asf");
                }
                var result = await builder.SelectFiles().ConfigureAwait(false);
                Files.AddRangeOnScheduler(result);
            }
        }

        /// <summary>
        /// Keeps only paths that exist and are supported, in the order they were dropped.
        /// </summary>
        private void OnFileDorop(string[] obj)
        {
            using (BusyNotifier.ProcessStart())
            {
                var addFiles = obj.Where(x => IsSupported(x));
                Files.AddRangeOnScheduler(addFiles);
            }
        }

        /// <summary>
        /// Checks that the file exists first, so codec detection runs only on files that are
        /// present.
        /// </summary>
        private bool IsSupported(string path)
        {
            if (!File.Exists(path)) return false;

            return IsMp4(path) || IsWmv(path);
        }

        private bool IsMp4(string path)
        {
            return VideoSaveCodecHelper.GetVideoSaveCodec(path) is VideoSaveCodec.MP4;
        }

        /// <summary>
        /// Returns false whenever ASF concat is unsupported, so WMV files are then rejected on drop
        /// and skipped by JoinWMV.
        /// </summary>
        private bool IsWmv(string path)
        {
            if (!FFmpegWrapper.AsfConcatSupported) return false;

            return VideoSaveCodecHelper.GetVideoSaveCodec(path) is VideoSaveCodec.WMV;
        }

        private void OnDelete(IList obj)
        {
            using (BusyNotifier.ProcessStart())
            {
                // Copies the selection first, so the loop does not enumerate obj while items are
                // being removed from Files, which a bound selection list may follow.
                foreach (var item in obj.OfType<string>().ToArray())
                {
                    Files.RemoveOnScheduler(item);
                }
            }
        }

        private async void OnJoin()
        {
            using (BusyNotifier.ProcessStart())
            {
                try
                {
                    // Takes one snapshot of Files for both joins. The MP4 join, including its save
                    // dialog, finishes before the WMV join starts, and a mixed list produces two
                    // output files.
                    var f = Files.ToList();
                    await JoinMp4(f).ConfigureAwait(false);
                    await JoinWMV(f).ConfigureAwait(false);
                }
                catch (Exception exception)
                {
                    // JoinMp4 and JoinWMV catch their own errors, so this catch only sees failures
                    // outside them, such as copying the list.
                    _logger.Error(exception);
                }
            }
        }

        private async Task JoinMp4(IEnumerable<string> files)
        {
            // Keeps the order of Files, so the joined video follows the list order.
            var mp4 = files.Where(x => IsMp4(x)).ToList();
            if (mp4.IsEmpty())
            {
                _logger.Debug("No MP4 file");
                return;
            }
            try
            {
                var fileName = await CommonSaveFileDialogBuilder.CreateDefault().AddExtension("mp4ファイル", "*.mp4").AddDefaultFileName("joined.mp4").SaveFile()
                    .ConfigureAwait(false);
                // A null name means the dialog was cancelled, and nothing is joined.
                if (fileName == null) return;

                await Mp4BoxLauncher.JoinAsync(fileName, mp4).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
        }

        private async Task JoinWMV(IEnumerable<string> files)
        {
            // Same flow as JoinMp4, filtered by IsWmv, so nothing happens when ASF concat is
            // unsupported.
            var wmv = files.Where(x => IsWmv(x)).ToList();
            if (wmv.IsEmpty())
            {
                _logger.Debug("No WMV file");
                return;
            }
            try
            {
                var fileName = await CommonSaveFileDialogBuilder.CreateDefault().AddExtension("wmvファイル", "*.wmv").AddDefaultFileName("joined.wmv").SaveFile()
                    .ConfigureAwait(false);
                if (fileName == null) return;

                await FFmpegWrapper.ConcatAsync(fileName, wmv).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
        }

        /// <summary>
        /// Closes the window without producing any result.
        /// </summary>
        private void OnCancel()
        {
            WindowCloseRequester.Request();
        }
    }
}
