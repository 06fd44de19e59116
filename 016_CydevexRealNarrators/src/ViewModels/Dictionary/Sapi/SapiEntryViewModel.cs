/*
 * Backs a dialog for adding a word and its reading to a SAPI pronunciation dictionary for one
 * language. The injected constructor builds reactive properties in dependency order: Language
 * drives the window title and the voice list, which drives the selected voice, while Word
 * validation drives the error text, CanOk and the Ok command. Ok saves a SimpleEntry through the
 * dictionary context and asks the window to close, and Cancel only closes. Every subscription goes
 * into one CompositeDisposable that Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Dictionary;
using NLog;
using Unity;
using Cydevex.RealNarrators.Properties;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.Sapi
{
    internal class SapiEntryViewModel : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// OnOk and OnCancel both finish by calling Request on this instead of closing a window
        /// themselves.
        /// </summary>
        public WindowCloseRequester WindowCloseRequester { get; } = new WindowCloseRequester();


        private readonly DictionaryDbContext _context;
        private readonly PlaybackService _playbackService;
        private readonly MsVoiceSynthes _msVoiceSynthes;

        private readonly ILogger _logger;

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion


        /// <summary>
        /// Holds every reactive property and subscription made below, so one Dispose call tears
        /// them all down.
        /// </summary>
        private readonly System.Reactive.Disposables.CompositeDisposable d = new System.Reactive.Disposables.CompositeDisposable();

        [Unity.InjectionConstructor]
        public SapiEntryViewModel(DictionaryDbContext context, KnownLanguage language, PlaybackService playbackService, MsVoiceSynthes msVoiceSynthes)
        {
            _logger = LogManager.GetCurrentClassLogger();

            _context = context;
            _playbackService = playbackService;
            _msVoiceSynthes = msVoiceSynthes;

            #region 変数定義

            Language = new ReactiveProperty<KnownLanguage>(language).AddTo(d);

            WindowTitle = Language.Select(x => string.Format(Properties.Resources.SapiEntryView_WindowTitle, x)).ToReactiveProperty().AddTo(d);

            // The unsorted list is only the seed, because Language emits its current value on
            // subscription and the reordered list replaces it at once.
            Voices = Language.Select(SelectVoices).ToReadOnlyReactiveProperty(_msVoiceSynthes.Voices).AddTo(d);
            // Resets to the first voice every time Voices changes, so a new Language drops the
            // user's earlier pick, and the value is null when there are no voices.
            SelectedVoice = Voices.Select(vl => vl.FirstOrDefault()).ToReactiveProperty().AddTo(d);

            Word = new ReactiveProperty<string>("").SetValidateNotifyError(x => Validate(x)).AddTo(d);

            Reading = new ReactiveProperty<string>("").AddTo(d);


            // ToLines is applied only when errors exist, so Errors is null while Word is valid.
            Errors = Word.ObserveErrorChanged.Select(x => x?.ToLines()).ToReadOnlyReactiveProperty().AddTo(d);

            // Starts false until the first HasErrors notice arrives, which also keeps the Ok
            // command below disabled at first.
            CanOk = Word.ObserveHasErrors.Select(x => !x).ToReadOnlyReactiveProperty(false).AddTo(d);

            // Test playback needs a reading with at least one non-whitespace character.
            TestPlay = Reading.Select(x => !string.IsNullOrWhiteSpace(x)).ToReactiveCommand(true).AddTo(d);
            TestPlay.Subscribe(async _ => await OnTestPlay()).AddTo(d);

            Ok = CanOk.ToReactiveCommand(true).AddTo(d);
            Cancel = new ReactiveCommand().AddTo(d);
            #endregion


            Ok.Subscribe(OnOk).AddTo(d);
            Cancel.Subscribe(OnCancel).AddTo(d);
        }

        /// <summary>
        /// Fills the properties from three placeholder voices and fixed sample values, with no
        /// context, playback service or synthesizer.
        /// </summary>
        public SapiEntryViewModel()
        {
            Voices = Observable.Return<IList<IVoice>>(new List<IVoice>()
            {
                new DummySapiVoice(),
                new DummySapiVoice(),
                new DummySapiVoice()
            }).ToReadOnlyReactiveProperty();

            SelectedVoice = Voices.Select(vl => vl.FirstOrDefault()).ToReactiveProperty(Voices.Value[0]).AddTo(d);

            Language = new ReactiveProperty<KnownLanguage>(KnownLanguage.日本語).AddTo(d);

            WindowTitle = Language.Select(x => string.Format(Properties.Resources.SapiEntryView_WindowTitle, x)).ToReactiveProperty().AddTo(d);

            Word = new ReactiveProperty<string>("").AddTo(d);

            Reading = new ReactiveProperty<string>("読み").AddTo(d);

            // Word has no validator here, so Errors is computed by calling Validate directly.
            Errors = Word.Select(x => Validate(x)).ToReadOnlyReactiveProperty().AddTo(d);

            CanOk = Word.ObserveHasErrors.Select(x => !x).ToReadOnlyReactiveProperty(false).AddTo(d);

            TestPlay = Reading.Select(x => !string.IsNullOrWhiteSpace(x)).ToReactiveCommand(true).AddTo(d);
        }

        public ReactiveProperty<string> WindowTitle { get; }

        public ReactiveProperty<KnownLanguage> Language { get; }

        public ReadOnlyReactiveProperty<IList<IVoice>> Voices { get; }
        public ReactiveProperty<IVoice> SelectedVoice { get; }

        public ReactiveProperty<string> Word { get; }

        public ReactiveProperty<string> Reading { get; }

        public ReadOnlyReactiveProperty<string> Errors { get; }

        public ReadOnlyReactiveProperty<bool> CanOk { get; }

        public ReactiveCommand TestPlay { get; }

        public ReactiveCommand Ok { get; }

        public ReactiveCommand Cancel { get; }

        #region IDisposable Members

        /// <summary>
        /// Copies the current Language, Word and Reading values into a new entry, leaving
        /// SelectedVoice out.
        /// </summary>
        public SimpleEntry GetResult()
        {
            return new SimpleEntry
            {
                Language = Language.Value,
                Word = Word.Value,
                Reading = Reading.Value,
            };
        }


        public void Dispose()
        {
            d.Dispose();
        }

        #endregion

        /// <summary>
        /// Voices in the requested language sort first via int.MinValue, and the rest follow by
        /// priority; for example, voices in languages X (priority 2), the target, and Y (priority
        /// 1) come out as target, Y, X. OrderBy is stable, so ties keep their original order.
        /// </summary>
        private IList<IVoice> SelectVoices(KnownLanguage nl)
        {
            if (nl == null)
            {
                return _msVoiceSynthes.Voices;
            }

            return _msVoiceSynthes.Voices
                .OrderBy(voice => voice.Language.Equals(nl) ? int.MinValue : KnownLanguagePriority.Default.Get(voice.Language))
                .ToList();
        }

        /// <summary>
        /// Speaks the current reading with the selected voice, which may be null if the list was
        /// empty.
        /// </summary>
        private Task OnTestPlay()
        {
            return _playbackService.TestPlayMs(Reading.Value, SelectedVoice.Value);
        }

        #region Validation

        /// <summary>
        /// Only null or empty text fails, so a word of spaces passes.
        /// </summary>
        private string Validate(string x)
        {
            if (string.IsNullOrEmpty(x))
            {
                return Resources.SapiEntryView_ValidateWordEmpty;
            }

            return null;
        }

        #endregion


        /// <summary>
        /// Reachable only through Ok, which is enabled only while Word passes Validate. The entry
        /// is upserted before the close request.
        /// </summary>
        private void OnOk()
        {
            var sapiEntry = GetResult();

            var internal_voice = _context.FindSimpleEntry(sapiEntry.Word, sapiEntry.Language);

            _context.Upsert(sapiEntry);

            WindowCloseRequester.Request();

            return;
        }

        /// <summary>
        /// Closes without touching the dictionary context.
        /// </summary>
        private void OnCancel()
        {
            WindowCloseRequester.Request();
            return;
        }
    }
}
