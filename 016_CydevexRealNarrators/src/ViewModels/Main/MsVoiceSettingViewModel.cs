/*
 * Backs a speech-voice settings panel by binding the selected voice, speed, volume, fast rate and
 * high-cut filter two-way to a settings object, converting between the settings' stored types and
 * the doubles that sliders use. Sample playback goes through the playback service. The play
 * command is enabled only while neither test player is busy, and changing the voice, speed, volume
 * or fast rate replays the sample when the auto-play option is on. Every property, command and
 * subscription is added to one CompositeDisposable, which Dispose releases. The parameterless
 * constructor only gives some properties fixed values and wires no behaviour.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Voices;
using Unity;

namespace Cydevex.RealNarrators.ViewModels.Main {
    internal class MsVoiceSettingViewModel : INotifyPropertyChanged, IDisposable {

        private readonly MsVoiceSettings _msVoiceSettings;
        private readonly DictionaryRegistrationService _registrationService;
        /// <summary>
        /// Owns every property, command and subscription created in the constructors, so disposing
        /// it detaches all bindings to the settings and the playback service at once.
        /// </summary>
        private readonly CompositeDisposable d = new CompositeDisposable();
        private readonly PlaybackService _playbackService;
        private readonly IReadOnlyReactiveProperty<bool> _canPlay;
        /// <summary>
        /// Stays false until the end of the injected constructor and in the parameterless one, so
        /// the handlers below ignore events raised while construction is still wiring things up.
        /// </summary>
        private readonly bool _initialized;

        #region MsVoiceSetting

        public ReactiveProperty<IVoice> MsSelectedVoice { get; }

        public IVoice[] MsVoices { get; }

        public ReactiveProperty<double> MsSpeedValue { get; }

        public ReactiveProperty<double> MsVolumeValue { get; }

        public ReactiveProperty<double> MsFastValue { get; }

        public ReactiveProperty<bool> HighCutFilter { get; }

        #endregion MsVoiceSetting

        #region MsVoiceSample

        public ReactiveProperty<string> MsSampleText { get; }

        public ReadOnlyReactiveProperty<bool> ShowPlay { get; }

        public ReadOnlyReactiveProperty<bool> ShowStop { get; }
        public ReactiveProperty<bool> SamplePlayOnVoiceChange { get; }

        public ReactiveCommand MsSamplePlay { get; }

        public ReactiveCommand MsSampleStop { get; }

        #endregion MsVoiceSample

        #region その他

        public ReactiveCommand ShowMsDictionary { get; }
        public ReactiveCommand Reset { get; }
        public ReactiveCommand Save { get; }

        #endregion その他

        [InjectionConstructor]
        public MsVoiceSettingViewModel(
                MsVoiceSynthes msVoiceSynthes,
                MsVoiceSettings msVoiceSettings,
                DictionaryRegistrationService registrationService,
                PlaybackService playbackService) {
            _msVoiceSettings = msVoiceSettings;
            _registrationService = registrationService;
            _playbackService = playbackService;

            MsVoices = msVoiceSynthes.Voices;

            // The settings store the voice by name, so the name is turned into a voice object with
            // GetVoice, and a chosen voice is written back as its DisplayName. A null voice is
            // stored as an empty string.
            MsSelectedVoice = _msVoiceSettings
                .ToReactivePropertyAsSynchronized(
                    s => s.MsName,
                    i => msVoiceSynthes.GetVoice(i),
                    v => v?.DisplayName ?? "")
                .AddTo(d);

            // 入力時間Msスライダーの設定
            int RoundToInt(double d) => Convert.ToInt32(Math.Round(d));
            // Speed and volume are stored as ints, and Math.Round uses banker's rounding by
            // default, so a slider value of 74.6 is stored as 75, 10.5 as 10 and 11.5 as 12.
            double IntToDouble(int i) => Convert.ToDouble(i);
            MsSpeedValue = msVoiceSettings
                .ToReactivePropertyAsSynchronized(
                    s => s.MsSpeed,
                    IntToDouble,
                    RoundToInt)
                .AddTo(d);
            MsVolumeValue = msVoiceSettings
                .ToReactivePropertyAsSynchronized(
                    s => s.MsVolume,
                    IntToDouble,
                    RoundToInt)
                .AddTo(d);

            // The fast rate is stored as a float, so values written back from the slider lose
            // double precision.
            float DoubleToFloat(double d) => Convert.ToSingle(d);
            double FloatToDouble(float f) => Convert.ToDouble(f);
            MsFastValue = msVoiceSettings
                .ToReactivePropertyAsSynchronized(
                    s => s.MsFast,
                    FloatToDouble,
                    DoubleToFloat)
                .AddTo(d);

            HighCutFilter = msVoiceSettings
                .ToReactivePropertyAsSynchronized(
                    s => s.MsHighCutFilter,
                    ignoreValidationErrorValue: false)
                .AddTo(d);


            MsSampleText = new ReactiveProperty<string>("It is a test voice.").AddTo(d);

            // Inverts the Ms test-playing state and starts as true, so the play button shows
            // before the service reports anything.
            ShowPlay = _playbackService.MsTestPlaying.Select(x => !x).ToReadOnlyReactiveProperty(true).AddTo(d);
            ShowStop = _playbackService.MsTestPlaying.ToReadOnlyReactiveProperty().AddTo(d);

            SamplePlayOnVoiceChange = _msVoiceSettings
                .ToReactivePropertyAsSynchronized(x => x.TestPlayOnChange)
                .AddTo(d);
            // True only while both the Hitachi and the Ms test players report not playing, so one
            // sample can't start while either player is busy; it starts as true until both sources
            // emit.
            _canPlay = new[] {
                _playbackService.HitachiTestPlaying,
                _playbackService.MsTestPlaying
            }
                .CombineLatestValuesAreAllFalse()
                .ToReadOnlyReactiveProperty(true)
                .AddTo(d);

            // The command's CanExecute follows _canPlay, which disables the play button during any
            // test playback.
            MsSamplePlay = _canPlay
                .ToReactiveCommand(initialValue: true)
                .AddTo(d);
            MsSampleStop = new ReactiveCommand()
                .AddTo(d);

            ShowMsDictionary = new ReactiveCommand().AddTo(d);
            Reset = new ReactiveCommand().AddTo(d);
            Save = new ReactiveCommand().AddTo(d);

            // ReactiveProperty emits its current value on subscribe, so each of these four
            // subscriptions fires once during construction, and that first call is dropped by the
            // _initialized check.
            MsSelectedVoice
                .Subscribe(async x => await OnVoiceChanged())
                .AddTo(d);

            MsSpeedValue
                .Subscribe(async x => await OnVoiceChanged())
                .AddTo(d);
            MsVolumeValue
                .Subscribe(async x => await OnVoiceChanged())
                .AddTo(d);
            MsFastValue
                .Subscribe(async x => await OnVoiceChanged())
                .AddTo(d);

            MsSamplePlay.Subscribe(async () => await OnMsSamplePlay()).AddTo(d);

            // Stopping only asks the playback service to cancel, and ShowPlay and ShowStop update
            // when MsTestPlaying changes.
            MsSampleStop.Subscribe(_playbackService.CancelTestPlay).AddTo(d);

            // Microsoft読み方辞書表示
            ShowMsDictionary.Subscribe(OnShowMsDictionary).AddTo(d);

            // もとに戻す
            Reset.Subscribe(OnReset).AddTo(d);

            // 保存
            Save.Subscribe(() => _msVoiceSettings.Save()).AddTo(d);

            // Must stay the last statement, after every subscription has fired its initial value.
            _initialized = true;
        }

        public MsVoiceSettingViewModel() {
            MsSpeedValue = Observable.Return(10.0).ToReactiveProperty().AddTo(d);
            MsVolumeValue = Observable.Return(75.0).ToReactiveProperty().AddTo(d);
            MsFastValue = Observable.Return(1.0).ToReactiveProperty().AddTo(d);

            HighCutFilter = Observable.Return(true).ToReactiveProperty().AddTo(d);

            MsSampleText = new ReactiveProperty<string>().AddTo(d);

            ShowPlay = Observable.Return(true).ToReadOnlyReactiveProperty().AddTo(d);
            ShowStop = Observable.Return(false).ToReadOnlyReactiveProperty().AddTo(d);
            SamplePlayOnVoiceChange = new ReactiveProperty<bool>().AddTo(d);
            MsSamplePlay = new ReactiveCommand().AddTo(d);

            Reset = new ReactiveCommand().AddTo(d);
            Save = new ReactiveCommand().AddTo(d);
        }

        public void Dispose() => Dispose(true);

        // ReSharper disable once EventNeverInvoked.Global
        public event PropertyChangedEventHandler PropertyChanged;

        #region バインドしたroメソッド

        private bool disposedValue = false; // 重複する呼び出しを検出するには

        /// <summary>
        /// Releases the composite only on the first call with disposing true. Later calls do
        /// nothing because disposedValue is already set.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (!this.disposedValue) {
                if (disposing) {
                    this.d.Dispose();
                }

                this.disposedValue = true;
            }
        }
        private void OnShowMsDictionary() {
            // Passes the language of the selected voice, or null when no voice is selected.
            _registrationService.ShowSapiDictionary(MsSelectedVoice.Value?.Language);
        }
        private async Task OnMsSamplePlay() {
            if (!_initialized) {
                return;
            }
            // Returns early while the Ms test player is busy, so a second play request does not
            // start overlapping playback.
            if (_playbackService.MsTestPlaying.IsBusy) {
                return;
            }
            await _playbackService.TestPlayMs(MsSampleText.Value, MsSelectedVoice.Value);
        }

        /// <summary>
        /// Runs after any change to the voice or slider values, and plays the current sample text
        /// only when construction is finished, auto-play is enabled and no Ms test is already
        /// playing.
        /// </summary>
        private async Task OnVoiceChanged() {
            if (!_initialized) {
                return;
            }
            if (!SamplePlayOnVoiceChange.Value) {
                return;
            }
            if (_playbackService.MsTestPlaying.IsBusy) {
                return;
            }
            await _playbackService.TestPlayMs(MsSampleText.Value, MsSelectedVoice.Value);
        }

        /// <summary>
        /// Resets the stored settings first and then selects the first available voice, which
        /// writes its name back through the binding. If no voices exist, null is selected and an
        /// empty name is stored.
        /// </summary>
        private void OnReset() {
            _msVoiceSettings.Reset();
            MsSelectedVoice.Value = MsVoices.FirstOrDefault();
        }

        #endregion バインドしたroメソッド

    }
}
