/*
 * Parses one phrase of notation into an optional wait digit, speed and pitch settings, and a list
 * of words split on '/', and rebuilds the notation from those parts. Setting String reparses the
 * text through Update(string). Changes to a setting or to a word go through Update(), which
 * rebuilds the text, compares it with the cached _string and raises String only when the text
 * differs.
 */
using System;
using System.Collections.ObjectModel;
using Cydevex.RealNarrators.Playback;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Cydevex.RealNarrators.Extensions;
using Reactive.Bindings;
using System.Threading.Tasks;
using System.Reactive.Linq;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.HitachiSym
{
    public class PhraseViewModel : INotifyPropertyChanged, IHitachiSymElementViewModel
    {
        /// <summary>
        /// The empty entry lets the user clear a setting, which matches the empty value the parsers
        /// fall back to. Each digit is a value that the pattern's single \d can read back.
        /// </summary>
        private static readonly string[] ValueRange = { "", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

        private readonly PlaybackService _playbackService;

        private string _pitch;
        private string _speed;
        /// <summary>
        /// Holds the last text that was built; Update() compares the rebuilt text with it to decide
        /// whether anything really changed.
        /// </summary>
        private string _string;
        private string _wait;

        /// <inheritdoc />
        public PhraseViewModel(string s, PlaybackService playbackService)
        {
            _playbackService = playbackService;
            Words = new ObservableCollection<WordViewModel>();
            Update(s);
            // Caches the rebuilt form rather than s, so later comparisons start from the parsed
            // notation.
            _string = GetString();

            // The command can run only while HitachiTestPlaying is false, so a second test play
            // cannot start while one is running.
            TestPlayPhrase = (_playbackService?.HitachiTestPlaying.Select(x => !x) ?? Observable.Return(false)).ToReactiveCommand();
            TestPlayPhrase.Subscribe(async _ => await OnTestPhrase());
        }

        public PhraseViewModel() : this("S8P82ﾊﾞﾚﾝｼｱ'ｹﾝﾉ/ﾑﾆｼ>ﾋﾟ", null)
        {
        }

        public ReactiveCommand TestPlayPhrase { get; }

        /*
         *  プロパティ
         */
        public ObservableCollection<WordViewModel> Words { get; }

        public string[] ComboBoxSource => ValueRange;

        public string Wait
        {
            get => _wait;
            set
            {
                if (value == _wait) return;
                _wait = value;
                RaisePropertyChanged();
                // Update(string) assigns the settings through these setters, so String may be
                // announced several times with partly parsed values before parsing finishes.
                Update();
            }
        }

        public string Pitch
        {
            get => _pitch;
            set
            {
                if (value == _pitch) return;
                _pitch = value;
                RaisePropertyChanged();
                Update();
            }
        }

        public string Speed
        {
            get => _speed;
            set
            {
                if (value == _speed) return;
                _speed = value;
                RaisePropertyChanged();
                Update();
            }
        }

        /// <summary>
        /// Writes the parts in the fixed order wait, S plus speed, P plus pitch, and skips any part
        /// without content. Wait "3", Speed "5" and Pitch "4" give "3S5P4"; Pitch "4" alone gives
        /// "P4".
        /// </summary>
        public string GetPropString()
        {
            var builder = new StringBuilder();
            if (Wait.HasContent()) builder.Append(Wait);
            if (Speed.HasContent())
            {
                builder.Append("S");
                builder.Append(Speed);
            }

            if (Pitch.HasContent())
            {
                builder.Append("P");
                builder.Append(Pitch);
            }

            return builder.ToString();
        }

        public string GetWordsString()
        {
            // Joins with the same '/' separator that ParseWords splits on.
            var ws = Words.Select(w => w.ToString());
            return string.Join("/", ws);
        }
        


        public override string ToString() => GetString();

        protected virtual void RaisePropertyChanged([CallerMemberName] string name = "")
        {
            if (PropertyChanged == null) return;
            var e = new PropertyChangedEventArgs(name);
            PropertyChanged(this, e);
        }

        private async Task OnTestPhrase() => await _playbackService.TestPlayHitachiSym(String);

        private string GetString()
        {
            var builder = new StringBuilder();
            builder.Append(GetPropString());
            builder.Append(GetWordsString());
            return builder.ToString();
        }

        internal static class Patterns
        {
            internal static readonly string DPat = @"\d+";
            /// <summary>
            /// An optional single leading wait digit, then any run of S or P each followed by one
            /// digit, then the rest as words. Every part is optional, so the match always succeeds
            /// at position 0. "3S5P4x/y" gives wait 3, speed 5, pitch 4 and words "x/y". In "P45"
            /// only "P4" is the pitch capture, and the "5" starts the words.
            /// </summary>
            internal static readonly string Pat = @"(?<wait>\d)?(?:(?<speed>S\d)|(?<pitch>P\d))*(?<words>.*)";
        }

        private void ParsePitch(Match m)
        {
            try
            {
                // If P repeats, only the last capture counts, so "P1P2" gives Pitch "2". With no
                // capture, Pitch becomes empty.
                var c = m.Groups["pitch"].Captures.OfType<Capture>().LastOrDefault();
                if (c == null)
                {
                    Pitch = "";
                    return;
                }

                // Reads the digits after the letter. If int.Parse rejects them, the catch leaves
                // Pitch empty.
                var value = int.Parse(Regex.Match(c.Value, Patterns.DPat).Value);
                Pitch = value.ToString();
            }
            catch (Exception)
            {
                Pitch = "";
            }
        }

        private void ParseSpeed(Match m)
        {
            try
            {
                var c = m.Groups["speed"].Captures.OfType<Capture>().LastOrDefault();
                if (c == null)
                {
                    Speed = "";
                    return;
                }

                var value = int.Parse(Regex.Match(c.Value, Patterns.DPat).Value);
                Speed = value.ToString();
            }
            catch (Exception)
            {
                Speed = "";
            }
        }

        private void ParseWait(Match m)
        {
            try
            {
                var c = m.Groups["wait"].Captures.OfType<Capture>().LastOrDefault();
                if (c == null)
                {
                    Wait = "";
                    return;
                }

                var value = int.Parse(Regex.Match(c.Value, Patterns.DPat).Value);
                Wait = value.ToString();
            }
            catch (Exception)
            {
                Wait = "";
            }
        }


        private void ParseWords(Match m)
        {
            // The words group always takes part in the match, possibly as empty text. Splitting
            // empty text yields one empty string, so a phrase always gets at least one word.
            var c = m.Groups["words"].Captures.OfType<Capture>().LastOrDefault();
            Words.RemoveAll();
            if (c == null)
                return;
            foreach (var s in c.Value.Split('/'))
            {
                var wordVM = new WordViewModel(s, _playbackService);
                // Lets an edit inside the word bubble up to this phrase's String through
                // Word_PropertyChanged.
                wordVM.PropertyChanged += Word_PropertyChanged;
                Words.Add(wordVM);
            }
        }

        private void Update(string s)
        {
            // The settings are assigned before the words are recreated, so String changes raised
            // by the setters still contain the old words.
            var m = Regex.Match(s, Patterns.Pat);
            ParseWait(m);
            ParseSpeed(m);
            ParsePitch(m);
            ParseWords(m);
        }

        private void Update()
        {
            // Stops the notification when a setter reassigns a value that leaves the text
            // unchanged.
            if (ToString() == _string) return;

            _string = ToString();
            RaisePropertyChanged(nameof(String));
        }

        private void Word_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(String))
                Update();
        }

        /*
         *  プロパティ 
         */

        public string String
        {
            get => _string;
            set
            {
                if (value == _string) return;
                // Stores the rebuilt text instead of value, so anything the pattern cannot
                // represent is dropped before the change is announced.
                Update(value);
                _string = ToString();
                RaisePropertyChanged(nameof(String));
            }
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
