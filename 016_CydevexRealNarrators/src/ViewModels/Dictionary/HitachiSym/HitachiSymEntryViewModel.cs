/*
 * Drives the edit dialog for one reading entry and the view models that split its symbol string
 * into editable parts. HitachiSymEntryViewModel holds the word and a HitachiSymViewModel.
 * Initialize asks the synthesizer for a symbol string, Ok upserts the word and symbol string, and
 * Ok and Cancel both ask the window to close. HitachiSymViewModel splits its string into
 * SymLineViewModel lines after each '.' or '?' and rebuilds the string when a line reports a
 * change. MoraViewModel holds one kana unit with an optional trailing apostrophe as its accent
 * mark and keeps String, Kana and HasAccent in step.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi;
using Cydevex.RealNarrators.Voices.Hitachi.Expert;
using Unity;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.HitachiSym
{
    internal class HitachiSymEntryViewModel : INotifyPropertyChanged, IDisposable
    {
        private readonly DictionaryDbContext _context;
        private readonly PlaybackService _playbackService;
        private readonly IHitVoiceSynth _hitVoiceSynth;
        private readonly CompositeDisposable d = new CompositeDisposable();

        public ReactiveProperty<string> OriginalString { get; }
        public HitachiSymViewModel HitachiSym { get; }
        public ReactiveCommand Initialize { get; }
        public ReadOnlyReactiveProperty<bool> CanOk { get; }
        public ReactiveCommand Ok { get; }
        public ReactiveCommand Cancel { get; }

        public WindowCloseRequester WindowCloseRequester { get; } = new WindowCloseRequester();

        [InjectionConstructor]
        public HitachiSymEntryViewModel(DictionaryDbContext context,
            IHitVoiceSynth hitVoiceSynth, PlaybackService playbackService)
        {
            _context = context;
            _playbackService = playbackService;
            _hitVoiceSynth = hitVoiceSynth;

            HitachiSym = new HitachiSymViewModel("", _playbackService);
            OriginalString = new ReactiveProperty<string>("").AddTo(d);

            // Ok is enabled only while the symbol string is non-blank, so an entry with an empty
            // symbol string cannot be saved through it.
            CanOk = HitachiSym.ObserveProperty(x => x.String)
                .Select(x => !string.IsNullOrWhiteSpace(x))
                .ToReadOnlyReactiveProperty()
                .AddTo(d);

            // Initialize can run only once the word is non-blank; Scheduler.CurrentThread delivers
            // its executability changes on the thread that updates OriginalString.
            Initialize = OriginalString
                .Select(x => !string.IsNullOrWhiteSpace(x))
                .ToReactiveCommand(Scheduler.CurrentThread)
                .AddTo(d);
            Initialize.Subscribe(OnInitialize).AddTo(d);

            Ok = CanOk.ToReactiveCommand().AddTo(d);
            Cancel = new ReactiveCommand().AddTo(d);

            Ok.Subscribe(OnOk).AddTo(d);
            Cancel.Subscribe(OnCancel).AddTo(d);
        }

        /// <summary>
        /// Designer sample with no context, synthesizer or playback service; Ok and Cancel stay
        /// null, so only display bindings work.
        /// </summary>
        public HitachiSymEntryViewModel()
        {
            _hitVoiceSynth = null;
            OriginalString = new ReactiveProperty<string>("サンプル文字列").AddTo(d);

            const string sample = "ﾊﾞﾚ'ﾝｼｱﾜ|S2P2ｽ>ﾍﾟ'ｲﾝ/ﾊﾞﾚﾝｼｱ'ｼｭｰ|S8P82ﾊﾞﾚﾝｼｱ'ｹﾝﾉ/ﾑﾆｼ>ﾋﾟ|9ｷ>'ｿ/ｼﾞﾁ>ﾀｲ.ﾊﾞﾚﾝｼｱ'ｼｭｰﾉ/ｼｭ'ｰﾄ/ﾃﾞｱ'ﾘ|0ﾊﾞﾚﾝｼｱ'ｹﾝﾉ/ｱｶﾟﾀ'ﾄ/ﾃﾞｱ'ﾙ.";
            HitachiSym = new HitachiSymViewModel(sample, null);
            Initialize = new ReactiveCommand().AddTo(d);
            CanOk = HitachiSym.ObserveProperty(x => x.String)
                .Select(x => !string.IsNullOrWhiteSpace(x))
                .ToReadOnlyReactiveProperty()
                .AddTo(d);
        }

        public void Dispose() => d.Dispose();
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        private SymEntry GetResult() => new SymEntry
        {
            Word = OriginalString.Value,
            Sym = HitachiSym.String,
        };

        private void OnInitialize()
        {
            // Assigning the synthesizer's reading re-splits it into lines and, if the text
            // changes, raises String so that CanOk is evaluated again.
            var hitach = _hitVoiceSynth.MakeSym(OriginalString.Value);
            HitachiSym.String = hitach;
        }

        private void OnOk()
        {
            // Word comes from OriginalString and Sym from the edited symbol string; the dialog
            // asks to close only after Upsert returns.
            var entry = GetResult();
            var existsEntry = _context.FindSymEntry(entry.Word);
            _context.Upsert(entry);

            WindowCloseRequester.Request();
        }

        private void OnCancel()
        {
            WindowCloseRequester.Request();
        }
    }

    public class HitachiSymViewModel : INotifyPropertyChanged
    {
        private readonly PlaybackService _playbackService;
        private string _string;

        /// <summary>
        /// The stored string is rebuilt from the split lines rather than copied from s, so blank
        /// pieces are dropped.
        /// </summary>
        public HitachiSymViewModel(string s, PlaybackService playbackService)
        {
            _playbackService = playbackService;
            Lines = new ObservableCollection<SymLineViewModel>();
            Update(s);
            _string = GetString();

            // With a playback service, TestPlay is disabled while a test playback runs; without
            // one it is a plain command with no enable condition.
            TestPlay = _playbackService?
                .HitachiTestPlaying
                .Select(x => !x)
                .ToReactiveCommand() ?? new ReactiveCommand();

            TestPlay.Subscribe(() => { OnTestPlay(); });
        }

        public ReactiveCommand TestPlay { get; }

        public string String
        {
            get => _string;
            set
            {
                // Comparing with the cached string avoids rebuilding every line when a binding
                // writes back the same value.
                if (value == _string)
                {
                    return;
                }

                Update(value);
                // The cache holds the recombined lines, which can differ from value: "ab. " splits
                // into "ab." and " ", the blank piece is dropped, and the result is "ab.".
                _string = ToString();
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<SymLineViewModel> Lines { get; }

        public override string ToString() => GetString();

        protected virtual void RaisePropertyChanged([CallerMemberName] string name = "")
        {
            if (PropertyChanged == null)
            {
                return;
            }

            var e = new PropertyChangedEventArgs(name);
            PropertyChanged(this, e);
        }

        internal static class Patterns
        {
            public static readonly string LinePattern;

            static Patterns()
            {
                // Each divider is escaped and wrapped in a non-capturing group, giving
                // (?<=(?:\.)|(?:\?)), a zero-width lookbehind that splits after a divider and
                // keeps it at the end of the preceding piece.
                var dividers = new[]{
                    ".", "?"
                }.AsEnumerable().Select(d => Regex.Escape(d)).Select(d => $"(?:{d})").ToArray();

                string dp = string.Join("|", dividers);
                LinePattern = $"(?<={dp})";
            }
        }
        
        private Task OnTestPlay()
        {
            return _playbackService.TestPlayHitachiSym(String);
        }

        private void Line_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A line's String change is bubbled up: the full string is recomputed from all lines
            // and raised only if it changed.
            if (e.PropertyName == nameof(String))
            {
                Update();
            }
        }

        private void Update(string s)
        {
            Lines.RemoveAll();
            // For example, "ab.cd?" splits into "ab.", "cd?" and a trailing empty piece, which the
            // filter drops.
            var newLines = Regex.Split(s, Patterns.LinePattern)
                .Where(l => !string.IsNullOrWhiteSpace(l))
                .ToArray();
            foreach (var line in newLines)
            {
                var lineViewModel = new SymLineViewModel(line, _playbackService);
                // Each line is subscribed so that edits inside it flow back through
                // Line_PropertyChanged into String.
                lineViewModel.PropertyChanged += Line_PropertyChanged;
                Lines.Add(lineViewModel);
            }
        }

        private void Update()
        {
            if (ToString() == _string)
            {
                return;
            }

            _string = ToString();
            RaisePropertyChanged(nameof(String));
        }

        private string GetString()
        {
            // Lines are joined with no separator, since each piece already ends with its divider.
            return string.Concat(Lines.Select(l => l.ToString()));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class MoraViewModel : INotifyPropertyChanged, IHitachiSymElementViewModel
    {
        private bool _hasAccent;
        private string _kana;
        private bool _isHigh;

        private string _string;

        public MoraViewModel(string mora, System.Action<MoraViewModel> acc)
        {
            // Sets Kana, HasAccent and String from the raw text before Push is created; acc may be
            // null, as it is in the parameterless constructor.
            OnStringModified(mora);

            Push = new MoraCommand(acc);
        }

        public MoraViewModel() : this("ｱ", null)
        {
            // do nothing
        }

        public bool HasAccent
        {
            get => _hasAccent;
            set
            {
                if (value == _hasAccent)
                {
                    return;
                }

                _hasAccent = value;
                RaisePropertyChanged();
                OnValuesModified();
            }
        }

        public string Kana
        {
            get => _kana;
            set
            {
                if (value == _kana)
                {
                    return;
                }

                _kana = value;
                RaisePropertyChanged();
                OnValuesModified();
            }
        }

        public bool IsHigh
        {
            // IsHigh is not part of ToString, so changing it leaves String untouched.
            get => _isHigh;
            set
            {
                if (value == _isHigh)
                {
                    return;
                }

                _isHigh = value;
                RaisePropertyChanged();
            }
        }

        public override string ToString()
        {
            // Kana plus a trailing apostrophe when accented, so Kana "ｶ" with HasAccent gives
            // "ｶ'".
            string text = Kana;
            if (HasAccent)
            {
                text += "'";
            }

            return text;
        }
        protected virtual void RaisePropertyChanged([CallerMemberName] string name = "")
        {
            if (PropertyChanged == null)
            {
                return;
            }

            var e = new PropertyChangedEventArgs(name);
            PropertyChanged(this, e);
        }

        private void OnStringModified(string s)
        {
            // Every apostrophe is stripped and the rest is trimmed and normalized to become Kana,
            // while HasAccent records whether s had any apostrophe, so " ｶ' " gives Kana "ｶ",
            // HasAccent true and String "ｶ'".
            var mora = s.Replace("'", "");
            mora = mora.Trim();

            if (!mora.IsNormalized())
            {
                mora = mora.Normalize();
            }

            if (_kana != mora)
            {
                _kana = mora;
                RaisePropertyChanged(nameof(Kana));
            }

            bool hasAccent = s.Contains('\'');
            if (_hasAccent != hasAccent)
            {
                _hasAccent = hasAccent;
                RaisePropertyChanged(nameof(HasAccent));
            }

            OnValuesModified();
        }

        private void OnValuesModified()
        {
            // Recomputes String from Kana and HasAccent and raises it only on change, so setting
            // either one keeps String in step.
            var s = ToString();
            if (_string != s)
            {
                _string = s;
                RaisePropertyChanged(nameof(String));
            }
        }

        public string String
        {
            get => _string;
            set
            {
                if (value == _string)
                {
                    return;
                }

                // The cache is not assigned here; OnStringModified updates it through
                // OnValuesModified, and the stored form may be trimmed or normalized and differ
                // from value.
                OnStringModified(value);
            }
        }

        public MoraCommand Push { get; }
        public event PropertyChangedEventHandler PropertyChanged;
    }

}
