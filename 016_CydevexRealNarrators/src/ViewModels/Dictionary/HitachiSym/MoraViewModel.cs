/*
 * One mora of a word in the symbolic-reading editor: its kana, whether the accent falls on it
 * (written as a trailing apostrophe) and whether it is spoken high. A change of the accent
 * changes String, which the word listens to; Toggle hands the mora to the word's accent toggle.
 */
using System;
using System.ComponentModel;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.HitachiSym
{
    public class MoraViewModel : INotifyPropertyChanged
    {
        private const string Accent = "'";

        private bool _hasAccent;
        private bool _isHigh;

        public MoraViewModel(string mora, Action<MoraViewModel> toggleAccent)
        {
            _hasAccent = mora.EndsWith(Accent, StringComparison.Ordinal);
            Kana = _hasAccent ? mora.Substring(0, mora.Length - Accent.Length) : mora;
            Toggle = new MoraCommand(toggleAccent);
        }

        public string Kana { get; }

        public MoraCommand Toggle { get; }

        public bool HasAccent
        {
            get => _hasAccent;
            set
            {
                if (value == _hasAccent) return;
                _hasAccent = value;
                RaisePropertyChanged(nameof(HasAccent));
                RaisePropertyChanged(nameof(String));
            }
        }

        public bool IsHigh
        {
            get => _isHigh;
            set
            {
                if (value == _isHigh) return;
                _isHigh = value;
                RaisePropertyChanged(nameof(IsHigh));
            }
        }

        public string String => ToString();

        public event PropertyChangedEventHandler PropertyChanged;

        public override string ToString() => HasAccent ? Kana + Accent : Kana;

        private void RaisePropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
