/*
 * Turn a morpheme into caption text: the kana of its reading (hiragana, katakana, or "auto":
 * a reading only where the surface has kanji), then a format (the reading alone, or Aozora
 * Bunko ruby notation ｜surface《reading》 where the two differ).
 */
using System.Linq;

namespace Cydevex.RealNarrators.MorphologicalAnalysis
{
    public static class MorphFormatters
    {
        public static string ToHiragana(IMorph morph)
        {
            return new string(morph.Reading.Select(c => c >= 'ァ' && c <= 'ヶ' ? (char)(c - 0x60) : c).ToArray());
        }

        public static string ToKatakana(IMorph morph)
        {
            return new string(morph.Reading.Select(c => c >= 'ぁ' && c <= 'ゖ' ? (char)(c + 0x60) : c).ToArray());
        }

        public static string ToAuto(IMorph morph)
        {
            return morph.Surface.Any(IsKanji) ? ToHiragana(morph) : morph.Surface;
        }

        public static string ToReadingFormat(IMorph morph, string yomi)
        {
            return yomi;
        }

        public static string ToAozoraFormat(IMorph morph, string yomi)
        {
            return yomi == morph.Surface ? yomi : "｜" + morph.Surface + "《" + yomi + "》";
        }

        private static bool IsKanji(char c)
        {
            return (c >= '\u4E00' && c <= '\u9FFF') || (c >= '\u3400' && c <= '\u4DBF') || c == '々';
        }
    }
}
