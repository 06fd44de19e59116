/*
 * Exposes the Hitachi voice settings to the UI as reactive properties and commands, and runs test
 * playback of a sample sentence. The injection constructor binds each property two ways to a
 * HitachiVoiceSettings object, converting between double slider values and the stored int or float
 * values. Changes to the selected voice or the five numeric values can start a test play through
 * PlaybackService. The play and stop state come from that service's busy flags. Every subscription
 * and property goes into one CompositeDisposable, which Dispose releases.
 */
using NLog;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Hitachi;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Unity;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    /// 日立の声設定
    internal class HitachiVoiceSettingViewModel : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        #region Fields

        private readonly NLog.ILogger _logger;

        /// <summary>
        /// True only while neither the Hitachi nor the MS test playback is busy, and true before
        /// either flag has produced a value; it gates the HitachiSamplePlay command.
        /// </summary>
        private readonly ReadOnlyReactiveProperty<bool> _canPlay;

        private readonly DictionaryRegistrationService _registrationService;

        private readonly HitachiVoiceSettings _hitachiVoiceSettings;

        private readonly IHitVoiceSynth _hitVoiceControl;

        private readonly PlaybackService _playbackService;

        /// <summary>
        /// Owns every reactive property, command and subscription created in either constructor, so
        /// one Dispose call tears them all down.
        /// </summary>
        private readonly CompositeDisposable d = new CompositeDisposable();

        /// <summary>
        /// Set only as the last step of the injection constructor; the parameterless constructor
        /// leaves it false, so both playback handlers return immediately there.
        /// </summary>
        private readonly bool _initialized;

        #endregion

        /// <summary>
        /// Each enum list is built once per instance from all values of the enum and serves as a
        /// fixed choice source for the matching setting.
        /// </summary>
        public IList<HitachiDelimiters> HitachiDelimitersSource { get; } =
            EnumHelper.GetValues<HitachiDelimiters>().ToList();

        public IList<HitachiEffect> HitachiEffectSource { get; } =
            EnumHelper.GetValues<HitachiEffect>().ToList();

        public IList<HitachiEmotion> HitachiEmotionSource { get; } =
            EnumHelper.GetValues<HitachiEmotion>().ToList();

        public IList<HitachiReadAlpha> HitachiReadAlphaSource { get; } =
            EnumHelper.GetValues<HitachiReadAlpha>().ToList();

        public IList<HitachiReadNum> HitachiReadNumSource { get; } =
            EnumHelper.GetValues<HitachiReadNum>().ToList();

        /// <summary>
        /// Allowed end-pause values are taken from HitachiEndPause.Values rather than from an enum,
        /// because the setting itself is an int.
        /// </summary>
        public IList<int> HitachiEndPauseSource { get; } =
            Voices.Hitachi.HitachiEndPause.Values;

        #region Constructors

        [InjectionConstructor]
        public HitachiVoiceSettingViewModel(IHitVoiceSynth hitVoiceControl,
            HitachiVoiceSettings hitachiVoiceSettings,
            DictionaryRegistrationService registrationService,
            PlaybackService playbackService,
            ILogger logger)
        {
            _hitVoiceControl = hitVoiceControl;

            _hitachiVoiceSettings = hitachiVoiceSettings;
            _registrationService = registrationService;
            _playbackService = playbackService;
            _logger = logger;

            // Kept so that OnReset can fall back to the first available voice.
            HitachiVoices = _hitVoiceControl.Voices;

            // The settings store the voice as a number in HitachiKind; reading maps it to an
            // IVoice through GetVoice, and writing maps back through GetNumber, storing 1000 when
            // the selected voice is null.
            HitachiSelectedVoice = hitachiVoiceSettings.ToReactivePropertyAsSynchronized(s => s.HitachiKind,
                i => _hitVoiceControl.GetVoice(i),
                v => v?.GetNumber() ?? 1000).AddTo(d);

            // Slider values are doubles but the settings hold ints. Math.Round uses
            // round-half-to-even by default, so 4.5 is stored as 4, 5.5 as 6 and 5.6 as 6.
            Func<double, int> toInt = d => Convert.ToInt32(Math.Round(d));
            Func<int, double> toDouble = i => Convert.ToDouble(i);
            // HitachiFast is stored as a float, so a slider value such as 1.1 is saved as the
            // nearest float and reads back as a slightly different double.
            Func<double, float> toFloat = d => Convert.ToSingle(d);
            Func<float, double> fromFloat = f => Convert.ToDouble(f);

            HitachiSpeedValue = hitachiVoiceSettings
                .ToReactivePropertyAsSynchronized(s => s.HitachiSpeed, toDouble, toInt)
                .AddTo(d);
            HitachiPitchValue = hitachiVoiceSettings
                .ToReactivePropertyAsSynchronized(s => s.HitachiPitch, toDouble, toInt)
                .AddTo(d);
            HitachiInntonationValue = hitachiVoiceSettings
                .ToReactivePropertyAsSynchronized(s => s.HitachiIntonation, toDouble, toInt)
                .AddTo(d);
            HitachiVolumeValue = hitachiVoiceSettings
                .ToReactivePropertyAsSynchronized(s => s.HitachiVolume, toDouble, toInt)
                .AddTo(d);
            HitachiFastValue = hitachiVoiceSettings
                .ToReactivePropertyAsSynchronized(s => s.HitachiFast, fromFloat, toFloat)
                .AddTo(d);
            // The remaining settings already have the types the UI binds to, so they are
            // synchronized without converters.
            HitachiDelimiters = hitachiVoiceSettings.ToReactivePropertyAsSynchronized(s => s.HitachiDelimiter).AddTo(d);
            HitachiEndPause = hitachiVoiceSettings.ToReactivePropertyAsSynchronized(s => s.HitachiEndPause).AddTo(d);
            HitachiEffect = hitachiVoiceSettings.ToReactivePropertyAsSynchronized(s => s.HitachiEffect).AddTo(d);
            HitachiEmotion = hitachiVoiceSettings.ToReactivePropertyAsSynchronized(s => s.HitachiEmotion).AddTo(d);
            HItachiFilter = hitachiVoiceSettings.ToReactivePropertyAsSynchronized(s => s.HitachiFilter).AddTo(d);
            HitachiNasal = hitachiVoiceSettings.ToReactivePropertyAsSynchronized(s => s.HitachiNasal).AddTo(d);
            HitachiUnvoice = hitachiVoiceSettings.ToReactivePropertyAsSynchronized(s => s.HitachiUnvoice).AddTo(d);
            HitachiReadTime = hitachiVoiceSettings.ToReactivePropertyAsSynchronized(s => s.HitachiReadTime).AddTo(d);
            HitachiReadDate = hitachiVoiceSettings.ToReactivePropertyAsSynchronized(s => s.HitachiReadDate).AddTo(d);
            HitachiReadTel = hitachiVoiceSettings.ToReactivePropertyAsSynchronized(s => s.HitachiReadTel).AddTo(d);
            HitachiReadMDate = hitachiVoiceSettings.ToReactivePropertyAsSynchronized(s => s.HitachiReadMDate).AddTo(d);
            HitachiReadDay = hitachiVoiceSettings.ToReactivePropertyAsSynchronized(s => s.HitachiReadDay).AddTo(d);
            HitachiReadAlpha = hitachiVoiceSettings.ToReactivePropertyAsSynchronized(s => s.HitachiReadAlpha)
                .AddTo(d);
            HitachiReadNum = hitachiVoiceSettings.ToReactivePropertyAsSynchronized(s => s.HitachiReadNum).AddTo(d);

            // The sample text is not synchronized with the settings; it starts as a fixed sentence
            // on every new instance.
            HitachiSampleText = new ReactiveProperty<string>("音声テストです。").AddTo(d);

            // Play is shown whenever no Hitachi test is playing; the initial true covers the
            // moment before the busy flag emits.
            ShowPlay = _playbackService.HitachiTestPlaying.Select(x => !x)
                .ToReadOnlyReactiveProperty(true).AddTo(d);

            ShowStop = _playbackService.HitachiTestPlaying
                .ToReadOnlyReactiveProperty().AddTo(d);

            // CombineLatestValuesAreAllFalse yields true only when both flags are false, so a
            // running MS test also disables Hitachi playback.
            _canPlay = new[]
                {
                    _playbackService.HitachiTestPlaying,
                    _playbackService.MsTestPlaying,
                }.CombineLatestValuesAreAllFalse()
                .ToReadOnlyReactiveProperty(true).AddTo(d);

            // ToReactiveCommand ties the command's CanExecute to _canPlay, so a bound button is
            // disabled while either test is playing.
            HitachiSamplePlay = _canPlay.ToReactiveCommand().AddTo(d);
            HitachiSamplePlay.Subscribe(async () => { await OnHitachiSamplePlay(); }).AddTo(d);

            HitachiSampleStop = new ReactiveCommand().AddTo(d);
            // Stop is not gated and always asks the service to cancel the current test play.
            HitachiSampleStop.Subscribe(() => { _playbackService.CancelTestPlay(); }).AddTo(d);

            // Persisted in the settings as TestPlayOnChange and read by OnVoiceChanged on each
            // change.
            SamplePlayOnVoiceChange = hitachiVoiceSettings.ToReactivePropertyAsSynchronized(
                x => x.TestPlayOnChange).AddTo(d);

            ShowHitachiDictionaryDialog = new ReactiveCommand().AddTo(d);
            ShowHitachiSymDictionaryDialog = new ReactiveCommand().AddTo(d);
            ShowHitachiSignDialog = new ReactiveCommand().AddTo(d);

            Reset = new ReactiveCommand().AddTo(d);

            Save = new ReactiveCommand().AddTo(d);

            // Only the voice and the five numeric values trigger a test play; choice and toggle
            // settings do not. A ReactiveProperty emits its current value on subscribe, but
            // _initialized is still false at this point, so those first emissions play nothing.
            HitachiSelectedVoice.Subscribe(async x => { await OnVoiceChanged(); }).AddTo(d);
            HitachiSpeedValue.Subscribe(async x => { await OnVoiceChanged(); }).AddTo(d);
            HitachiPitchValue.Subscribe(async x => { await OnVoiceChanged(); }).AddTo(d);
            HitachiInntonationValue.Subscribe(async x => { await OnVoiceChanged(); }).AddTo(d);
            HitachiVolumeValue.Subscribe(async x => { await OnVoiceChanged(); }).AddTo(d);
            HitachiFastValue.Subscribe(async x => { await OnVoiceChanged(); }).AddTo(d);

            ShowHitachiDictionaryDialog.Subscribe(OnShowHitachiDictionaryDialog).AddTo(d);
            ShowHitachiSymDictionaryDialog.Subscribe(OnShowHitachiSymDictionaryDialog).AddTo(d);
            ShowHitachiSignDialog.Subscribe(OnShowHitachiSignDialog).AddTo(d);
            Reset.Subscribe(OnReset).AddTo(d);

            // The synchronized properties have already written each change into the settings
            // object, so Save only has to persist that object.
            Save.Subscribe(() => { _hitachiVoiceSettings.Save(); }).AddTo(d);

            // Must stay the last step so that the emissions raised while wiring the subscriptions
            // above are ignored.
            _initialized = true;
        }

        /// <summary>
        /// Builds the same properties with fixed values and no services. HitachiVoices,
        /// HitachiSampleStop and the three dialog commands stay null, and no command here has a
        /// handler.
        /// </summary>
        public HitachiVoiceSettingViewModel()
        {
            HitachiSelectedVoice = new ReactiveProperty<IVoice>(Observable.Return<IVoice>(null)).AddTo(d);
            HitachiSpeedValue = new ReactiveProperty<double>(Observable.Return(5.0)).AddTo(d);
            HitachiPitchValue = new ReactiveProperty<double>(Observable.Return(5.0)).AddTo(d);
            HitachiInntonationValue = new ReactiveProperty<double>(Observable.Return(5.0)).AddTo(d);
            HitachiVolumeValue = new ReactiveProperty<double>(Observable.Return(5.0)).AddTo(d);
            HitachiFastValue = new ReactiveProperty<double>(Observable.Return(1.0)).AddTo(d);
            HitachiDelimiters = new ReactiveProperty<HitachiDelimiters>(Observable.Return(Voices.Hitachi.HitachiDelimiters.Period))
                .AddTo(d);
            HitachiEndPause = new ReactiveProperty<int>(Observable.Return(4)).AddTo(d);
            HitachiEffect = new ReactiveProperty<HitachiEffect>(Observable.Return(Voices.Hitachi.HitachiEffect.NoUse)).AddTo(d);
            HitachiEmotion = new ReactiveProperty<HitachiEmotion>(Observable.Return(Voices.Hitachi.HitachiEmotion.Normal)).AddTo(d);
            HItachiFilter = new ReactiveProperty<bool>(Observable.Return(true)).AddTo(d);
            HitachiNasal = new ReactiveProperty<bool>(Observable.Return(true)).AddTo(d);
            HitachiUnvoice = new ReactiveProperty<bool>(Observable.Return(true)).AddTo(d);
            HitachiReadTime = new ReactiveProperty<bool>(Observable.Return(true)).AddTo(d);
            HitachiReadDate = new ReactiveProperty<bool>(Observable.Return(true)).AddTo(d);
            HitachiReadTel = new ReactiveProperty<bool>(Observable.Return(true)).AddTo(d);
            HitachiReadMDate = new ReactiveProperty<bool>(Observable.Return(true)).AddTo(d);
            HitachiReadDay = new ReactiveProperty<bool>(Observable.Return(true)).AddTo(d);
            HitachiReadAlpha = new ReactiveProperty<HitachiReadAlpha>(Observable.Return(Voices.Hitachi.HitachiReadAlpha.Word))
                .AddTo(d);
            HitachiReadNum = new ReactiveProperty<HitachiReadNum>(Observable.Return(Voices.Hitachi.HitachiReadNum.Number)).AddTo(d);

            HitachiSampleText = new ReactiveProperty<string>().AddTo(d);

            ShowPlay = Observable.Return(true).ToReadOnlyReactiveProperty().AddTo(d);
            ShowStop = Observable.Return(false).ToReadOnlyReactiveProperty().AddTo(d);

            SamplePlayOnVoiceChange = new ReactiveProperty<bool>().AddTo(d);

            HitachiSamplePlay = new ReactiveCommand().AddTo(d);
            Reset = new ReactiveCommand().AddTo(d);
            Save = new ReactiveCommand().AddTo(d);
        }

        #endregion

        #region Properties

        #region HitachiViewModel

        public IVoice[] HitachiVoices { get; }


        public ReactiveProperty<IVoice> HitachiSelectedVoice { get; }

        /// スピード値
        public ReactiveProperty<double> HitachiSpeedValue { get; }

        /// 高さ値
        public ReactiveProperty<double> HitachiPitchValue { get; }

        /// 抑揚値
        public ReactiveProperty<double> HitachiInntonationValue { get; }

        /// 音量値
        public ReactiveProperty<double> HitachiVolumeValue { get; }

        /// 話速値
        public ReactiveProperty<double> HitachiFastValue { get; }

        /// 区切り設定
        public ReactiveProperty<HitachiDelimiters> HitachiDelimiters { get; }

        ///文末休止設定
        public ReactiveProperty<int> HitachiEndPause { get; }

        /// 効果音設定
        public ReactiveProperty<HitachiEffect> HitachiEffect { get; }

        /// 感情設定
        public ReactiveProperty<HitachiEmotion> HitachiEmotion { get; }

        /// 話し方ゆらぎ設定
        public ReactiveProperty<bool> HItachiFilter { get; }

        /// 発音設定
        public ReactiveProperty<bool> HitachiNasal { get; }

        /// 無声化設定
        public ReactiveProperty<bool> HitachiUnvoice { get; }

        /// 時刻設定
        public ReactiveProperty<bool> HitachiReadTime { get; }

        /// 日付設定
        public ReactiveProperty<bool> HitachiReadDate { get; }

        /// 電話番号設定
        public ReactiveProperty<bool> HitachiReadTel { get; }

        /// 月日設定
        public ReactiveProperty<bool> HitachiReadMDate { get; }

        /// 曜日設定
        public ReactiveProperty<bool> HitachiReadDay { get; }

        /// アルファベット読み設定
        public ReactiveProperty<HitachiReadAlpha> HitachiReadAlpha { get; }

        /// 数値読み設定
        public ReactiveProperty<HitachiReadNum> HitachiReadNum { get; }

        #endregion

        #region Sample Text

        public ReactiveProperty<string> HitachiSampleText { get; }

        #endregion
        public ReadOnlyReactiveProperty<bool> ShowPlay { get; }

        public ReadOnlyReactiveProperty<bool> ShowStop { get; }

        #region Commands

        public ReactiveCommand HitachiSamplePlay { get; }

        public ReactiveCommand HitachiSampleStop { get; }

        #region DictionaryDialog

        public ReactiveCommand ShowHitachiDictionaryDialog { get; }

        public ReactiveCommand ShowHitachiSymDictionaryDialog { get; }

        public ReactiveCommand ShowHitachiSignDialog { get; }

        #endregion

        public ReactiveProperty<bool> SamplePlayOnVoiceChange { get; }

        #region SaveDialog

        public ReactiveCommand Reset { get; }

        public ReactiveCommand Save { get; }

        #endregion

        #endregion

        #endregion
        /// <summary>
        /// Disposing the container ends the two-way synchronization and all command and playback
        /// subscriptions; the instance should not be used afterwards.
        /// </summary>
        public void Dispose()
        {
            d.Dispose();
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Plays the current sample text with the selected voice. The busy check repeats the
        /// command's gating at execution time, so a second request during a Hitachi test is
        /// dropped.
        /// </summary>
        private async Task OnHitachiSamplePlay()
        {
            if (!_initialized)
                return;
            if (_playbackService.HitachiTestPlaying.IsBusy)
                return;

            var voice = HitachiSelectedVoice.Value;
            await _playbackService.TestPlayHitachi(HitachiSampleText.Value, voice);
        }

        /// <summary>
        /// Changes that arrive while a Hitachi test is playing are dropped, not queued. For
        /// example, dragging the speed slider during playback starts nothing new until the current
        /// test has finished and another change occurs.
        /// </summary>
        private async Task OnVoiceChanged()
        {
            if (!_initialized)
                return;
            if (!SamplePlayOnVoiceChange.Value)
                return;
            if (_playbackService.HitachiTestPlaying.IsBusy)
                return;

            var voice = HitachiSelectedVoice.Value;
            await _playbackService.TestPlayHitachi(HitachiSampleText.Value, voice);
        }

        private void OnShowHitachiDictionaryDialog()
        {
            _registrationService.ShowHitachiDictionary();
        }

        private void OnShowHitachiSymDictionaryDialog()
        {
            _registrationService.ShowHitachiSymDictionary();
        }

        private void OnShowHitachiSignDialog()
        {
            // The current sign setting is passed to the dialog so that it opens with the existing
            // value.
            var list = _hitachiVoiceSettings.HitachiReadSign;
            var result = _registrationService.OpenHitachiSign(list);
            // A null result means the dialog produced no new value, so the stored setting stays
            // unchanged and nothing is logged.
            if (result == null)
                return;
            _hitachiVoiceSettings.HitachiReadSign = result;
            // Logs the old and new values at trace level so that the change can be followed.
            _logger.Trace($"Sign {list} => {result}");
        }

        /// <summary>
        /// Restores the settings' defaults, and the synchronized properties pick up the new values.
        /// It then selects the first available voice, or null if there are none, which writes its
        /// number, or 1000 for null, into HitachiKind. Because that step comes after Reset, the
        /// voice chosen here replaces whatever voice Reset stored.
        /// </summary>
        private void OnReset()
        {
            _hitachiVoiceSettings.Reset();
            HitachiSelectedVoice.Value = HitachiVoices.FirstOrDefault();
        }
    }
}
