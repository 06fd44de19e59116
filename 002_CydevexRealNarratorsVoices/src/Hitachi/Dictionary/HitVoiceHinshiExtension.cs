/*
 * Parts of speech with their display names, and their conversion to and from the engine's int.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators.Voices.Hitachi.Dictionary
{
    public class NamedHinshi
    {
        public NamedHinshi(string name, HitVoiceHinshi value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public HitVoiceHinshi Value { get; }

        public override string ToString()
        {
            return Name;
        }
    }

    public static class HitVoiceHinshiExtension
    {
        // Written out because the enum has two names for some values, so ToString is not one of them.
        private static readonly string[] Names =
        {
            "普通名詞", "固有名詞", "形容詞", "形容動詞", "副詞", "連体詞", "接続詞", "感動詞", "動詞", "フレーズ",
        };

        public static IList<NamedHinshi> GetArray()
        {
            return Names.Select((x, i) => new NamedHinshi(x, (HitVoiceHinshi)i)).ToList();
        }

        public static string AsString(this HitVoiceHinshi hinshi)
        {
            var i = (int)hinshi;
            return i >= 0 && i < Names.Length ? Names[i] : "";
        }

        public static HitVoiceHinshi Parse(string name)
        {
            return (HitVoiceHinshi)Array.IndexOf(Names, name);
        }

        public static int ToInt(this HitVoiceHinshi hinshi)
        {
            return (int)hinshi;
        }

        public static HitVoiceHinshi ToHitVoiceHinshi(this int value)
        {
            return (HitVoiceHinshi)value;
        }
    }
}
