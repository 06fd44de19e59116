/*
 * Stand-in for the Kanaxs library (CSharp.Japanese.Kanaxs), which is not served here.
 * Only the conversion 016's dictionary importers call: ToZenkaku, half width to full width
 * (ASCII letters, digits and signs, the space, and half-width katakana with their voiced marks).
 */
using System.Text;

namespace CSharp.Japanese.Kanaxs
{
    public static class KanaEx
    {
        // Full-width forms of U+FF61..U+FF9F, in order.
        private const string HalfKanaToFull =
            "。「」、・ヲァィゥェォャュョッーアイウエオカキクケコサシスセソタチツテトナニヌネノハヒフヘホマミムメモヤユヨラリルレロワン゛゜";

        public static string ToZenkaku(string str)
        {
            if (str == null)
            {
                return null;
            }

            var sb = new StringBuilder(str.Length);
            for (var i = 0; i < str.Length; i++)
            {
                var c = str[i];
                if (c == ' ')
                {
                    sb.Append('\u3000');
                }
                else if (c >= '!' && c <= '~')
                {
                    sb.Append((char)(c + 0xFEE0));
                }
                else if (c >= '\uFF61' && c <= '\uFF9F')
                {
                    var full = HalfKanaToFull[c - 0xFF61];
                    var next = i + 1 < str.Length ? str[i + 1] : '\0';
                    if (next == '\uFF9E' && (IsVoiceable(full) || full == 'ウ'))
                    {
                        // A voiced mark joins the kana before it (ｶﾞ -> ガ, ｳﾞ -> ヴ).
                        full = full == 'ウ' ? 'ヴ' : (char)(full + 1);
                        i++;
                    }
                    else if (next == '\uFF9F' && full >= 'ハ' && full <= 'ホ' && (full - 'ハ') % 3 == 0)
                    {
                        // A semi-voiced mark joins ﾊﾋﾌﾍﾎ (ﾊﾟ -> パ).
                        full = (char)(full + 2);
                        i++;
                    }
                    sb.Append(full);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        private static bool IsVoiceable(char c)
        {
            // カ..ト and ハ..ホ stand on every other or every third code point before their voiced forms.
            return (c >= 'カ' && c <= 'チ' && (c - 'カ') % 2 == 0)
                || c == 'ツ' || c == 'テ' || c == 'ト'
                || (c >= 'ハ' && c <= 'ホ' && (c - 'ハ') % 3 == 0);
        }
    }
}
