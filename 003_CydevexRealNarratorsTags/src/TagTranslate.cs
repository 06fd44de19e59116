/*
 * <Translate voice>text</Translate>: the text is translated into the language of the named voice
 * and read by that voice. The values are the installed voices (by display name). Deleting the tag
 * keeps the text inside it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Cydevex.RealNarrators.Translation;
using Cydevex.RealNarrators.Voices;

namespace Cydevex.RealNarrators.Tags
{
    public class TagTranslate : VoiceTag, IVoiceTagRange
    {
        private readonly IReadOnlyList<IVoice> _voices;
        private readonly Regex _whole;

        public TagTranslate(IReadOnlyList<IVoice> voices)
            : base("Translate", TagType.OriginalRange, "<Translate[^>]*>|</Translate>", "翻訳 (Translate)",
                "囲んだ文を話者の言語に翻訳して読み上げます", voices.Select(v => new VoiceTagValue(v.DisplayName, v.DisplayName)).ToList(), null)
        {
            _voices = voices;
            _whole = new Regex("<Translate(?<value>" + Alternation(voices.Select(v => v.DisplayName), ".*?") + ")>(?<source>.*?)</Translate>",
                RegexOptions.Compiled | RegexOptions.Singleline);
        }

        public string GetText(VoiceTagValue voiceTagValue, string selectingText)
        {
            return "<Translate" + voiceTagValue.Value + ">" + selectingText + "</Translate>";
        }

        /// <summary>
        /// Plain text and whole translate tags as separate pieces.
        /// </summary>
        public IEnumerable<StringSegment> SplitTranslate(StringSegment segment)
        {
            var offset = segment.Start;
            foreach (Match m in _whole.Matches(segment.Text.Substring(0, segment.End), segment.Start))
            {
                if (m.Index > offset) yield return new StringSegment(segment.Text, offset, m.Index - offset);
                yield return new StringSegment(segment.Text, m.Index, m.Length);
                offset = m.Index + m.Length;
            }
            if (offset < segment.End) yield return new StringSegment(segment.Text, offset, segment.End - offset);
        }

        public bool IsTranslation(string text)
        {
            return _whole.IsMatch(text);
        }

        /// <summary>
        /// False when the tag names no installed voice; then there is nothing to translate into.
        /// </summary>
        public bool TryGetLangVoice(string text, out TranslationLanguage language, out IVoice voice)
        {
            var m = _whole.Match(text);
            voice = m.Success ? GetVoice(m.Groups["value"].Value) : null;
            language = m.Success ? GetLanguage(m.Groups["value"].Value) : null;
            return voice != null && language != null;
        }

        /// <summary>
        /// The text inside the tag; a text without the tag as it is.
        /// </summary>
        public string GetTextToTranslate(string text)
        {
            var m = _whole.Match(text);
            return m.Success ? m.Groups["source"].Value : text;
        }

        public IVoice GetVoice(string value)
        {
            return _voices.FirstOrDefault(v => v.DisplayName == value) ?? _voices.FirstOrDefault(v => v.Is(value));
        }

        public TranslationLanguage GetLanguage(string value)
        {
            var voice = GetVoice(value);
            return voice == null ? null : TranslationLanguage.FromCode(voice.Language.Name);
        }
    }
}
