/*
 * Backs a dialog for entering one mute word. Word is validated as non-empty, and that validation
 * state drives both the Errors text and CanOk, which gates the Ok command. Ok builds a new
 * MuteEntry from Word, passes it to the context's Upsert, then asks the window to close. Cancel
 * only asks for the close. Dispose releases every property, command and subscription held in the
 * disposable group.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Mute;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.Mute
{
    internal class MuteEntryViewModel : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        private readonly DictionaryDbContext _context;

        private readonly CompositeDisposable d = new CompositeDisposable();

        /// <summary>
        /// ウィンドウを閉じるリクエスタ
        /// </summary>
        public WindowCloseRequester WindowCloseRequester { get; } = new WindowCloseRequester();

        public MuteEntryViewModel(DictionaryDbContext context)
        {
            _context = context;

            // Word starts empty, which Validate rejects, so CanOk follows the error state and Ok
            // is enabled only while Word holds text.
            Word = new ReactiveProperty<string>("", ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe)
                .SetValidateNotifyError(x => Validate(x))
                .AddTo(d);

            // The error sequence is turned into display text with ToLines. A null error value
            // stays null, so Errors is null while Word is valid.
            Errors = Word.ObserveErrorChanged
                .Select(x => x?.ToLines())
                .ToReadOnlyReactiveProperty()
                .AddTo(d);

            CanOk = Word.ObserveHasErrors
                .Select(x => !x)
                .ToReadOnlyReactiveProperty()
                .AddTo(d);

            Ok = CanOk.ToReactiveCommand().AddTo(d);
            Cancel = new ReactiveCommand().AddTo(d);

            Ok.Subscribe(OnOk).AddTo(d);
            Cancel.Subscribe(OnCancel).AddTo(d);
        }


        /// <summary>
        /// Builds the same Word, Errors, CanOk and command pipeline as the main constructor, but
        /// without a context.
        /// </summary>
        internal MuteEntryViewModel()
        {
            Word = new ReactiveProperty<string>("", ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe)
                .SetValidateNotifyError(x => Validate(x))
                .AddTo(d);

            Errors = Word.ObserveErrorChanged
                .Select(x => x?.ToLines())
                .ToReadOnlyReactiveProperty()
                .AddTo(d);

            CanOk = Word.ObserveHasErrors
                .Select(x => !x)
                .ToReadOnlyReactiveProperty()
                .AddTo(d);

            Ok = CanOk.ToReactiveCommand().AddTo(d);
            Cancel = new ReactiveCommand().AddTo(d);

            Ok.Subscribe(OnOk).AddTo(d);
            Cancel.Subscribe(OnCancel).AddTo(d);
        }

        public ReactiveProperty<string> Word { get; }
        public ReadOnlyReactiveProperty<string> Errors { get; }
        public ReadOnlyReactiveProperty<bool> CanOk { get; }
        public ReactiveCommand Ok { get; }
        public ReactiveCommand Cancel { get; }

        public void Dispose()
        {
            d.Dispose();
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = null) 
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The result is always a new entry carrying only the typed word.
        /// </summary>
        private MuteEntry GetResult()
        {
            return new MuteEntry
            {
                Word = Word.Value,
            };
        }

        /// <summary>
        /// Only null or empty fails, so a word of spaces such as " " passes. Returning null tells
        /// the validator there is no error.
        /// </summary>
        private string Validate(string x)
        {
            if (string.IsNullOrEmpty(x))
            {
                return Resources.MuteEntryView_ValidateWordEmpty;
            }

            return null;
        }

        private void OnOk()
        {
            // Upsert runs before the close request, so the entry is handed to the context before
            // the window is asked to close.
            var w = GetResult();
            _context.FindMuteEntry(w.Word);
            _context.Upsert(w);
            WindowCloseRequester.Request();
        }

        private void OnCancel()
        {
            WindowCloseRequester.Request();
        }
    }
}
