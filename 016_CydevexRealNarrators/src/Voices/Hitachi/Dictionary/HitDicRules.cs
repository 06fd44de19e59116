/*
 * Rules of the Hitachi word dictionary's entry window. A reading is full-width katakana; ’ follows
 * the accented mora, ／ separates words and ｜ phrases. HitDicStrConv normalises what the user
 * types, HitDicPattern splits a reading into morae and separators, and HitDicChecker holds the
 * checks behind the window's error messages.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using CSharp.Japanese.Kanaxs;

namespace Cydevex.RealNarrators.Voices.Hitachi.Dictionary
{
    public static class HitDicStrConv
    {
        private const string Full = "ヲァィゥェォャュョッーアイウエオカキクケコサシスセソタチツテトナニヌネノハヒフヘホマミムメモヤユヨラリルレロワン";
        private const string Half = "ｦｧｨｩｪｫｬｭｮｯｰｱｲｳｴｵｶｷｸｹｺｻｼｽｾｿﾀﾁﾂﾃﾄﾅﾆﾇﾈﾉﾊﾋﾌﾍﾎﾏﾐﾑﾒﾓﾔﾕﾖﾗﾘﾙﾚﾛﾜﾝ";

        public static string GetHitachiWordWide(string word)
        {
            return KanaEx.ToZenkaku(word);
        }

        /// <summary>Full width, hiragana to katakana, any apostrophe to the accent mark ’.</summary>
        public static string GetHitachiReading(string reading)
        {
            var sb = new StringBuilder();
            foreach (var c in KanaEx.ToZenkaku(reading))
            {
                if (c >= 'ぁ' && c <= 'ゖ') sb.Append((char)(c + 0x60));
                else if (c == '＇' || c == '‘' || c == '`' || c == '′') sb.Append('’');
                else if (!char.IsWhiteSpace(c)) sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>The reading in the engine's symbolic notation (half-width kana, ' / |), for test play.</summary>
        public static string ToSym(string reading)
        {
            var sb = new StringBuilder();
            foreach (var c in reading)
            {
                var i = Full.IndexOf(c);
                if (i >= 0) sb.Append(Half[i]);
                else if (c == 'ヴ') sb.Append("ｳﾞ");
                else if (Full.IndexOf((char)(c - 1)) >= 0 && "ガギグゲゴザジズゼゾダヂヅデドバビブベボ".IndexOf(c) >= 0) sb.Append(Half[Full.IndexOf((char)(c - 1))]).Append('ﾞ');
                else if ("パピプペポ".IndexOf(c) >= 0) sb.Append(Half[Full.IndexOf((char)(c - 2))]).Append('ﾟ');
                else if (c == '’') sb.Append('\'');
                else if (c == '／') sb.Append('/');
                else if (c == '｜') sb.Append('|');
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }

    public static class HitDicPattern
    {
        public const char Accent = '’';
        public const string PhraseSeparator = "｜";
        public const string WordSeparator = "／";

        // A mora: one character with the small kana after it, then the accent mark if any.
        private static readonly Regex Mora = new Regex("[｜／]|[^｜／’\\s][ァィゥェォャュョヮ]*’?");

        public static IEnumerable<string> Split(string reading)
        {
            return Mora.Matches(reading ?? "").Cast<Match>().Select(x => x.Value);
        }
    }

    public static class HitDicChecker
    {
        public static bool CheckHasPhraseSplitter(string reading)
        {
            return reading.Contains(HitDicPattern.PhraseSeparator);
        }

        /// <summary>At most one accent in each word or phrase, and only after a mora.</summary>
        public static bool CheckAccentOk(string reading)
        {
            return reading.Split('｜', '／').All(x => x.Count(c => c == HitDicPattern.Accent) <= 1 && !x.StartsWith(HitDicPattern.Accent));
        }

        /// <summary>An adjective is written in its dictionary form, ending in い.</summary>
        public static bool CheckNgKeiyushiWord(string word)
        {
            return !word.EndsWith("い");
        }

        public static bool CheckNgKeiyoushiReading(string reading)
        {
            return !reading.TrimEnd(HitDicPattern.Accent).EndsWith("イ");
        }

        /// <summary>A verb is written in its dictionary form, ending in a kana of the u row.</summary>
        public static bool CheckNgDoushiWord(string word)
        {
            return word.Length == 0 || "うくぐすずつぬぶむる".IndexOf(word[word.Length - 1]) < 0;
        }

        public static bool CheckNgDoushiReading(string reading)
        {
            var r = reading.TrimEnd(HitDicPattern.Accent);
            return r.Length == 0 || "ウクグスズツヌブムル".IndexOf(r[r.Length - 1]) < 0;
        }
    }
}
