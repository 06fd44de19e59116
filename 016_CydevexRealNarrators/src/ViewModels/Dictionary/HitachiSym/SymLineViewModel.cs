/*
 * Splits a whole line into phrases on '|' and keeps an optional trailing '.' or '?' apart as
 * EndOfLine. The line is rebuilt by joining the phrase strings and appending that mark. A String
 * change in any PhraseViewModel reaches Phrase_PropertyChanged, which rebuilds the line and raises
 * String only if the text differs.
 */
using System;
using System.Collections.ObjectModel;
using Cydevex.RealNarrators.Playback;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Cydevex.RealNarrators.Extensions;
using Reactive.Bindings;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.HitachiSym
{
    public class SymLineViewModel : INotifyPropertyChanged, IHitachiSymElementViewModel
    {
        private readonly PlaybackService _playbackService;
        private string _endOfLine;
        private string _string;

        /// <inheritdoc />
        public SymLineViewModel(string s, PlaybackService playbackService)
        {
            _playbackService = playbackService;
            Phrases = new ObservableCollection<PhraseViewModel>();
            Update(s);
            // Caches the normalized text, so "A.." is stored as "A.".
            _string = GetString();
        }

        public SymLineViewModel() : this("ﾊﾞﾚ'ﾝｼｱﾜ|S2P2ｽ>ﾍﾟ'ｲﾝ/ﾊﾞﾚﾝｼｱ'ｼｭｰ|S8P82ﾊﾞﾚﾝｼｱ'ｹﾝﾉ/ﾑﾆｼ>ﾋﾟ|9ｷ>'ｿ/ｼﾞﾁ>ﾀｲ.", null)
        {
        }

        public ObservableCollection<PhraseViewModel> Phrases { get; }

        /*
         *  プロパティ
         */

        public string EndOfLine
        {
            get => _endOfLine;
            private set
            {
                if (value == _endOfLine) return;
                _endOfLine = value;
                RaisePropertyChanged();
                Update();
            }
        }

        public override string ToString() => GetString();

        protected virtual void RaisePropertyChanged([CallerMemberName] string name = "")
        {
            if (PropertyChanged == null) return;
            var e = new PropertyChangedEventArgs(name);
            PropertyChanged(this, e);
        }


        /// <summary>
        /// Only the last character decides the mark. Any other ending, including an empty string,
        /// means no mark.
        /// </summary>
        private string GetEndOfLine(string str)
        {
            if (str.EndsWith(".", StringComparison.CurrentCulture)) return ".";
            if (str.EndsWith("?", StringComparison.CurrentCulture)) return "?";
            return string.Empty;
        }


        private string GetString()
        {
            var phs = Phrases.Select(p => p.ToString());
            // Phrases "A" and "B" with EndOfLine "?" give "A|B?".
            return string.Join("|", phs) + EndOfLine;
        }

        private void Phrase_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(String))
                Update();
        }

        private string TrimEndOfLine(string s)
        {
            // TrimEnd strips every trailing copy of the mark, which is why "A.." rebuilds with a
            // single '.'.
            if (EndOfLine == ".") return s.TrimEnd('.');
            if (EndOfLine == "?") return s.TrimEnd('?');
            return s;
        }

        private void Update(string s)
        {
            // EndOfLine must be set before TrimEndOfLine reads it. Its setter runs Update() while
            // Phrases is still empty, so String can be raised briefly with only the mark.
            Phrases.RemoveAll();
            EndOfLine = GetEndOfLine(s);
            // An empty line, or one that is only a mark, splits into one empty string, so the line
            // always keeps at least one phrase.
            foreach (var p in TrimEndOfLine(s).Split('|'))
            {
                var phraseVM = new PhraseViewModel(p, _playbackService);
                phraseVM.PropertyChanged += Phrase_PropertyChanged;
                Phrases.Add(phraseVM);
            }
        }

        private void Update()
        {
            if (ToString() == _string) return;
            _string = ToString();
            RaisePropertyChanged(nameof(String));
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
                Update(value);
                _string = ToString();
                RaisePropertyChanged(nameof(String));
            }
        }


        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
