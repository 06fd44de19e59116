/*
 * Cuts text into pieces flagged as dictionary matches or plain text, using one regex built from
 * the replacement entries' From strings. Split walks the remaining buffer, emitting the text
 * before each match, then the match itself, and finally any leftover text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Cydevex.RealNarrators.Translation.Dictionary;

namespace Cydevex.RealNarrators.Translation
{
    internal class TranslationDictionarySplitter
    {
        private readonly Regex _transRegex;

        public TranslationDictionarySplitter(IReadOnlyList<Replacement> dictionary)
        {
            _transRegex = CreateRegex(dictionary);
        }

        public IEnumerable<(string str, bool isMatch)> Split(string text)
        {
            var buffer = text;
            while (buffer.Length > 0)
            {
                var m = _transRegex.Match(buffer);
                // A zero-length match would never advance the buffer. It happens when no entry has
                // a non-empty From, since the pattern is then empty, and the whole text is
                // returned as one unmatched piece.
                if (!m.Success || m.Length == 0)
                {
                    break;
                }

                if (m.Index > 0)
                {
                    var before = buffer.Substring(0, m.Index);
                    yield return (before, false);
                    buffer = buffer.Substring(m.Index);
                }

                var matched = buffer.Substring(0, m.Length);
                yield return (matched, true);
                buffer = buffer.Substring(m.Length);
            }

            if (buffer.Length > 0)
            {
                yield return (buffer, false);
            }
        }

        private static Regex CreateRegex(IReadOnlyList<Replacement> translations)
        {
            // Alternatives keep the list order, so callers pass entries longest first; matching is
            // case-sensitive, and entries with an empty From are skipped.
            var str = string.Join("|", translations.Where(x => x.From.Length > 0).Select(x => "(" + Regex.Escape(x.From) + ")"));
            return new Regex(str, RegexOptions.Compiled);
        }
    }
}
