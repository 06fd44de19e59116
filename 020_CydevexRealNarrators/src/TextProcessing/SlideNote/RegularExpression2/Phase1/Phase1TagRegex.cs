/*
 * Builds regular-expression pattern strings for the first-phase tags. Each pattern is wrapped in
 * its own named outer group, so a match shows which tag fired and its inner named groups can be
 * read. The methods only return strings and construct no Regex. The Translate overload limits the
 * value to those configured on a TagTranslate.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Cydevex.RealNarrators.Tags;

namespace Cydevex.RealNarrators.TextProcessing.SlideNote.RegularExpression2.Phase1
{
    internal static class Phase1TagRegex
    {
        //<Bgm(?<length>[0-9]{1,3}),(?<volume>[0-9]{1,3}),(?<file>.+?)>
        public static string Bgm()
        {
            // Length and volume each take one to three digits; the file part is lazy, so it ends
            // at the first '>' after the second comma.
            return @"(?<bgm><Bgm(?<length>[0-9]{1,3}),(?<volume>[0-9]{1,3}),(?<file>.+?)>)";
        }
        
        // <Chapter(?<chapterName>.*?)>
        public static string Chapter()
        {
            return @"(?<chapter><Chapter(?<chapterName>.*?)>)";
        }

        // <Translate(?<value>.*?)>(?<translateSource>.*?)</Translate>
        // <Translate(?<value>)>(?<translateSource>)</Translate>
        public static string Translate()
        {
            return @"(?<translate><Translate(?<value>.*?)>(?<translateSource>.*?)</Translate>)";
        }

        // <Translate(?<value>)>(?<translateSource>)</Translate>
        public static string Translate(TagTranslate tagTranslate)
        {
            // With no configured values, fall back to the pattern that accepts any value text.
            if (tagTranslate.Values.IsEmpty()) return Translate();

            // Escaping makes characters such as '.' or '(' in a value match literally.
            var escapedValues = tagTranslate.Values                    // Value
                                .Select(x => x.Value)      // ValueListのParseTextで使っているのと同じValue
                                .Select(x => Regex.Escape(x)) // エスケープ
                                .Select(x => "(?:" + x + ")"); // キャプチャしない

            // For the values "en" and "a.b" this gives (?:(?:en)|(?:a\.b)); the outer
            // non-capturing group keeps the alternation inside the value group.
            var or = string.Join("|", escapedValues); // 論理和
            var value = "(?:" + or + ")"; // キャプチャしない
            return @"(?<translate><Translate(?<value>" + value + @")>(?<translateSource>.*?)</Translate>)";
        }
        
        // <SCaption>(?<read>.*?)<SC/>(?<show>.*?)</SCaption>
        public static string SCaption()
        {
            return @"(?<scaption><SCaption>(?<read>.*?)<SC/>(?<show>.*?)</SCaption>)";
        }

        // <SAnime(?<value>[0-1])>
        public static string SAnime()
        {
            // The value is a single digit, 0 or 1.
            return @"(?<sanime><SAnime(?<value>[0-1])>)";
        }

        // <SBookmark(?<shapeId>\d+?),(?<position>\d+(?:\.\d{1,3})?)>
        public static string SBookmark()
        {
            // Position is an integer with up to three decimal places, e.g. "12,3.5" gives shapeId
            // 12 and position 3.5.
            return @"(?<sbm><SBookmark(?<shapeId>\d+?),(?<position>\d+(?:\.\d{1,3})?)>)";
        }

        // (?<text>.+?)
        public static string Text()
        {
            return @"(?<text>.+?)";
        }
    }
}
