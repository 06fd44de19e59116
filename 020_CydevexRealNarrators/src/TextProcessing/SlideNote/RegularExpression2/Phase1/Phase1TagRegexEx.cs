/*
 * Same tag patterns and group names as Phase1TagRegex, except each one also consumes any run of \r
 * and \n after its tag. Within Translate and SCaption this also happens after the opening tag and
 * after <SC/>. Those line breaks become part of the tag's match instead of being left as
 * surrounding text.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Cydevex.RealNarrators.Tags;

namespace Cydevex.RealNarrators.TextProcessing.SlideNote.RegularExpression2.Phase1
{
    // タグ間の[\r\n]*をトリミング
    internal static class Phase1TagRegexEx
    {
        //<Bgm(?<length>[0-9]{1,3}),(?<volume>[0-9]{1,3}),(?<file>.+?)>
        // タグ間の[\r\n]*をトリミングしたい時に使用する
        public static string Bgm()
        {
            return @"(?<bgm><Bgm(?<length>[0-9]{1,3}),(?<volume>[0-9]{1,3}),(?<file>.+?)>[\r\n]*)";
        }
        
        // <Chapter(?<chapterName>.*?)>
        // タグ間の[\r\n]*をトリミングしたい時に使用する
        public static string Chapter()
        {
            return @"(?<chapter><Chapter(?<chapterName>.*?)>[\r\n]*)";
        }

        // <Translate(?<value>.*?)>(?<translateSource>.*?)</Translate>
        // タグ間の[\r\n]*をトリミングしたい時に使用する
        public static string Translate()
        {
            // Line breaks right after the opening tag are consumed before translateSource begins,
            // so they stay out of that capture.
            return @"(?<translate><Translate(?<value>.*?)>[\r\n]*(?<translateSource>.*?)</Translate>[\r\n]*)";
        }

        // <Translate(?<value>)>(?<translateSource>)</Translate>
        // タグ間の[\r\n]*をトリミングしたい時に使用する
        public static string Translate(TagTranslate tagTranslate)
        {
            // With no configured values, fall back to the pattern that accepts any value text.
            if (tagTranslate.Values.IsEmpty()) return Translate();

            var escapedValues = tagTranslate.Values                    // Value
                                .Select(x => x.Value)      // ValueListのParseTextで使っているのと同じValue
                                .Select(x => Regex.Escape(x)) // エスケープ
                                .Select(x => "(?:" + x + ")"); // キャプチャしない

            var or = string.Join("|", escapedValues); // 論理和
            var value = "(?:" + or + ")"; // キャプチャしない
            // Identical to Phase1TagRegex.Translate(TagTranslate) apart from the consumed line
            // breaks after the opening and closing tags.
            return @"(?<translate><Translate(?<value>" + value + @")>[\r\n]*(?<translateSource>.*?)</Translate>[\r\n]*)";
        }
        
        // <SCaption>(?<read>.*?)<SC/>(?<show>.*?)</SCaption>
        // タグ間の[\r\n]*をトリミングしたい時に使用する
        public static string SCaption()
        {
            // Breaks directly after <SCaption> and after <SC/> are skipped, so read and show start
            // at the first non-break character.
            return @"(?<scaption><SCaption>[\r\n]*(?<read>.*?)<SC/>[\r\n]*(?<show>.*?)</SCaption>[\r\n]*)";
        }

        // <SAnime(?<value>[0-1])>
        // タグ間の[\r\n]*をトリミングしたい時に使用する
        public static string SAnime()
        {
            return @"(?<sanime><SAnime(?<value>[0-1])>[\r\n]*)";
        }

        // <SBookmark(?<shapeId>\d+?),(?<position>\d+(?:\.\d{1,3})?)>
        // タグ間の[\r\n]*をトリミングしたい時に使用する
        public static string SBookmark()
        {
            return @"(?<sbm><SBookmark(?<shapeId>\d+?),(?<position>\d+(?:\.\d{1,3})?)>[\r\n]*)";
        }

        // (?<text>.+?)
        // これはタグWthoutテキストのタグを拡張するつもりがないので
        // Phase1TagRegex.Text()と同じもの。
        public static string Text()
        {
            // No trailing break consumption here, so plain text keeps its line breaks.
            return @"(?<text>.+?)";
        }
    }
}
