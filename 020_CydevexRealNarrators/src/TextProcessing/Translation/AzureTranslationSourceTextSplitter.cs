/*
 * Cuts note text into the tags of the tag list (opening, closing and <SC/> markup), which the
 * translation source keeps untranslated, and the plain text between them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Cydevex.RealNarrators.Tags;

namespace Cydevex.RealNarrators.TextProcessing.Translation
{
    public class AzureTranslationSourceTextSplitter
    {
        private readonly Regex _regex;

        public AzureTranslationSourceTextSplitter(TagList tagList)
        {
            var names = tagList.All()
                .Select(x => x.TagString)
                .Where(x => !string.IsNullOrEmpty(x))
                .Distinct()
                .OrderByDescending(x => x.Length)
                .Select(x => Regex.Escape(x));
            _regex = new Regex("</?(?:" + string.Join("|", names) + ")[^<>]*>|<SC/>", RegexOptions.Compiled);
        }

        public IEnumerable<(string str, bool isTag)> Split(string text)
        {
            var index = 0;
            foreach (Match m in _regex.Matches(text))
            {
                if (m.Index > index)
                {
                    yield return (text.Substring(index, m.Index - index), false);
                }
                yield return (m.Value, true);
                index = m.Index + m.Length;
            }
            if (index < text.Length)
            {
                yield return (text.Substring(index), false);
            }
        }
    }
}
