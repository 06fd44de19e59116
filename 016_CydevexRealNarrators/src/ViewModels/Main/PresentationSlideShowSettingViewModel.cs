/*
 * Drives the per-file slide show settings panel: BGM choice and preview playback, BGM volume,
 * duration and language, always for the file currently selected in FileSelectionService.
 * SelectedFile mirrors that service, and all command handlers act on its current value, doing
 * nothing when it is null. Changing the selection stops any BGM preview. Volume changes on the
 * selected file are forwarded live to BgmPlaybackService, converting the file's 0–100 integer into
 * a 0–1 float. Subscriptions and commands share one CompositeDisposable released by Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Unity;
using NLog;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.FileList;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Audio.Player;
using Cydevex.RealNarrators.Properties;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    internal class PresentationSlideShowSettingViewModel : INotifyPropertyChanged, IDisposable
    {
        private readonly FileSelectionService _fileList;
        private readonly BgmPlaybackService _bgmPlaybackService;
        private readonly AvailableLanguages _availableLanguages;
        private readonly ILogger _logger;
        private bool disposedValue;
        private readonly CompositeDisposable d = new CompositeDisposable();


        [InjectionConstructor]
        public PresentationSlideShowSettingViewModel(FileSelectionService fileList,
                                                     BgmPlaybackService bgmPlaybackService,
                                                     AvailableLanguages availableLanguages,
                                                     ILogger logger)
        {
            _fileList = fileList;
            _bgmPlaybackService = bgmPlaybackService;
            _availableLanguages = availableLanguages;
            _logger = logger;
            Languages = _availableLanguages.VoiceLanguages;

            SelectedFile = _fileList.SelectedFile.ToReadOnlyReactiveProperty().AddTo(d);

            // Each new selection, null included, stops the preview through
            // BgmPlaybackService.Stop. SelectMany runs these stops concurrently and does not wait
            // for one to finish before starting the next.
            SelectedFile.DistinctUntilChanged()
                        .SelectMany(f => Observable.FromAsync(_ => OnSelectedFileChanged(f)))
                        .Subscribe()
                        .AddTo(d);

            // Each file is mapped to a stream of its BgmVolume changes, and Switch drops the
            // previous file's stream. As a result, only the current file drives the player volume.
            // A null selection maps to an empty stream, which leaves the player volume as it was.
            SelectedFile.Select(f => f?.ObserveProperty(x => x.BgmVolume) ?? Observable.Empty<int>())
                        .Switch()
                        .Subscribe(OnVolumeChanged)
                        .AddTo(d);



            SelectBgm = new ReactiveCommand().AddTo(d);
            SelectBgm.Subscribe(OnSelectBgm).AddTo(d);

            DeleteBgm = new ReactiveCommand().AddTo(d);
            DeleteBgm.Subscribe(OnDeleteBgm).AddTo(d);

            PlayBgm = new ReactiveCommand().AddTo(d);
            // The handler is an async lambda with no awaiting caller, so the try/catch is the only
            // place a failure from OnPlayBgm is seen; it is logged and not rethrown.
            PlayBgm.Subscribe(async _ =>
            {
                try
                {
                    await OnPlayBgm();
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, "Failed to play BGM.");
                }
            }).AddTo(d);

            StopBgm = new ReactiveCommand().AddTo(d);
            StopBgm.Subscribe(_ => OnStopBgm()).AddTo(d);


            Reset = new ReactiveCommand().AddTo(d);
            Reset.Subscribe(OnReset).AddTo(d);
        }

        /// <summary>
        /// Only Languages and SelectedFile are set, with a fixed sample file. The services stay
        /// null, and every command property stays null.
        /// </summary>
        public PresentationSlideShowSettingViewModel()
        {
            Languages = KnownLanguage.KnownLanguages;
            SelectedFile = Observable.Return(new RnFile("C:\\test.pptx")).ToReadOnlyReactiveProperty().AddTo(this.d);
        }



        public IReadOnlyList<KnownLanguage> Languages { get; }
        public ReadOnlyReactiveProperty<RnFile> SelectedFile { get; }

        public ReactiveCommand SelectBgm { get; }
        public ReactiveCommand DeleteBgm { get; }
        public ReactiveCommand PlayBgm { get; }
        public ReactiveCommand StopBgm { get; }
        public ReactiveCommand Reset { get; }




        #region インターフェイス実装

        #region IDisposable

        public void Dispose()
        {
            this.Dispose(true);
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #endregion

        /// <summary>
        /// disposedValue makes repeated calls no-ops, so the CompositeDisposable is released at
        /// most once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    d.Dispose();
                }

                this.disposedValue = true;
            }
        }


        private async Task OnSelectedFileChanged(RnFile file)
        {
            await _bgmPlaybackService.Stop();
        }


        /// <summary>
        /// A null path from the dialog leaves BgmPath unchanged.
        /// </summary>
        private async void OnSelectBgm()
        {
            if (SelectedFile.Value == null) return;

            var path = await BgmSelectDialogService.SelectBgm().ConfigureAwait(false);
            if (path == null) return;

            SelectedFile.Value.BgmPath = path;
        }

        private void OnDeleteBgm()
        {
            if (SelectedFile.Value == null) return;

            SelectedFile.Value.BgmPath = "";
        }


        /// <summary>
        /// Play is started only when nothing is playing, so pressing play during playback does not
        /// restart it. An empty or whitespace path, as set by OnDeleteBgm, or a missing file also
        /// yields a completed task. For example, BgmVolume 75 becomes 0.75f. Player options come
        /// from PlayerSettings.Default rather than an injected instance.
        /// </summary>
        private Task OnPlayBgm()
        {
            if (!_bgmPlaybackService.Playing)
            {
                var path = SelectedFile.Value?.BgmPath;
                if (path.IsNullOrWhiteSpace()) return Task.CompletedTask;
                if (!File.Exists(path)) return Task.CompletedTask;

                var volume = SelectedFile.Value.BgmVolume / 100.0f;

                return _bgmPlaybackService.Play(path, volume, PlayerSettings.Default);
            }

            return Task.CompletedTask;
        }

        private Task OnStopBgm()
        {
            if (_bgmPlaybackService.Playing)
            {
                return _bgmPlaybackService.Stop();
            }

            return Task.CompletedTask;
        }


        /// <summary>
        /// BgmPath is not reset. Assigning BgmVolume here also reaches the player through the
        /// volume subscription.
        /// </summary>
        private void OnReset()
        {
            var file = SelectedFile.Value;
            if (file == null) return;

            file.BgmVolume = RnFile.DefaultBgmVolume;
            file.Duration = RnFile.DefaultDuration;
            file.Language = RnFile.DefaultLanguage;
        }


        /// <summary>
        /// Divides by 100.0f to get a float, so 50 becomes 0.5f rather than integer 0.
        /// </summary>
        private void OnVolumeChanged(int obj)
        {
            _bgmPlaybackService.Volume.Value = obj / 100.0f;
        }
    }
}
