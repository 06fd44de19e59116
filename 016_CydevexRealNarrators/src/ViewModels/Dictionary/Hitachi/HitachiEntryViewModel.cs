/*
 * The Hitachi word entry window: word, reading and part of speech kept in step with
 * HitachiEntryModel, which normalises them, splits the reading into the accent editor's elements
 * and checks them. Test play speaks the reading with its accents; Ok registers the entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.Hitachi
{
    /// <summary>
    /// The entry window's state lives in HitachiEntryModel. This class wires that state to bindings
    /// and commands and writes the finished entry to the dictionary context.
    /// </summary>
    internal class HitachiEntryViewModel : IDisposable
    {
        private readonly DictionaryDbContext _context;
        private readonly PlaybackService _playbackService;
        /// <summary>
        /// The model is created here and owned by this view model, not injected, so each window
        /// edits its own fresh entry.
        /// </summary>
        private readonly HitachiEntryModel _model = new HitachiEntryModel();
        private readonly CompositeDisposable d = new CompositeDisposable();

        public HitachiEntryViewModel(DictionaryDbContext context, PlaybackService playbackService)
        {
            _context = context;
            _playbackService = playbackService;

            // The binding runs both ways: text typed in the window is pushed into the model, and
            // values the model rewrites come back to the window.
            Word = _model.ToReactivePropertyAsSynchronized(x => x.Word).AddTo(d);
            Reading = _model.ToReactivePropertyAsSynchronized(x => x.Reading).AddTo(d);
            SelectedHinshi = _model.ToReactivePropertyAsSynchronized(x => x.Hinshi).AddTo(d);
            // Errors is read-only, taken from the model's checks of the current input.
            Errors = _model.ObserveProperty(x => x.Errors).ToReadOnlyReactiveProperty().AddTo(d);
            // Ok depends on the model producing a Result. A null Result means the input does not
            // yet form a valid entry.
            var canOk = _model.ObserveProperty(x => x.Result).Select(x => x != null);

            // Test play is enabled only while the reading has visible text and no Hitachi test
            // play is running. CombineLatest emits only after both sources have produced a value.
            TestPlay = Reading.Select(x => !string.IsNullOrWhiteSpace(x))
                .CombineLatest(_playbackService.HitachiTestPlaying.Select(x => !x), (a, b) => a && b)
                .ToReactiveCommand().AddTo(d);
            // The reading is converted with HitDicStrConv.ToSym at the moment of the click, so
            // what is heard is the text as it stands then.
            TestPlay.Subscribe(async () => await _playbackService.TestPlayHitachiSym(HitDicStrConv.ToSym(Reading.Value))).AddTo(d);

            // The false argument keeps Ok disabled until canOk first reports true.
            Ok = canOk.ToReactiveCommand(false).WithSubscribe(OnOk).AddTo(d);
            // Cancel only closes the window; nothing is written to the context.
            Cancel = new ReactiveCommand().WithSubscribe(WindowCloseRequester.Request).AddTo(d);
        }

        public WindowCloseRequester WindowCloseRequester { get; } = new WindowCloseRequester();

        /// <summary>The Hitachi voices speak Japanese only.</summary>
        public KnownLanguage Language => KnownLanguage.日本語;

        public ReactiveProperty<string> Word { get; }

        public ReactiveProperty<string> Reading { get; }

        public IList<NamedHinshi> HinshiList => _model.HinshiList;

        public ReactiveProperty<NamedHinshi> SelectedHinshi { get; }

        /// <summary>The reading's morae and separators (the accent editor).</summary>
        public ObservableCollection<HitachiElementBase> AccentSetting => _model.Elements;

        public ReadOnlyReactiveProperty<string> Errors { get; }

        public ReactiveCommand TestPlay { get; }

        public ReactiveCommand Ok { get; }

        public ReactiveCommand Cancel { get; }

        /// <summary>
        /// This runs only when Ok is enabled, so _model.Result is non-null at this point.
        /// </summary>
        private void OnOk()
        {
            // Upsert adds the entry or overwrites an existing one, then the window is asked to
            // close.
            _context.Upsert(_model.Result);
            WindowCloseRequester.Request();
        }

        /// <summary>
        /// Disposing removes the two-way bindings and command subscriptions held on the model and
        /// the playback service.
        /// </summary>
        public void Dispose() => d.Dispose();
    }
}
