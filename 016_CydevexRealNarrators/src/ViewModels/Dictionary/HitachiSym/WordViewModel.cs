/*
 * Breaks one word into moras by matching it against a fixed table of kana units, each allowed an
 * optional trailing apostrophe, and keeps one MoraViewModel per match. ToggleAccent, SetAccent and
 * ResetAccent mark at most one mora as accented and recompute every mora's IsHigh flag from that
 * position. Mora String changes reach Update(), which concatenates the moras back into the word
 * and raises String only when the text differs.
 */
using System;
using System.Collections.ObjectModel;
using Cydevex.RealNarrators.Playback;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Cydevex.RealNarrators.Extensions;
using Reactive.Bindings;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.HitachiSym
{
    public class WordViewModel : INotifyPropertyChanged, IHitachiSymElementViewModel
    {
        private readonly PlaybackService _playbackService;
        private string _string;

        static WordViewModel()
        {
            // Two-character units come before single characters. Regex alternation tries
            // alternatives from left to right at each position, so a combined unit wins over its
            // first character alone.
            Elements = new string[]
            {
                //2文字の拗音
                "ﾋﾟ>", "ﾌﾟ>", "ｳﾞｧ", "ｳﾞｨ", "ｳﾞｪ", "ｳﾞｫ", "ｷﾞｬ", "ｷﾞｭ", "ｷﾞｮ", "ｷﾟｬ", "ｷﾟｭ", "ｷﾟｮ", "ｼｭ>", "ｼﾞｬ",
                "ｼﾞｭ", "ｼﾞｪ", "ｼﾞｮ", "ﾃﾞｨ", "ﾃﾞｭ", "ﾄﾞｩ", "ﾋﾞｬ", "ﾋﾞｭ", "ﾋﾞｮ", "ﾋﾟｬ", "ﾋﾟｭ", "ﾋﾟｮ", "ｸﾞｧ", "ｽﾞｨ", "ｷ>",
                "ｸ>", "ｶﾞ", "ｷﾞ", "ｸﾞ", "ｹﾞ", "ｺﾞ", "ｶﾟ", "ｷﾟ", "ｸﾟ", "ｹﾟ", "ｺﾟ", "ｼ>", "ｽ>", "ｻﾞ", "ｼﾞ", "ｽﾞ", "ｾﾞ", "ｿﾞ",
                "ﾁ>", "ﾂ>", "ﾀﾞ", "ﾁﾞ", "ﾂﾞ", "ﾃﾞ", "ﾄﾞ", "ﾋ>", "ﾌ>", "ﾊﾞ", "ﾋﾞ", "ﾌﾞ", "ﾍﾞ", "ﾎﾞ", "ﾊﾟ", "ﾋﾟ", "ﾌﾟ", "ﾍﾟ",
                "ﾎﾟ", "ｲｪ", "ｳｧ", "ｳｨ", "ｳｪ", "ｳｫ", "ﾌｧ", "ﾌｨ", "ﾌｭ", "ﾌｪ", "ﾌｫ", "ｳﾞ", "ｷｬ", "ｷｭ", "ｷｮ", "ｼｬ", "ｼｭ", "ｼｪ",
                "ｼｮ",
                "ﾁｬ", "ﾁｭ", "ﾁｪ", "ﾁｮ", "ﾂｧ", "ﾂｨ", "ﾂｪ", "ﾂｫ", "ﾃｨ", "ﾃｭ", "ﾄｩ", "ﾆｬ", "ﾆｭ", "ﾆｮ", "ﾋｬ", "ﾋｭ", "ﾋｪ", "ﾋｮ",
                "ﾐｬ", "ﾐｭ", "ﾐｮ", "ﾘｬ", "ﾘｭ", "ﾘｮ", "ｸｧ", "ｸｨ", "ｸｪ", "ｸｫ", "ｽｨ",
                //1文字
                "ｰ", "ｯ", "ﾝ", "ｱ", "ｲ", "ｳ", "ｴ", "ｵ", "ｶ", "ｷ", "ｸ", "ｹ", "ｺ", "ｻ", "ｼ", "ｽ", "ｾ", "ｿ", "ﾀ",
                "ﾁ", "ﾂ", "ﾃ", "ﾄ", "ﾅ", "ﾆ", "ﾇ", "ﾈ", "ﾉ", "ﾊ", "ﾋ", "ﾌ", "ﾍ", "ﾎ", "ﾏ", "ﾐ", "ﾑ", "ﾒ", "ﾓ", "ﾔ",
                "ﾕ", "ﾖ", "ﾗ", "ﾘ", "ﾙ", "ﾚ", "ﾛ", "ﾜ", "ｦ",
            };

            // Each element becomes its own group with "'?" appended, so an apostrophe directly
            // after a unit belongs to that mora.
            MoraPat = string.Join("|", Elements.Select(x => "(" + x + "'?)"));
        }

        public static string[] Elements { get; }
        
        public static string MoraPat { get; }

        /// <inheritdoc />
        public WordViewModel(string word, PlaybackService playbackService)
        {
            Moras = new ObservableCollection<MoraViewModel>();
            // The raw word is cached rather than the rebuilt text, so String returns the input as
            // given until a mora changes or String is set.
            _string = word;
            _playbackService = playbackService;
            Update(_string);
            // Sets each mora's IsHigh from any accent already present in the text, without
            // changing which mora is accented.
            ResetPosition();

            // Uses the same rule as the phrase command: it is disabled while a test play is
            // running.
            TestPlayWord = (_playbackService?.HitachiTestPlaying.Select(x => !x) ?? Observable.Return(false)).ToReactiveCommand();
            TestPlayWord.Subscribe(async _ => await OnTestWord());

            ResetCommand = new WordCommand(x => { x.ResetAccent(); });
        }

        public WordViewModel() : this("ﾊﾞﾚﾝｼｱ'ｹﾝﾉ", null)
        {
        }

        public ReactiveCommand TestPlayWord { get; }

        /*
         *  プロパティ
         */
        public ObservableCollection<MoraViewModel> Moras { get; }

        public WordCommand ResetCommand { get; }


        /*
         * 関数
         */
        public void ResetAccent()
        {
            // An accent index of -1 clears HasAccent on every mora and applies the unaccented
            // height pattern.
            foreach (var me in Moras.Select((t, i) => new {t, i}))
            {
                UpdateMora(me.t, me.i, -1);
            }
        }
        
        public void ResetPosition() 
        {
            // アクセントがついているモーラを探す
            var accMora = Moras.FirstOrDefault(s => s.HasAccent);
            var index = -1;
            if (accMora != null)
                index = Moras.IndexOf(accMora);
            foreach (var me in Moras.Select((t, i) => new {t, i}))
            {
                UpdateMoraPopsition(me.t, me.i, index);
            }
        }


        /// <summary>
        /// Each MoraViewModel receives this as its callback. Picking the accented mora clears the
        /// accent, picking another mora moves the accent there, and null clears it.
        /// </summary>
        public void ToggleAccent(MoraViewModel target)
        {
            if(target == null)
            {
                ResetAccent();
                return;
            }
            
            if (target.HasAccent)
                ResetAccent();
            else
                SetAccent(target);
        }

        public void SetAccent(MoraViewModel target)
        {
            if (target == null)
            {
                ResetAccent();
                return;
            }

            var targetIndex = Moras.IndexOf(target);
            // A mora that does not belong to this word leaves the accents unchanged.
            if (targetIndex < 0) return;

            foreach (var me in Moras.Select((t, i) => new {t, i}))
            {
                UpdateMora(me.t, me.i, targetIndex);
            }
        }

        public override string ToString()
        {
            var ms = Moras.Select(m => m.ToString());
            return string.Concat(ms);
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

        protected virtual void RaisePropertyChanged([CallerMemberName] string name = "")
        {
            if (PropertyChanged == null) return;
            var e = new PropertyChangedEventArgs(name);
            PropertyChanged(this, e);
        }

        private async Task OnTestWord() => await _playbackService.TestPlayHitachiSym(String);

        private void Mora_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(String))
                Update();
        }

        private void Update(string s)
        {
            // Characters that match no table entry, such as digits, are skipped by Regex.Matches
            // and disappear from the rebuilt String.
            var ms = Regex.Matches(s, MoraPat).OfType<Match>().Select(v => v.Value);

            Moras.RemoveAll();
            foreach (var v in ms)
            {
                var vm = new MoraViewModel(v, ToggleAccent);
                vm.PropertyChanged += Mora_PropertyChanged;
                Moras.Add(vm);
            }
        }

        private void Update()
        {
            if (ToString() == _string) return;

            _string = ToString();
            RaisePropertyChanged(nameof(String));
        }

        private void UpdateMora(MoraViewModel mora, int index, int accIndex)
        {
            //アクセント有りか
            UpdateMoraAccent(mora, index, accIndex);
            //アクセントがどこにあるかで判断する
            UpdateMoraPopsition(mora, index, accIndex);
        }

        private void UpdateMoraAccent(MoraViewModel mora, int index, int accIndex)
        {
            if (index == accIndex)
            {
                mora.HasAccent = true;
            }
            else
            {
                mora.HasAccent = false;
            }
        }

        /// <summary>
        /// Height by accent index. With -1, the first mora is low and the rest are high. With 0,
        /// the first is high and the rest are low. With k of 1 or more, moras 1 to k are high and
        /// the others are low. For four moras with the accent at index 2 this gives low, high,
        /// high, low.
        /// </summary>
        private void UpdateMoraPopsition(MoraViewModel mora, int index, int accIndex)
        {
            if (accIndex < 0)
            {
                if (index == 0)
                {
                    //0の時
                    mora.IsHigh = false;
                }
                else
                {
                    //1以上は
                    mora.IsHigh = true;
                }
            }
            else if (accIndex == 0)
            {
                //1番目のみ高
                if (index == 0)
                {
                    //0の時
                    mora.IsHigh = true;
                }
                else
                {
                    //1以上は
                    mora.IsHigh = false;
                }
            }
            else
            {
                if (index >= 1 && index <= accIndex)
                {
                    mora.IsHigh = true;
                }
                else
                {
                    mora.IsHigh = false;
                }
            }
        }
    }
}
