/*
 * The common part of the inline tags: a tag "<" + TagString + value + ">" whose value matches a
 * pattern, found by Reg (first to last) and ReverseReg (last to first), and the ways the text
 * splitters cut a text at such tags: Split puts each tag in a piece of its own, SplitBeforeTag
 * starts a new piece at each tag (the tag leads the text it applies to).
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Cydevex.RealNarrators.Tags
{
    public abstract class VoiceTag : IVoiceTag
    {
        protected VoiceTag(string tagString, TagType type, string valuePattern, string comboItemString,
            string description, IReadOnlyList<VoiceTagValue> values)
            : this(tagString, type, "<" + tagString + "(?<value>" + valuePattern + ")>", comboItemString, description, values, null)
        {
        }

        protected VoiceTag(string tagString, TagType type, string pattern, string comboItemString, string description,
            IReadOnlyList<VoiceTagValue> values, string highlightPattern)
        {
            TagString = tagString;
            Type = type;
            ComboItemString = comboItemString;
            Description = description;
            Values = values;
            Reg = new Regex(pattern, RegexOptions.Compiled | RegexOptions.Singleline);
            ReverseReg = new Regex(pattern, RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.RightToLeft);
            HighlightRegex = highlightPattern == null ? Reg : new Regex(highlightPattern, RegexOptions.Compiled);
        }

        public string TagString { get; }

        public string ComboItemString { get; }

        public string Description { get; }

        public Regex HighlightRegex { get; }

        public Regex Reg { get; }

        public Regex ReverseReg { get; }

        public TagType Type { get; }

        public IReadOnlyList<VoiceTagValue> Values { get; }

        /// <summary>
        /// Index of the last tag in the text, -1 when there is none.
        /// </summary>
        public int GetLastPosition(string text)
        {
            var m = ReverseReg.Match(text);
            return m.Success ? m.Index : -1;
        }

        /// <summary>
        /// "a&lt;SPause1&gt;b" gives "a", "&lt;SPause1&gt;", "b"; empty pieces are left out.
        /// </summary>
        public IEnumerable<string> Split(string text)
        {
            return Split(new StringSegment(text)).Select(x => x.SubString());
        }

        public IEnumerable<StringSegment> Split(StringSegment segment)
        {
            var offset = segment.Start;
            foreach (Match m in Reg.Matches(segment.Text.Substring(0, segment.End), segment.Start))
            {
                if (m.Index > offset) yield return new StringSegment(segment.Text, offset, m.Index - offset);
                yield return new StringSegment(segment.Text, m.Index, m.Length);
                offset = m.Index + m.Length;
            }
            if (offset < segment.End) yield return new StringSegment(segment.Text, offset, segment.End - offset);
        }

        /// <summary>
        /// "a&lt;VK1000&gt;b&lt;VK2000&gt;c" gives "a", "&lt;VK1000&gt;b", "&lt;VK2000&gt;c"; empty pieces are left out.
        /// </summary>
        public IEnumerable<string> SplitBeforeTag(string text)
        {
            return SplitBeforeTag(new StringSegment(text)).Select(x => x.SubString());
        }

        public IEnumerable<StringSegment> SplitBeforeTag(StringSegment segment)
        {
            var offset = segment.Start;
            foreach (Match m in Reg.Matches(segment.Text.Substring(0, segment.End), segment.Start))
            {
                if (m.Index > offset) yield return new StringSegment(segment.Text, offset, m.Index - offset);
                offset = m.Index;
            }
            if (offset < segment.End) yield return new StringSegment(segment.Text, offset, segment.End - offset);
        }

        protected static IReadOnlyList<VoiceTagValue> Numbers(int from, int to)
        {
            return Enumerable.Range(from, to - from + 1).Select(i => new VoiceTagValue(i.ToString(), i.ToString())).ToList();
        }

        /// <summary>
        /// The values as one alternation, or the fallback pattern when there are none.
        /// </summary>
        protected static string Alternation(IEnumerable<string> values, string fallback)
        {
            var escaped = values.Where(x => !string.IsNullOrEmpty(x)).Distinct().Select(x => "(?:" + Regex.Escape(x) + ")").ToList();
            return escaped.Count == 0 ? fallback : "(?:" + string.Join("|", escaped) + ")";
        }

        public override string ToString()
        {
            return ComboItemString;
        }
    }
}
