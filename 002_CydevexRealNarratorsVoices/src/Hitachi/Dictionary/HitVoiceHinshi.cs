using System.Collections.Generic;

namespace Cydevex.RealNarrators.Voices.Hitachi.Dictionary
{
    public enum HitVoiceHinshi
    {
        普通名詞,
        固有名詞,
        形容詞,
        形容動詞,
        副詞,
        連体詞,
        接続詞,
        感動詞,
        動詞,
        フレーズ,

        // Names the dictionary entry editor uses for the same parts of speech.
        Keiyoushi = 形容詞,
        Keiyoushi_assertive = 形容動詞,
        Doushi_3 = 動詞,
        Duplicate_word = フレーズ,
    }
}
