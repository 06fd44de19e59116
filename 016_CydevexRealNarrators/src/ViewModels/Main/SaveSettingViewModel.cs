/*
 * Exposes the video-saving options of a VideoSaveSettings object as bindable reactive properties
 * and commands for a settings view. The injected constructor links each property two-way to one
 * settings property, so edits in the view are written straight into that object, and Save and
 * Reset hand their work to it. The parameterless constructor builds the same properties from fixed
 * values with no settings object behind them. Every property and command goes into one
 * CompositeDisposable, and Dispose ends all the syncing at once.
 */
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;

#pragma warning disable CS1591

namespace Cydevex.RealNarrators.ViewModels.Main
{
    internal sealed class SaveSettingViewModel : INotifyPropertyChanged, System.IDisposable
    {
        /// <summary>
        /// Shared settings object that all synchronized properties read from and write to; it is
        /// assigned only by the injected constructor.
        /// </summary>
        private readonly Properties.VideoSaveSettings _videoSaveSettings;

        /// <summary>
        /// Collects every reactive property and command created in either constructor, so that a
        /// single Dispose call detaches them all.
        /// </summary>
        private readonly System.Reactive.Disposables.CompositeDisposable d
            = new System.Reactive.Disposables.CompositeDisposable();

        /// <summary>
        /// Marks this constructor for the Unity container to use instead of the parameterless one.
        /// </summary>
        [Unity.InjectionConstructor]
        public SaveSettingViewModel(Properties.VideoSaveSettings videoSaveSettings)
        {
            this._videoSaveSettings = videoSaveSettings;

            // Enum value arrays are built once and act as fixed option lists, while the matching
            // property holds the current choice.
            this.Codecs = EnumHelper.GetValues<VideoSaving.VideoSaveCodec>().ToArray();
            // ToReactivePropertyAsSynchronized copies the setting's current value, pushes later
            // property changes back into the setting, and follows the setting's PropertyChanged
            // notifications in the other direction.
            this.Codec = this._videoSaveSettings
                .ToReactivePropertyAsSynchronized(x => x.Codec)
                .AddTo(this.d);

            this.BgmModes = EnumHelper.GetValues<VideoSaving.VideoBgmMode>().ToArray();
            this.BgmMode = this._videoSaveSettings
                .ToReactivePropertyAsSynchronized(x => x.BgmMode)
                .AddTo(this.d);
            // Several view names differ from the setting they mirror: BgmDiffVolume maps to
            // RelativeBgmVolumeDb, EnableAutoChapter to ChapterPerSlide, and EnableNarrationTrack
            // to EnableNarrationTrackSplitting.
            this.BgmDiffVolume = this._videoSaveSettings
                .ToReactivePropertyAsSynchronized(x => x.RelativeBgmVolumeDb)
                .AddTo(this.d);
            this.UseBgmDiffVolume = this._videoSaveSettings
                .ToReactivePropertyAsSynchronized(x => x.UseRelativeBgmVolume)
                .AddTo(this.d);
            this.DoNotCreateBgmSlide = this._videoSaveSettings
                .ToReactivePropertyAsSynchronized(x => x.DoNotCreateBgmSlide)
                .AddTo(this.d);
            this.EnableMovieAudioLengthCorrection = this._videoSaveSettings
                .ToReactivePropertyAsSynchronized(x => x.EnableMovieAudioLengthCorrection)
                .AddTo(this.d);

            this.VerticalResolution = this._videoSaveSettings
                .ToReactivePropertyAsSynchronized(x => x.VerticalResolution)
                .AddTo(this.d);
            this.Fps = this._videoSaveSettings
                .ToReactivePropertyAsSynchronized(x => x.Fps)
                .AddTo(this.d);

            this.CaptionModes = EnumHelper.GetValues<VideoSaving.VideoCaptionMode>().ToArray();

            this.SelectedCaptionMode = this._videoSaveSettings
                .ToReactivePropertyAsSynchronized(x => x.CaptionMode)
                .AddTo(this.d);

            this.ResampleAllSoundByPowerPoint = this._videoSaveSettings
                .ToReactivePropertyAsSynchronized(x => x.ResampleAllSoundByPowerPoint)
                .AddTo(this.d);

            this.EnableAutoChapter = this._videoSaveSettings
                .ToReactivePropertyAsSynchronized(x => x.ChapterPerSlide)
                .AddTo(this.d);

            this.SavePerSlideAndConcat = this._videoSaveSettings
                .ToReactivePropertyAsSynchronized(x => x.SavePerSlideAndConcat)
                .AddTo(this.d);

            // This property lives only in the view model: it is not linked to any setting, starts
            // as true, and is never saved.
            this.ShowNarrationTrackSettings = new ReactiveProperty<bool>(true).AddTo(this.d);
            this.EnableNarrationTrack = this._videoSaveSettings
                .ToReactivePropertyAsSynchronized(x => x.EnableNarrationTrackSplitting)
                .AddTo(this.d);

            this.EnableVideoLengthCorrection = this._videoSaveSettings
                .ToReactivePropertyAsSynchronized(x => x.EnableVideoLengthCorrection)
                .AddTo(this.d);

            this.VideoLengthCorrectionFactor = this._videoSaveSettings
                .ToReactivePropertyAsSynchronized(x => x.VideoLengthCorrectionFactor)
                .AddTo(this.d);

            this.EnableAacAntiNoiseFilter = this._videoSaveSettings
                .ToReactivePropertyAsSynchronized(x => x.EnableAacAntiNoiseFilter)
                .AddTo(this.d);

            this.AacAntiNoiseFilterFactor = this._videoSaveSettings
                .ToReactivePropertyAsSynchronized(x => x.AacAntiNoiseFilterFactor)
                .AddTo(this.d);

            // Executing with 1080 sets VerticalResolution to 1080, and the two-way link then
            // writes 1080 into the settings' VerticalResolution; SetFps works the same way for
            // Fps.
            this.SetResolution = new ReactiveCommand<int>()
                .WithSubscribe(x => { this.VerticalResolution.Value = x; }).AddTo(this.d);

            this.SetFps = new ReactiveCommand<int>()
                .WithSubscribe(x => { this.Fps.Value = x; }).AddTo(this.d);

            // Reset changes only the settings object; the bound properties take on the new values
            // only through that object's change notifications.
            this.Reset = new ReactiveCommand().WithSubscribe(OnReset).AddTo(this.d);

            // Persisting is left entirely to the settings object; this view model keeps no
            // separate copy of the values.
            this.Save = new ReactiveCommand()
                .WithSubscribe(() => { this._videoSaveSettings.Save(); }).AddTo(this.d);
        }

        /// <summary>
        /// Builds the properties without a settings object, using fixed starting values, so changes
        /// made to them go nowhere and are not persisted.
        /// </summary>
        public SaveSettingViewModel()
        {
            this.Codecs = EnumHelper.GetValues<VideoSaving.VideoSaveCodec>().ToArray();
            // Observable.Return emits one value, which ToReactiveProperty takes as the initial
            // value, here MP4.
            this.Codec = Observable.Return(VideoSaving.VideoSaveCodec.MP4).ToReactiveProperty().AddTo(this.d);

            this.BgmModes = EnumHelper.GetValues<VideoSaving.VideoBgmMode>().ToArray();
            this.BgmMode = Observable.Return(VideoSaving.VideoBgmMode.MixToMovie).ToReactiveProperty()
                .AddTo(this.d);
            this.BgmDiffVolume = new ReactiveProperty<float>(-20f).AddTo(this.d);
            this.UseBgmDiffVolume = new ReactiveProperty<bool>(true).AddTo(this.d);
            this.DoNotCreateBgmSlide = new ReactiveProperty<bool>(false).AddTo(this.d);
            this.EnableMovieAudioLengthCorrection = new ReactiveProperty<bool>(true).AddTo(this.d);

            this.VerticalResolution = Observable.Return(720).ToReactiveProperty().AddTo(this.d);
            this.Fps = Observable.Return(30).ToReactiveProperty().AddTo(this.d);

            this.CaptionModes = EnumHelper.GetValues<VideoSaving.VideoCaptionMode>().ToArray();

            this.ResampleAllSoundByPowerPoint = new ReactiveProperty<bool>(true).AddTo(this.d);

            // With no initial value given, the caption mode starts at the enum's default value.
            this.SelectedCaptionMode = new ReactiveProperty<VideoSaving.VideoCaptionMode>().AddTo(this.d);

            this.SavePerSlideAndConcat = new ReactiveProperty<bool>(true).AddTo(this.d);

            this.ShowNarrationTrackSettings = new ReactiveProperty<bool>(true).AddTo(this.d);
            this.EnableNarrationTrack = new ReactiveProperty<bool>(true).AddTo(this.d);

            this.EnableVideoLengthCorrection = new ReactiveProperty<bool>(true).AddTo(this.d);
            this.VideoLengthCorrectionFactor = new ReactiveProperty<int>(55).AddTo(this.d);

            this.EnableAacAntiNoiseFilter = new ReactiveProperty<bool>(true).AddTo(this.d);
            this.AacAntiNoiseFilterFactor = new ReactiveProperty<int>(10).AddTo(this.d);
        }

        /// <summary>
        /// Declared to satisfy INotifyPropertyChanged; the bindable state itself is held in the
        /// reactive properties, which notify on their own.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public VideoSaving.VideoSaveCodec[] Codecs { get; }

        public ReactiveProperty<VideoSaving.VideoSaveCodec> Codec { get; }

        public ReactiveProperty<int> VerticalResolution { get; }

        public ReactiveProperty<int> Fps { get; }

        public ReactiveCommand<int> SetResolution { get; }

        public ReactiveCommand<int> SetFps { get; }

        public VideoSaving.VideoCaptionMode[] CaptionModes { get; }

        public ReactiveProperty<VideoSaving.VideoCaptionMode> SelectedCaptionMode { get; }

        public ReactiveProperty<bool> ResampleAllSoundByPowerPoint { get; }

        public ReactiveProperty<bool> EnableAutoChapter { get; }

        public VideoSaving.VideoBgmMode[] BgmModes { get; }

        public ReactiveProperty<VideoSaving.VideoBgmMode> BgmMode { get; }

        public ReactiveProperty<float> BgmDiffVolume { get; }

        public ReactiveProperty<bool> UseBgmDiffVolume { get; }

        public ReactiveProperty<bool> DoNotCreateBgmSlide { get; }

        public ReactiveProperty<bool> EnableMovieAudioLengthCorrection { get; }

        public ReactiveProperty<bool> SavePerSlideAndConcat { get; }

        public ReactiveProperty<bool> ShowNarrationTrackSettings { get; }

        public ReactiveProperty<bool> EnableNarrationTrack { get; }

        public ReactiveProperty<bool> EnableVideoLengthCorrection { get; }

        public ReactiveProperty<int> VideoLengthCorrectionFactor { get; }

        public ReactiveProperty<bool> EnableAacAntiNoiseFilter { get; }

        public ReactiveProperty<int> AacAntiNoiseFilterFactor { get; }

        public ReactiveCommand Reset { get; }

        /// <summary>
        /// Restores defaults by calling the settings object's own Reset.
        /// </summary>
        private void OnReset()
        {
            this._videoSaveSettings.Reset();
        }

        public ReactiveCommand Save { get; }

        /// <summary>
        /// Disposing the composite ends the synchronization subscriptions and the commands
        /// together, so the settings object stops updating these properties.
        /// </summary>
        public void Dispose()
        {
            this.d?.Dispose();
        }
    }
}
