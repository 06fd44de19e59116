/*
 * The signs the engine can read aloud, in groups, and which of them are read (the ReadSign setting:
 * a string holding every sign that is read). The engine's own sign table is not in this tree; the
 * groups below are a plain set of Shift_JIS symbols. By default every sign is read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Cydevex.RealNarrators.Voices.Hitachi.Sign
{
    public class HitachiSign
    {
        /// <summary>
        /// One array per group G0..G9, one sign per string.
        /// </summary>
        public static readonly string[][] SignA =
        {
            new[] { "！", "？", "：", "；" },
            new[] { "（", "）", "「", "」", "『", "』", "【", "】", "［", "］", "｛", "｝", "〈", "〉", "《", "》" },
            new[] { "＋", "－", "±", "×", "÷", "＝", "≠", "＜", "＞", "≦", "≧", "∞" },
            new[] { "￥", "＄", "￠", "￡", "％", "°", "′", "″", "℃" },
            new[] { "＃", "＆", "＊", "＠", "§", "☆", "★", "○", "●", "◎", "◇", "◆", "□", "■", "△", "▲", "▽", "▼", "※" },
            new[] { "→", "←", "↑", "↓", "⇒", "⇔" },
            new[] { "・", "…", "‥", "～", "＿", "｜", "／", "＼" },
            new[] { "‘", "’", "“", "”" },
            new[] { "♪", "♂", "♀", "〒" },
            new[] { "∴", "∵", "∀", "∃", "∈", "∩", "∪" },
        };

        public HitachiSign() : this(null)
        {
        }

        /// <summary>
        /// Marks as read the signs that <paramref name="current"/> holds; null gives the default.
        /// </summary>
        public HitachiSign(string current)
        {
            Signs = new ObservableCollection<SignItem>(
                SignA.SelectMany((g, i) => g.Select(s => new SignItem(s, (SignGroupe)(i + 1), true))));
            if (current != null)
            {
                foreach (var item in Signs)
                {
                    item.Read = current.Contains(item.Sign);
                }
            }
        }

        public ObservableCollection<SignItem> Signs { get; }

        public void Default()
        {
            foreach (var item in Signs)
            {
                item.Read = true;
            }
        }

        /// <summary>
        /// The signs that are read, in table order.
        /// </summary>
        public string GetString()
        {
            return string.Concat(Signs.Where(x => x.Read).Select(x => x.Sign));
        }
    }

    public class SignItem : INotifyPropertyChanged
    {
        private bool _read;

        public SignItem(string sign, SignGroupe groupe, bool read)
        {
            Sign = sign;
            Groupe = groupe;
            _read = read;
        }

        public string Sign { get; }

        public SignGroupe Groupe { get; }

        public bool Read
        {
            get => _read;
            set
            {
                if (_read == value)
                {
                    return;
                }
                _read = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class NamedSignGroupe
    {
        public NamedSignGroupe(SignGroupe signGroupe, string name)
        {
            SignGroupe = signGroupe;
            Name = name;
        }

        public SignGroupe SignGroupe { get; }

        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }

    public static class SignGroupeExtension
    {
        /// <summary>
        /// All first, then one entry per group.
        /// </summary>
        public static IList<NamedSignGroupe> GetList()
        {
            return Enum.GetValues(typeof(SignGroupe)).Cast<SignGroupe>()
                .Select(g => new NamedSignGroupe(g, g == SignGroupe.All ? "すべて" : "グループ" + ((int)g)))
                .ToList();
        }
    }
}
