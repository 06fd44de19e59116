using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using NLog;
using Reactive.Bindings; // ReactiveProperty系全般を提供します。
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Voices;
using Unity; // InjectionContructorAttribute

namespace Cydevex.RealNarrators.ViewModels
{
    internal class FilePropertyViewModel : INotifyPropertyChanged, IDisposable
    {
        private readonly BgmPlaybackService _bgmPlaybackService;
        private readonly EtcViewService _etcViewService;
        private readonly AvailableLanguages _availableLanguages;
        private readonly ILogger _logger;
        private bool disposedValue;
        private readonly CompositeDisposable d = new CompositeDisposable();

        [InjectionConstructor]
        public FilePropertyViewModel(
            // ReSharper disable once SuggestBaseTypeForParameter
            BgmPlaybackService bgmPlaybackService,
            EtcViewService etcViewService,
            AvailableLanguages availableLanguages,
            ILogger logger)
        {
            _bgmPlaybackService = bgmPlaybackService;
            _etcViewService = etcViewService;
            _availableLanguages = availableLanguages;
            _logger = logger;

            Languages = _availableLanguages.VoiceLanguages;
            SelectedFile = new ReactiveProperty<RnFile>().AddTo(d);

            SelectedFile
                .DistinctUntilChanged()
                .SelectMany(f => Observable.FromAsync(_ => OnSelectedFileChanged(f)))
                .Subscribe()
                .AddTo(d);

            SelectedFile
                .Select(f => f?.ObserveProperty(x => x.BgmVolume) ?? Observable.Empty<int>())
                .Switch()
                .Subscribe(OnVolumeChanged)
                .AddTo(d);

            ShowExplorer = new ReactiveCommand().AddTo(d);
            ShowExplorer.Subscribe(() => { _etcViewService.OpenExplorer(SelectedFile.Value); }).AddTo(d);

            SelectBgm = new ReactiveCommand().AddTo(d);
            SelectBgm.Subscribe(OnSelectBgm).AddTo(d);

            DeleteBgm = new ReactiveCommand().AddTo(d);
            DeleteBgm.Subscribe(OnDeleteBgm).AddTo(d);

            PlayBgm = new ReactiveCommand().AddTo(d);
            PlayBgm.Subscribe(async _ =>
            {
                try { await OnPlayBgm(); }
                catch (Exception ex) { _logger.Error(ex, "Failed to play BGM."); }
            }).AddTo(d);



            StopBgm = new ReactiveCommand().AddTo(d);
            StopBgm.Subscribe(async _ =>
            {
                try { await OnStopBgm(); }
                catch (Exception ex) { _logger.Error(ex, "Failed to stop BGM."); }
            }).AddTo(d);

            Reset = new ReactiveCommand().AddTo(d);
            Reset.Subscribe(OnReset).AddTo(d);
        }

        public FilePropertyViewModel()
        {
            Languages = KnownLanguage.KnownLanguages;
            SelectedFile = Observable.Return(new RnFile("C:\\test.pptx"))
                .ToReactiveProperty()
                .AddTo(d);
        }

        public IReadOnlyList<KnownLanguage> Languages { get; }

        public ReactiveProperty<RnFile> SelectedFile { get; }

        public ReactiveCommand ShowExplorer { get; }

        public ReactiveCommand SelectBgm { get; }

        public ReactiveCommand DeleteBgm { get; }

        public ReactiveCommand PlayBgm { get; }

        public ReactiveCommand StopBgm { get; }

        public ReactiveCommand Reset { get; }

        public void Dispose()
        {
            Dispose(true);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    d.Dispose();
                }

                disposedValue = true;
            }
        }

        //----------------

        private async Task OnSelectedFileChanged(RnFile file)
        {
            await _bgmPlaybackService.Stop();
        }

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

        private Task OnPlayBgm()
        {
            if (_bgmPlaybackService.Playing == false)
            {
                var path = SelectedFile.Value?.BgmPath;
                if (path.IsNullOrWhiteSpace()) return Task.CompletedTask;
                if (File.Exists(path) == false) return Task.CompletedTask;

                var volume = SelectedFile.Value.BgmVolume / 100f;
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

        private void OnReset()
        {
            var file = SelectedFile.Value;
            if (file == null) return;
            file.BgmVolume = RnFile.DefaultBgmVolume;
            file.Duration = RnFile.DefaultDuration;
            file.Language = RnFile.DefaultLanguage;
        }

        private void OnVolumeChanged(int obj)
        {
            _bgmPlaybackService.Volume.Value = obj / 100f;
        }
    }
}
