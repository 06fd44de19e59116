/*
 * Edits one dictionary entry: its word, its reading and its part of speech. The reading is also
 * shown as an editable list of elements. That list starts with a reset element, followed by one
 * element for each character token and for each phrase or word separator parsed from the reading;
 * each element carries callbacks into this model. The callbacks edit the list, serialize it back
 * to a string and assign that string to Reading, whose setter normalizes it and rebuilds the whole
 * list from it. Any effective change to Word, Reading or Hinshi reruns validation, which publishes
 * either a new entry in Result or newline-joined messages in Errors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Cydevex.RealNarrators.Extensions;
using System.Collections.ObjectModel;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;
using Cydevex.RealNarrators.Properties;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.Hitachi
{
    public class HitachiEntryModel : INotifyPropertyChanged
    {
        private string _word;
        private string _reading;
        private NamedHinshi _hinshi;

        /// <summary>
        /// Part-of-speech choices; both constructors index into this list, so the hinshi argument
        /// must be a valid index.
        /// </summary>
        public IList<NamedHinshi> HinshiList { get; } = HitVoiceHinshiExtension.GetArray();
        public ObservableCollection<HitachiElementBase> Elements { get; } = new ObservableCollection<HitachiElementBase>();

        /// <summary>
        /// Stores the arguments without FixWord, FixReading or validation, so Result and Errors
        /// stay null until a property next changes, and _reading keeps the raw text even though the
        /// element list is parsed from it.
        /// </summary>
        public HitachiEntryModel(string word, string reading, int hinshi = 0)
        {
            this._word = word;
            this._reading = reading;
            this._hinshi = this.HinshiList[hinshi];
            this.ParseReading(reading);
        }

        public HitachiEntryModel()
        {
            this._word = "";
            this._reading = "";
            this._hinshi = this.HinshiList[0];
            this.ParseReading(this._reading);
        }

        public string Word
        {
            get => this._word;
            set
            {
                // The word is converted before the comparison, so input that converts to the
                // current word raises no notification and no revalidation.
                value = this.FixWord(value);
                if (value == this._word)
                    return;
                this._word = value;
                this.OnPropertyChanged();
                this.UpdateResult();
            }
        }

        public string Reading
        {
            get => this._reading;
            set
            {
                value = this.FixReading(value);
                if (value == this._reading)
                    return;
                // The list is rebuilt from the normalized text and the stored reading is
                // re-serialized from it, so _reading matches what the elements print; the rebuild
                // replaces every element object, which is why the callbacks below check IndexOf
                // before acting.
                this.ParseReading(value);
                this._reading = this.GetUpdatedReading();
                this.OnPropertyChanged();
                this.UpdateResult();
            }
        }

        public NamedHinshi Hinshi
        {
            get => this._hinshi;
            set
            {
                if (object.Equals(value, this._hinshi))
                    return;
                this._hinshi = value;
                this.OnPropertyChanged();
                this.UpdateResult();
            }
        }

        private HitachiEntry _result;
        public HitachiEntry Result
        {
            get { return this._result; }
            set
            {
                if (Equals(value, this._result)) { return; }
                this._result = value;
                this.OnPropertyChanged();
            }
        }

        private string _errors;
        public string Errors
        {
            get { return this._errors; }
            set
            {
                if (value == this._errors) { return; }
                this._errors = value;
                this.OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Toggles the accent on the clicked character and clears every other accent in its accent
        /// range, which is the characters up to and including the next separator; it then
        /// recomputes that range's pitch flags and writes the result back through Reading.
        /// </summary>
        private void PushChar(HitachiElementBase x)
        {
            // Elements from a list that has since been rebuilt are no longer found here and are
            // ignored.
            if (Elements.IndexOf(x) == -1) return;
            var currentChar = x as HitachiCharElement;
            if (currentChar == null) return;
            var accRange = this.GetAccentRange(currentChar);
            foreach (var item in accRange)
            {
                var chr = item as HitachiCharElement;
                if (chr == null) continue;
                if (chr == currentChar)
                    currentChar.HasAccent = !currentChar.HasAccent;
                else
                    chr.HasAccent = false;
            }
            this.SetPosition(accRange);
            this.Reading = this.GetUpdatedReading();
        }

        private void SetPhraseBefore(HitachiElementBase x)
        {
            int pos = Elements.IndexOf(x);
            if (pos == -1) return;
            // Index 0 holds the reset element and index 1 the first character, so no separator can
            // be placed before the first character.
            if (pos <= 1) return;
            // A separator goes in only right after a character, never next to another separator;
            // when nothing is inserted, the reassignment below sees an unchanged string and the
            // setter returns early.
            if (Elements[pos - 1] is HitachiCharElement)
            {
                Elements.Insert(pos, new HitachiSepalatorElement(HitachiSepalatorType.Phrase, this.SetPhrase, this.SetWord, this.DeleteSepalator));
            }
            this.Reading = this.GetUpdatedReading();
        }

        private void SetWordBefore(HitachiElementBase x)
        {
            int pos = Elements.IndexOf(x);
            if (pos == -1) return;
            if (pos <= 1) return;
            if (Elements[pos - 1] is HitachiCharElement)
            {
                Elements.Insert(pos, new HitachiSepalatorElement(HitachiSepalatorType.Word, this.SetPhrase, this.SetWord, this.DeleteSepalator));
            }
            this.Reading = this.GetUpdatedReading();
        }

        private void SetPhraseAfter(HitachiElementBase x)
        {
            int pos = Elements.IndexOf(x);
            if (pos == -1) return;
            int pos2 = pos + 1;
            // Nothing is inserted after the last element or before a non-character, so the reading
            // never ends with a separator or holds two in a row.
            if (pos2 >= Elements.Count) return;
            if (Elements[pos2] is HitachiCharElement)
            {
                Elements.Insert(pos2, new HitachiSepalatorElement(HitachiSepalatorType.Phrase, this.SetPhrase, this.SetWord, this.DeleteSepalator));
            }
            this.Reading = this.GetUpdatedReading();
        }

        private void SetWordAfter(HitachiElementBase x)
        {
            int pos = Elements.IndexOf(x);
            if (pos == -1) return;
            int pos2 = pos + 1;
            if (pos2 >= Elements.Count) return;
            if (Elements[pos2] is HitachiCharElement)
            {
                Elements.Insert(pos2, new HitachiSepalatorElement(HitachiSepalatorType.Word, this.SetPhrase, this.SetWord, this.DeleteSepalator));
            }
            this.Reading = this.GetUpdatedReading();
        }

        /// <summary>
        /// Switches an existing separator's kind in place; an argument that is not a separator only
        /// triggers re-serialization.
        /// </summary>
        private void SetPhrase(HitachiElementBase x)
        {
            var sep = x as HitachiSepalatorElement;
            if (sep != null) sep.SepalatorType = HitachiSepalatorType.Phrase;
            this.Reading = this.GetUpdatedReading();
        }

        private void SetWord(HitachiElementBase x)
        {
            var sep = x as HitachiSepalatorElement;
            if (sep != null) sep.SepalatorType = HitachiSepalatorType.Word;
            this.Reading = this.GetUpdatedReading();
        }

        private void DeleteSepalator(HitachiElementBase x)
        {
            int pos = Elements.IndexOf(x);
            if (pos == -1) return;
            var sep = x as HitachiSepalatorElement;
            if (sep != null)
            {
                // After removal, the characters on both sides fall into one accent range when the
                // reading is reparsed.
                Elements.Remove(sep);
            }
            this.Reading = this.GetUpdatedReading();
        }

        private void Reset()
        {
            foreach (var x in Elements)
            {
                var ch = x as HitachiCharElement;
                if (ch != null) ch.HasAccent = false;
            }
            // ToArray copies the separators first, because removing items from the
            // ObservableCollection while enumerating it directly would throw.
            foreach (var sep in this.Elements.OfType<HitachiSepalatorElement>().ToArray())
            {
                Elements.Remove(sep);
            }
            // With the separators gone the characters form one run, and ResetElements marks it as
            // unaccented: the first character low, the rest high.
            this.ResetElements();
            this.Reading = this.GetUpdatedReading();
        }

        /// <summary>
        /// Yields one resource message per problem; beyond the empty-word check, only Keiyoushi and
        /// Doushi_3 get word checks.
        /// </summary>
        private IEnumerable<string> ValidateWord(string w, HitVoiceHinshi hinshi)
        {
            if (string.IsNullOrWhiteSpace(w))
            {
                yield return Resources.HitachiEntryView_NoWord;
            }

            // 品詞のチェック
            switch (hinshi)
            {
                case HitVoiceHinshi.Keiyoushi:
                    {
                        if (HitDicChecker.CheckNgKeiyushiWord(w))
                            yield return Resources.HitachiEntryView_KeiyoushiWordWrror;
                        break;
                    }
                case HitVoiceHinshi.Keiyoushi_assertive:
                    break;
                case HitVoiceHinshi.Doushi_3:
                    {
                        if (HitDicChecker.CheckNgDoushiWord(w))
                            yield return Resources.HitachiEntryView_DoushiWordError;
                        break;
                    }
            }
        }

        private IEnumerable<string> ValidateReading(string r, HitVoiceHinshi hinshi)
        {
            // 読みのチェック
            if (string.IsNullOrWhiteSpace(r))
            {
                yield return Resources.HitachiEntryView_NoReading;
            }

            // Phrase splitters are allowed only for Duplicate_word, which in turn requires one, as
            // the switch below checks.
            if (hinshi != HitVoiceHinshi.Duplicate_word && HitDicChecker.CheckHasPhraseSplitter(r))
            {
                yield return Resources.HitachiEntryView_MustSetPhraseHinshi;
            }

            // アクセント不正
            if(!HitDicChecker.CheckAccentOk(r))
            {
                yield return Resources.HitachiEntryView_MustOneAccent;
            }

            // Length counts the UTF-16 characters of the whole stored string, including any
            // separator or accent characters; a 16-character reading passes for other parts of
            // speech but fails the 15 limit for Duplicate_word.
            if (hinshi == HitVoiceHinshi.Duplicate_word)
            {
                if (r.Length > 15)
                {
                    yield return Resources.HitachiEntryView_MustLessThan15;
                }
            }
            else
            {
                if (r.Length > 16)
                {
                    yield return Resources.HitachiEntryView_MustLessThan16;
                }
            }



            switch (hinshi)
            {
                case HitVoiceHinshi.Keiyoushi:
                    {
                        if (HitDicChecker.CheckNgKeiyoushiReading(r))
                            yield return Resources.HitachiEntryView_KeiyoushiReadingError;
                        break;
                    }
                case HitVoiceHinshi.Keiyoushi_assertive:
                    break;
                case HitVoiceHinshi.Doushi_3:
                    {
                        if (HitDicChecker.CheckNgDoushiReading(r))
                            yield return Resources.HitachiEntryView_DoushiReadingError;
                        break;
                    }
                case HitVoiceHinshi.Duplicate_word:
                    {
                        if (!HitDicChecker.CheckHasPhraseSplitter(r))
                            yield return Resources.HitachiEntryView_NoSepalatorError;
                        break;
                    }
            }
        }

        /// <summary>
        /// Yields nothing, so the outcome of UpdateResult rests on the word and reading checks
        /// alone.
        /// </summary>
        private IEnumerable<string> ValidateCombination(string w, string r, HitVoiceHinshi hinshi)
        {
            yield break;
        }

        /// <summary>
        /// Returns the run from SplitSeparater that contains the character; a character found in no
        /// run gets an empty list, and PushChar then changes no flags.
        /// </summary>
        private IList<HitachiElementBase> GetAccentRange(HitachiCharElement ch)
        {
            foreach (var x in this.SplitSeparater(this.Elements))
            {
                if (x.Contains(ch)) return x;
            }
            return new HitachiElementBase[0];
        }

        private void ParseReading(string value)
        {
            // The reset element is added first, so index 0 never holds a character;
            // whitespace-only text counts as empty and leaves just that element.
            this.Elements.Clear();
            this.Elements.Add(new HitachiResetElement(Reset));
            if (string.IsNullOrWhiteSpace(value)) value = "";
            // CreateElement throws ArgumentException on a blank token, so the split must yield no
            // blank pieces.
            foreach (var x in HitDicPattern.Split(value).Select(str => this.CreateElement(str)))
            {
                this.Elements.Add(x);
            }
            this.ResetElements();
        }

        private HitachiElementBase CreateElement(string str)
        {
            if (string.IsNullOrWhiteSpace(str)) throw new ArgumentException();
            if (str == HitachiSepalatorElement.PhraseSeparator)
            {
                return new HitachiSepalatorElement(HitachiSepalatorType.Phrase, this.SetPhrase, this.SetWord, this.DeleteSepalator);
            }
            else if (str == HitachiSepalatorElement.WordSeparator)
            {
                return new HitachiSepalatorElement(HitachiSepalatorType.Word, this.SetPhrase, this.SetWord, this.DeleteSepalator);
            }
            else
            {
                // Trailing '’' characters are trimmed from the display text, and the accent flag
                // is set when the token ends with the Accent marker.
                var reading = str.TrimEnd('’');
                var hasAccent = str.EndsWith(HitachiCharElement.Accent, StringComparison.Ordinal);
                return new HitachiCharElement(reading, hasAccent, this.PushChar, this.SetPhraseBefore, this.SetWordBefore, this.SetPhraseAfter, this.SetWordAfter);
            }
        }

        private void ResetElements()
        {
            // ToList runs the lazy split to completion before any flags are changed.
            foreach (var genreInfo in this.SplitSeparater(this.Elements).ToList())
            {
                this.SetPosition(genreInfo);
            }
        }

        /// <summary>
        /// Splits the list into accent runs. Each run is a stretch of characters plus the single
        /// non-character element after it, and any further non-characters are skipped; for [reset,
        /// a, b, sep, c, d] it yields [reset], [a, b, sep] and [c, d].
        /// </summary>
        private IEnumerable<IList<HitachiElementBase>> SplitSeparater(IList<HitachiElementBase> orig)
        {
            var seq = orig.AsEnumerable();

            while (seq.Any())
            {
                var result_1 = seq.TakeWhile(s => s is HitachiCharElement).ToList();
                seq = seq.SkipWhile(s => s is HitachiCharElement);
                result_1.AddRange(seq.Take(1));
                yield return result_1;
                seq = seq.SkipWhile(s => !(s is HitachiCharElement));
            }
        }

        /// <summary>
        /// Keeps at most one accent per run, the first accented character, and derives High from
        /// its index. With four characters: no accent gives low-high-high-high, an accent at 0
        /// gives high-low-low-low, and an accent at 2 gives low-high-high-low.
        /// </summary>
        private void SetPosition(IList<HitachiElementBase> list)
        {
            var chars = list.OfType<HitachiCharElement>().ToList();
            var accChar = chars.FirstOrDefault(s => s.HasAccent);
            int pos = 0;
            if (accChar == null) pos = -1; else pos = chars.IndexOf(accChar);
            for (int i = 0; i < chars.Count; ++i)
            {
                if (pos == i)
                    chars[i].HasAccent = true;
                else
                    chars[i].HasAccent = false;
                if (pos < 0)
                {
                    if (i == 0) chars[i].High = false; else chars[i].High = true;
                }
                else if (pos == 0)
                {
                    if (i == 0) chars[i].High = true; else chars[i].High = false;
                }
                else
                {
                    if (i >= 1 && i <= pos)
                        chars[i].High = true;
                    else
                        chars[i].High = false;
                }
            }
        }

        /// <summary>
        /// Both fixers map null to empty text before conversion, so the setters never compare or
        /// store null.
        /// </summary>
        private string FixWord(string word)
        {
            if (string.IsNullOrEmpty(word))
                word = "";
            return HitDicStrConv.GetHitachiWordWide(word);
        }

        private string FixReading(string reading)
        {
            if (string.IsNullOrEmpty(reading))
                reading = "";
            return HitDicStrConv.GetHitachiReading(reading);
        }

        private string GetUpdatedReading()
        {
            // Joins the text of every element except the reset element, giving the string that
            // Reading stores and validation checks.
            return string.Concat(this.Elements.Where(x => !(x is HitachiResetElement)).Select(x => x.ToString()));
        }

        // 入力の何かが変わったら結果を更新する
        private void UpdateResult()
        {
            // Runs all three validators on the stored fields and materializes their results, so
            // each one is enumerated only once.
            var e1 = this.ValidateWord(this._word, this._hinshi.Value).ToArray();
            var e2 = this.ValidateReading(this._reading, this._hinshi.Value).ToArray();
            var e3 = this.ValidateCombination(this._word, this._reading, this._hinshi.Value).ToArray();

            // Any message clears Result, so after a change Result is non-null only while the input
            // passes every check.
            if (e1.Any() || e2.Any() || e3.Any())
            {
                this.Result = null;
                this.Errors = string.Join(Environment.NewLine, e1.Concat(e2).Concat(e3));
                return;
            }

            this.Result = new HitachiEntry()
            {
                Word = this._word,
                Reading = this._reading,
                Hinshi = this._hinshi.Value,
                WordOption = new WordOption(this._hinshi.Value)
            };
            this.Errors = null;
        }
    }
}
