/*
 * The pieces of a reading in the Hitachi entry window's accent editor: a mora (click sets or
 * clears its accent; its menu inserts a word or phrase separator before or after it), a
 * separator (its menu turns it into the other kind or deletes it), and the leading reset button.
 * Each piece hands itself to the HitachiEntryModel action it was made with.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Reactive.Bindings;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.Hitachi
{
    public abstract class HitachiNotifyingElement : HitachiElementBase, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value)) return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected ICommand Command(Action<HitachiElementBase> action)
        {
            return new ReactiveCommand().WithSubscribe(() => action(this));
        }
    }

    public class HitachiCharElement : HitachiNotifyingElement
    {
        public const string Accent = "’";

        private bool _hasAccent;
        private bool _high;

        public HitachiCharElement(string reading, bool hasAccent, Action<HitachiElementBase> push,
            Action<HitachiElementBase> phraseBefore, Action<HitachiElementBase> wordBefore,
            Action<HitachiElementBase> phraseAfter, Action<HitachiElementBase> wordAfter)
        {
            Reading = reading;
            _hasAccent = hasAccent;
            Push = Command(push);
            PhraseBefore = Command(phraseBefore);
            WordBefore = Command(wordBefore);
            PhraseAfter = Command(phraseAfter);
            WordAfter = Command(wordAfter);
        }

        public string Reading { get; }

        public bool HasAccent { get => _hasAccent; set => Set(ref _hasAccent, value); }

        /// <summary>The mora is spoken high (the accent pattern the view draws).</summary>
        public bool High { get => _high; set => Set(ref _high, value); }

        public ICommand Push { get; }
        public ICommand PhraseBefore { get; }
        public ICommand WordBefore { get; }
        public ICommand PhraseAfter { get; }
        public ICommand WordAfter { get; }

        public override string ToString() => HasAccent ? Reading + Accent : Reading;
    }

    public class HitachiSepalatorElement : HitachiNotifyingElement
    {
        public const string PhraseSeparator = HitDicPattern.PhraseSeparator;
        public const string WordSeparator = HitDicPattern.WordSeparator;

        private HitachiSepalatorType _sepalatorType;

        public HitachiSepalatorElement(HitachiSepalatorType sepalatorType, Action<HitachiElementBase> setPhrase,
            Action<HitachiElementBase> setWord, Action<HitachiElementBase> delete)
        {
            _sepalatorType = sepalatorType;
            ToPhrase = Command(setPhrase);
            ToWord = Command(setWord);
            Delete = Command(delete);
        }

        public HitachiSepalatorType SepalatorType { get => _sepalatorType; set => Set(ref _sepalatorType, value); }

        public ICommand ToPhrase { get; }
        public ICommand ToWord { get; }
        public ICommand Delete { get; }

        public override string ToString() => SepalatorType == HitachiSepalatorType.Phrase ? PhraseSeparator : WordSeparator;
    }

    public class HitachiResetElement : HitachiElementBase
    {
        public HitachiResetElement(Action reset)
        {
            Reset = new ReactiveCommand().WithSubscribe(reset);
        }

        public ICommand Reset { get; }
        public ICommand Push => Reset;

        public override string ToString() => Resources.HitachiEntryView_ResetContent;
    }
}
