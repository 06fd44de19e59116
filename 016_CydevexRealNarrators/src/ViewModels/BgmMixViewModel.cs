/*
 * View model for a window that mixes one background-music file into MP4 or WMV videos. Videos come
 * from an open dialog or from drag and drop, are checked by IsSupported, and are kept in Files;
 * the BGM path is checked to exist. Start can run only while Files is non-empty and the BGM file
 * exists. OnStart then picks one of three paths: a single video with a save dialog, several videos
 * each mixed from the start of the BGM, or several videos where the BGM carries on from one video
 * into the next. Every reactive member is added to d, so Dispose releases them together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using NLog;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Reactive.Bindings.Notifiers;
using Cydevex.RealNarrators.Audio.Encoding;
using Cydevex.RealNarrators.Audio.Utility;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.VideoSaving;
using Cydevex.RealNarrators.VideoSaving.AudioChannel.BGM;

namespace Cydevex.RealNarrators.ViewModels
{
    class BgmMixViewModel : INotifyPropertyChanged, IDisposable
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Collects every property, collection, command and subscription made in the constructor,
        /// so one Dispose call releases them all.
        /// </summary>
        private readonly CompositeDisposable d;

        public BgmMixViewModel()
        {
            _logger = LogManager.GetCurrentClassLogger();
            d = new CompositeDisposable();
            WindowCloseRequester = new WindowCloseRequester();
            // Validation for Bgm: a null return marks the value valid, and any other string
            // becomes the error message bound to the input, which happens whenever the path is not
            // an existing file.
            Func<string, string> errorCheck = s =>
            {
                if (File.Exists(s))
                {
                    return null;
                }

                return "ファイルが存在しません。";
            };
            // IsSupported is handed to the drop handler, and OnFileDorop filters the dropped paths
            // with it again before adding them.
            DropTarget = new CustomDropHandler2(IsSupported);
            BusyNotifier = new BusyNotifier();
            Files = new ReactiveCollection<string>().AddTo(d);
            Bgm = new ReactiveProperty<string>().AddTo(d).SetValidateNotifyError(errorCheck);
            // Starting values: 0.5 is the absolute BGM level and -20 the difference used in
            // relative mode; RaiseLatestValueOnSubscribe gives each new subscriber the current
            // value at once.
            BgmVolume = new ReactiveProperty<float>(0.5f, ReactivePropertyMode.RaiseLatestValueOnSubscribe).AddTo(d);
            BgmDiffVolume = new ReactiveProperty<float>(-20f, ReactivePropertyMode.RaiseLatestValueOnSubscribe).AddTo(d);
            UseBgmDiffVolume = new ReactiveProperty<bool>(true, ReactivePropertyMode.RaiseLatestValueOnSubscribe).AddTo(d);
            CorrectMovieAudio = new ReactiveProperty<bool>(true, ReactivePropertyMode.RaiseLatestValueOnSubscribe).AddTo(d);
            IsContinuous = new ReactiveProperty<bool>(true, ReactivePropertyMode.RaiseLatestValueOnSubscribe).AddTo(d);
            // Both commands can execute only while BusyNotifier reports not busy, so the list
            // cannot be edited during a drop or a mix.
            OpenFileSelectDialog = BusyNotifier.Inverse().ToReactiveCommand().AddTo(d);
            Delete = BusyNotifier.Inverse().ToReactiveCommand<IList>().AddTo(d);
            SelectBgm = new ReactiveCommand().AddTo(d);
            // Raises on each Count change, so adding or removing a video re-evaluates Start.
            var fileListIsNotEmpty = Files.ObserveProperty(x => x.Count).Select(x => x > 0);
            var bgmIsValid = Bgm.Select(x => File.Exists(x));
            // Start is executable only while the latest value of both conditions is true; for
            // example, two videos with a missing BGM file leave it disabled.
            Start = new[]
                {
                    fileListIsNotEmpty,
                    bgmIsValid
                }.CombineLatestValuesAreAllTrue().ToReactiveCommand()
                .AddTo(d);
            OpenFileSelectDialog.Subscribe(OnSelectMovie).AddTo(d);
            Delete.Subscribe(OnDelete).AddTo(d);
            SelectBgm.Subscribe(OnSelectBgm).AddTo(d);
            Start.Subscribe(OnStart).AddTo(d);

            DropTarget.FileDrop += (sender, strings) => OnFileDorop(strings);
        }

        public ReactiveCollection<string> Files { get; }

        public ReactiveProperty<string> Bgm { get; }

        public ReactiveProperty<float> BgmVolume { get; }

        public ReactiveProperty<float> BgmDiffVolume { get; }

        public ReactiveProperty<bool> UseBgmDiffVolume { get; }

        public ReactiveProperty<bool> CorrectMovieAudio { get; }

        public ReactiveProperty<bool> IsContinuous { get; }

        public ReactiveCommand OpenFileSelectDialog { get; }

        public ReactiveCommand<IList> Delete { get; }

        public ReactiveCommand SelectBgm { get; }

        public ReactiveCommand Start { get; }

        public BusyNotifier BusyNotifier { get; }

        public WindowCloseRequester WindowCloseRequester { get; }

        public CustomDropHandler2 DropTarget { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public void Dispose()
        {
            d?.Dispose();
        }

        /// <summary>
        /// Because of ConfigureAwait(false) the code after the dialog may run off the UI thread, so
        /// items go into Files through AddRangeOnScheduler rather than Add.
        /// </summary>
        private async void OnSelectMovie()
        {
            var builder = CommonOpenFileDialogBuilder.CreateSelectMultiFile();
            builder.AddExtension("mp4ファイル", "*.mp4");
            builder.AddExtension("wmvファイル", "*.wmv");

            var files = await builder.SelectFiles().ConfigureAwait(false);
            // A null result leaves Files unchanged.
            if (files == null)
            {
                return;
            }

            Files.AddRangeOnScheduler(files);
        }

        private async void OnSelectBgm()
        {
            var file = await BgmSelectDialogService.SelectBgm().ConfigureAwait(false);
            if (file == null)
            {
                return;
            }

            // Setting the value reruns errorCheck and bgmIsValid, which refreshes Start's
            // can-execute state.
            Bgm.Value = file;
        }

        private void OnFileDorop(string[] obj)
        {
            using (BusyNotifier.ProcessStart())
            {
                // Where is lazy, so the IsSupported checks run when AddRangeOnScheduler enumerates
                // the sequence.
                var supportedList = obj.Where(x => IsSupported(x));
                Files.AddRangeOnScheduler(supportedList);
            }
        }

        /// <summary>
        /// Existence is checked first, so the codec helper is only asked about files on disk;
        /// unlike OnStartSingle and GetDest, it receives the full path here, not just the
        /// extension.
        /// </summary>
        private bool IsSupported(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }

            return IsMp4(path) || IsWmv(path);
        }

        private bool IsMp4(string path)
        {
            return VideoSaveCodecHelper.GetVideoSaveCodec(path) == VideoSaveCodec.MP4;
        }

        private bool IsWmv(string path)
        {
            return VideoSaveCodecHelper.GetVideoSaveCodec(path) == VideoSaveCodec.WMV;
        }

        private void OnDelete(IList obj)
        {
            using (BusyNotifier.ProcessStart())
            {
                // OfType skips selected entries that are not strings. ToArray copies the selection
                // first, so the loop does not enumerate a list that the removals may change.
                foreach (string item in obj.OfType<string>().ToArray())
                {
                    Files.RemoveOnScheduler(item);
                }
            }
        }

        private async void OnStart()
        {
            // The snapshot keeps edits made to Files during the run out of this run. One video
            // goes to OnStartSingle; several go to OnStartMultiAsContinuous when IsContinuous is
            // set, otherwise to OnStartMulti. For example, three videos with IsContinuous off are
            // mixed independently.
            var list = this.Files.ToList().AsReadOnly();
            if (list.IsEmpty())
            {
                return;
            }
            if (list.Count == 1)
            {
                await OnStartSingle(list[0]);
                return;
            }

            if (IsContinuous.Value)
            {
                await OnStartMultiAsContinuous(list);
                return;
            }
            await OnStartMulti(list);
        }

        private async Task OnStartSingle(string movie)
        {
            // A blank path, a missing file or a path without an extension ends the method
            // silently, before any dialog is shown.
            if (movie.IsNullOrWhiteSpace())
            {
                return;
            }

            if (!File.Exists(movie))
            {
                return;
            }

            var extension = Path.GetExtension(movie);
            if (extension.IsNullOrWhiteSpace())
            {
                return;
            }

            // The suggested output is the movie's name with a -bgm suffix, adjusted by
            // EnsureNotExists; only its name and folder are used to prefill the dialog.
            var defaultPath = new FileInfo(movie).GetAppendSuffix("-bgm").EnsureNotExists();

            var builder = CommonSaveFileDialogBuilder.CreateDefault();
            // The codec is taken from the extension alone and sets the filter and default
            // extension; any other codec returns without showing a dialog.
            switch (VideoSaveCodecHelper.GetVideoSaveCodec(extension))
            {
                case VideoSaveCodec.MP4:
                    builder.AddExtension("mp4ファイル", "*.mp4");
                    builder.AddDefaultExtension(".mp4");
                    builder.AddDefaultFileName(defaultPath.FileNameWithOutExtension());
                    builder.AddInitialDirectory(defaultPath.DirectoryName);
                    break;

                case VideoSaveCodec.WMV:
                    builder.AddExtension("wmvファイル", "*.wmv");
                    builder.AddDefaultExtension(".wmv");
                    builder.AddDefaultFileName(defaultPath.FileNameWithOutExtension());
                    builder.AddInitialDirectory(defaultPath.DirectoryName);
                    break;

                default:
                    return;
            }

            var dist = await builder.SaveFile().ConfigureAwait(false);
            // A null destination ends the method without mixing.
            if (dist == null)
            {
                return;
            }

            // The busy scope covers the whole mix, so opening or deleting videos stays disabled
            // until MixBgm completes.
            using (BusyNotifier.ProcessStart())
            {
                if (UseBgmDiffVolume.Value)
                {
                    // In relative mode the level is computed from this movie, the BGM and the
                    // difference setting; the other branch passes BgmVolume unchanged.
                    // TimeSpan.Zero starts the BGM at its beginning, and the temporary directory
                    // is named after the movie's file name.
                    var volume = VolumeUtility.GetRelativeVolume(movie, Bgm.Value, BgmDiffVolume.Value);
                    // 処理結果は無視する。
                    await BgmMixer.MixBgm
                    (
                        new BgmMixerRequest(
                            movie,
                            Bgm.Value,
                            volume,
                            dist,
                            TimeSpan.Zero,
                            DirectoryService.TempDirectory.CreateOrGetDirectory(Path.GetFileName(movie)),
                            EncoderSettings.Default,
                            CorrectMovieAudio.Value)
                    );
                }
                else
                {
                    // 処理結果は無視する。
                    await BgmMixer.MixBgm
                    (
                        new BgmMixerRequest(
                            movie,
                            Bgm.Value,
                            BgmVolume.Value,
                            dist,
                            TimeSpan.Zero,
                            DirectoryService.TempDirectory.CreateOrGetDirectory(Path.GetFileName(movie)),
                            EncoderSettings.Default,
                            CorrectMovieAudio.Value)
                    );
                }
            }
        }

        /// <summary>
        /// A single folder choice covers all videos. They are mixed one at a time because each
        /// MixBgm is awaited inside the loop. The BGM restarts from zero for every video, and in
        /// relative mode each video gets its own level.
        /// </summary>
        private async Task OnStartMulti(IList<string> files)
        {
            var builder = CommonOpenFileDialogBuilder.CreateSelectFolder();
            var destDirectory = await builder.SelectFolder().ConfigureAwait(false);
            if (destDirectory == null)
            {
                return;
            }

            foreach (var movie in files)
            {
                // Blank or missing entries are skipped, so one bad entry does not stop the rest.
                if (movie.IsNullOrWhiteSpace())
                {
                    continue;
                }

                if (!File.Exists(movie))
                {
                    continue;
                }

                var dist = GetDest(destDirectory, movie);

                // The busy scope is opened per video, so it is briefly released between videos.
                using (BusyNotifier.ProcessStart())
                {
                    if (UseBgmDiffVolume.Value)
                    {
                        var volume = VolumeUtility.GetRelativeVolume(movie, Bgm.Value, BgmDiffVolume.Value);

                        // 処理結果は無視する。
                        await BgmMixer.MixBgm
                        (
                            new BgmMixerRequest(
                                movie,
                                Bgm.Value,
                                volume,
                                dist,
                                TimeSpan.Zero,
                                DirectoryService.TempDirectory.CreateOrGetDirectory(Path.GetFileName(movie)),
                                EncoderSettings.Default,
                                CorrectMovieAudio.Value)
                        );
                    }
                    else
                    {
                        await BgmMixer.MixBgm
                        (
                            new BgmMixerRequest(
                                movie,
                                Bgm.Value,
                                BgmVolume.Value,
                                dist,
                                TimeSpan.Zero,
                                DirectoryService.TempDirectory.CreateOrGetDirectory(Path.GetFileName(movie)),
                                EncoderSettings.Default,
                                CorrectMovieAudio.Value)
                        );
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the BGM running across the series: the TimeSpan returned by each MixBgm call is
        /// added to startingPoint, and the next video's request starts there. For example, if the
        /// first two calls return 1:30 and 2:00, the third video's BGM starts at 3:30.
        /// </summary>
        private async Task OnStartMultiAsContinuous(IList<string> files)
        {
            var builder = CommonOpenFileDialogBuilder.CreateSelectFolder();
            var destDirectory = await builder.SelectFolder().ConfigureAwait(false);
            if (destDirectory == null)
            {
                return;
            }

            var bgm = Bgm.Value;
            float diffVolume = BgmDiffVolume.Value;
            // One shared level for the whole series: the smallest relative level over all files.
            // For example, if the levels work out to 0.4, 0.25 and 0.3, every video is mixed at
            // 0.25.
            var bgmVolume = files.Select(x => VolumeUtility.GetRelativeVolume(x, bgm, diffVolume)).Min();
            TimeSpan startingPoint = TimeSpan.Zero;
            foreach (var movie in files)
            {
                if (movie.IsNullOrWhiteSpace())
                {
                    continue;
                }

                if (!File.Exists(movie))
                {
                    continue;
                }

                var dist = GetDest(destDirectory, movie);

                using (BusyNotifier.ProcessStart())
                {
                    if (UseBgmDiffVolume.Value)
                    {
                        startingPoint += await BgmMixer.MixBgm
                        (
                            new BgmMixerRequest(
                                movie,
                                Bgm.Value,
                                bgmVolume,
                                dist,
                                startingPoint,
                                DirectoryService.TempDirectory.CreateOrGetDirectory(Path.GetFileName(movie)),
                                EncoderSettings.Default,
                                CorrectMovieAudio.Value)
                        );
                    }
                    else
                    {
                        // In absolute mode the shared level is not used, and BgmVolume is passed
                        // instead, while the BGM still continues from startingPoint.
                        startingPoint += await BgmMixer.MixBgm
                        (
                            new BgmMixerRequest(
                                movie,
                                Bgm.Value,
                                BgmVolume.Value,
                                dist,
                                startingPoint,
                                DirectoryService.TempDirectory.CreateOrGetDirectory(Path.GetFileName(movie)),
                                EncoderSettings.Default,
                                CorrectMovieAudio.Value)
                        );
                    }
                }
            }
        }

        /// <summary>
        /// Builds the output path in destDir from the movie's name with the -bgm suffix and an
        /// extension matching its codec. It returns null when destDir is null, when the movie has
        /// no extension, or when the codec is neither MP4 nor WMV.
        /// </summary>
        private string GetDest(string destDir, string movie)
        {
            if (destDir == null)
            {
                return null;
            }

            var extension = Path.GetExtension(movie);
            if (extension.IsNullOrWhiteSpace())
            {
                return null;
            }

            var fileInfo = new FileInfo(movie).GetAppendSuffix("-bgm");
            switch (VideoSaveCodecHelper.GetVideoSaveCodec(extension))
            {
                case VideoSaveCodec.MP4:
                    fileInfo = fileInfo.GetOtherExtension(".mp4");
                    break;

                case VideoSaveCodec.WMV:
                    fileInfo = fileInfo.GetOtherExtension(".wmv");
                    break;
                default:
                    return null;
            }

            // CreateDirectory makes the folder if it is missing and otherwise returns the existing
            // one. The file name is placed in that folder and then passed through EnsureNotExists
            // before its full path is returned.
            return Directory.CreateDirectory(destDir)
                .GetSameNameFile(fileInfo)
                .EnsureNotExists()
                .FullName;
        }
    }
}
