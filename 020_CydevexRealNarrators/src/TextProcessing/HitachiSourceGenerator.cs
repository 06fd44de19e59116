/*
 * Turns narration text into a sequence of Hitachi sources for synthesis. Get loads the sym and
 * mute dictionaries on each call. When either dictionary has entries, the text is cut around
 * dictionary words: each word becomes a sym or mute source, and the rest goes through Create.
 * Create normalizes new lines, removes the tags listed for Hitachi deletion, and rewrites VS speed
 * tags to an inverted scale. It then cuts the result into text sources of at most 200 characters,
 * preferring line breaks, then whitespace, then punctuation, and falling back to fixed
 * 200-character slices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Tags;
using Cydevex.RealNarrators.Voices.Hitachi;
using Cydevex.RealNarrators.Voices.Hitachi.Expert;
using Cydevex.RealNarrators.Voices.Mute;

namespace Cydevex.RealNarrators.TextProcessing
{
    public class HitachiSourceGenerator : IHitachiSourceGenerater
    {
        private readonly IHitachiDictionaryProvider _dictionaryProvider;
        /// <summary>
        /// Supplies both the delete-tag list used by RemoveTag and the VS tag pattern used by
        /// ReverseVSTag.
        /// </summary>
        private readonly TagList _tag;

        private readonly Regex newLineRegex;
        private readonly Regex markRegex;
        private readonly Regex spaceRegex;

        public HitachiSourceGenerator(TagList tagList, IHitachiDictionaryProvider dictionaryProvider)
        {
            _tag = tagList;
            _dictionaryProvider = dictionaryProvider;
            // Each regex matches an empty position right after a run of its characters, so Split
            // keeps the delimiters at the end of the preceding piece; for example "a\r\nb" splits
            // into "a\r\n" and "b".
            newLineRegex = new Regex("(?<=[\r\n])(?![\r\n])", RegexOptions.Compiled);
            spaceRegex = new Regex(@"(?<=\s)(?!\s)", RegexOptions.Compiled);
            markRegex = new Regex("(?<=[,，、。?？!！])(?![,，、。?？!！])", RegexOptions.Compiled);
        }

        public IEnumerable<IHitachiSource> Get(string text)
        {
            // Both dictionaries are fetched from the provider on every call rather than cached in
            // this object.
            var syms = _dictionaryProvider.GetHitachiSymDictionary();
            var mutes = _dictionaryProvider.GetMuteDictionary();
            if (syms.Any() || mutes.Any())
            {
                return GetWithDictionary(text, syms, mutes);
            }

            return Create(text);
        }

        /// <summary>
        /// Wraps an already known symbol string as a single sym source, using it as both the
        /// original text and the symbol.
        /// </summary>
        public IEnumerable<IHitachiSource> GetSym(string sym)
        {
            yield return new HitachiSymSource(sym, sym);
        }

        private IEnumerable<IHitachiSource> GetWithDictionary(string text, IReadOnlyCollection<SymEntry> syms, IReadOnlyCollection<MuteEntry> mutes)
        {
            // Words are regex-escaped and each wrapped in a capture group; because the groups
            // capture, Regex.Split returns the matched words as their own pieces between the
            // surrounding text.
            var symss = syms.Select(x => x.Word).Select(x => Regex.Escape(x)).OrderByDescending(x => x.Length)
                .Select(x => $"({x})");
            var mutess = mutes.Select(x => x.Word).Select(x => Regex.Escape(x)).OrderByDescending(x => x.Length)
                .Select(x => $"({x})");
            // Sorting the whole alternation longest pattern first makes the regex try longer words
            // before shorter ones at the same position, so with entries "AB" and "ABC" the text
            // "ABCD" yields "ABC" rather than "AB".
            var regexes = symss.Concat(mutess).OrderByDescending(x => x.Length);
            var regexStr = string.Join("|", regexes);
            var regex = new Regex($@"(?:{regexStr})", RegexOptions.Compiled);

            // Split can yield empty pieces, for example first when the text begins with a
            // dictionary word; these also pass through ApplyDictionary and reach Create.
            return regex.Split(text).SelectMany(x => ApplyDictionary(x, syms, mutes));
        }

        private IEnumerable<IHitachiSource> ApplyDictionary(string splited, IReadOnlyCollection<SymEntry> syms,
            IReadOnlyCollection<MuteEntry> mutes)
        {
            // Matching is exact and culture-invariant on the whole piece; a word present in both
            // dictionaries becomes a sym source because syms are checked first.
            var sym = syms.FirstOrDefault(x => x.Word.Equals(splited, StringComparison.InvariantCulture));
            if (sym != null)
            {
                yield return new HitachiSymSource(splited, sym.Sym);
            }
            else if (mutes.FirstOrDefault(x => x.Word.Equals(splited, StringComparison.InvariantCulture)) != null)
            {
                yield return new HitachiMuteSource(splited);
            }
            else
            {
                // Text between dictionary words gets the normal tag cleanup and length splitting.
                foreach (var src in Create(splited))
                {
                    yield return src;
                }
            }
        }

        private IEnumerable<IHitachiSource> Create(string src)
        {
            src = src.NormalizeNewLine();
            var text = Fix(src);
            // Each chunk is used as both the original and the spoken text of its source.
            return SplitLength(text).Select(x => new HitachiTextSource(x, x));
        }

        /// <summary>
        /// Every returned piece is at most 200 characters: each stage below only cuts pieces still
        /// longer than 200 and passes shorter ones through unchanged, and SplitByLength finally
        /// slices whatever is left.
        /// </summary>
        private IEnumerable<string> SplitLength(string text)
        {
            if (text.Length <= 200)
            {
                yield return text;
            }
            else
            {
                foreach (var s in SplitAtNewLines(text)
                    .SelectMany(x => SplitAtSpaces(x))
                    .SelectMany(x => SplitAtMarks(x))
                    .SelectMany(x => SplitByLength(x)))
                {
                    yield return s;
                }
            }
        }

        private IEnumerable<string> SplitAtNewLines(string text)
        {
            if (text.Length <= 200)
            {
                yield return text;
            }
            else
            {
                foreach (var s in newLineRegex.Split(text))
                {
                    yield return s;
                }
            }
        }

        private IEnumerable<string> SplitAtSpaces(string text)
        {
            if (text.Length <= 200)
            {
                yield return text;
            }
            else
            {
                foreach (var s in spaceRegex.Split(text))
                {
                    yield return s;
                }
            }
        }

        private IEnumerable<string> SplitAtMarks(string text)
        {
            if (text.Length <= 200)
            {
                yield return text;
            }
            else
            {
                foreach (var s in markRegex.Split(text))
                {
                    yield return s;
                }
            }
        }

        private IEnumerable<string> SplitByLength(string str)
        {
            if (str.Length <= 200)
            {
                yield return str;
            }
            else
            {
                // Fixed slices ignore word boundaries; a 450-character piece becomes pieces of
                // 200, 200 and 50 characters.
                for (var i = 0; i < str.Length; i += 200)
                {
                    yield return str.Substring(i, Math.Min(200, str.Length - i));
                }
            }
        }

        /// <summary>
        /// Tag removal runs before the VS rewrite, so the rewrite only sees tags that survive the
        /// Hitachi delete list.
        /// </summary>
        private String Fix(String text)
        {
            var result = text;

            result = RemoveTag(result);
            result = ReverseVSTag(result);

            return result;
        }

        /// <summary>
        /// For each VS tag match, the first run of digits is read, mapped through FixSpeedValue,
        /// and the whole match is replaced by "&lt;VS" plus the new number plus "&gt;"; for example
        /// a value of 2 becomes &lt;VS7&gt;.
        /// </summary>
        private String ReverseVSTag(string text)
        {
            for (var m = _tag.TagVS.Match(text); m.Success; m = m.NextMatch())
            {
                // Only digits are captured, so a minus sign never reaches the value; a digit run
                // too large for int fails TryParse and that tag is left as it was.
                var num = Regex.Match(m.Value, @"[0-9]+");
                if (num.Success && int.TryParse(num.Value, out var newValue))
                {
                    var reversed = FixSpeedValue(newValue);
                    text = text.Remove(m.Index, m.Length);
                    text = text.Insert(m.Index, "<VS" + reversed + ">");
                }
            }

            return text;
        }

        private String RemoveTag(string text)
        {
            var Tags = _tag.GetHitachiDeleteTag();
            var result = text;

            foreach (var tag in Tags)
            {
                result = tag.DeleteAll(result);
            }

            return result;
        }

        /// <summary>
        /// Clamps the value to 0..9 and subtracts it from OFFSET_SPEED, inverting the scale: 0
        /// gives 9, 9 gives 0, and 12 is clamped to 9 and gives 0.
        /// </summary>
        private static int FixSpeedValue(int origVs)
        {
            if (origVs > 9)
            {
                origVs = 9;
            }
            if (origVs < 0)
            {
                origVs = 0;
            }

            return OFFSET_SPEED - origVs;
        }

        const int OFFSET_SPEED = 9;
    }
}
