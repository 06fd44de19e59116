/*
 * Hitachi user dictionary types: an entry of the word dictionary (keyed by Word), the engine's
 * per-word options, a plain engine dictionary word and the comparer that treats entries with the
 * same word as one.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Cydevex.RealNarrators.Voices.Hitachi.Dictionary
{
    public class HitachiEntry : NotifyingEntry
    {
        private string _word;
        private string _reading;
        private HitVoiceHinshi _hinshi;
        private WordOption _wordOption = new WordOption();
        private bool _selected;

        public string Word { get => _word; set => Set(ref _word, value); }
        public string Reading { get => _reading; set => Set(ref _reading, value); }
        public HitVoiceHinshi Hinshi { get => _hinshi; set => Set(ref _hinshi, value); }
        public WordOption WordOption { get => _wordOption; set => Set(ref _wordOption, value); }
        public bool Selected { get => _selected; set => Set(ref _selected, value); }
    }

    /// <summary>
    /// Passed to the engine as is, so the fields keep their order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class WordOption
    {
        public WordOption()
        {
        }

        public WordOption(HitVoiceHinshi hinshi)
        {
        }

        public int FutsuOpt1 { get; set; }
        public int FutsuOpt2 { get; set; }
        public int FutsuOpt3 { get; set; }
        public int KoyuOpt1 { get; set; }
        public int KeiyoOpt1 { get; set; }
        public int DoshiKaOpt1 { get; set; }
        public int DoshiRaOpt1 { get; set; }
    }

    public class DictionaryWord
    {
        public string Hyoki { get; set; }
        public string Yomi { get; set; }
        public int AccMae { get; set; }
        public int AccAto { get; set; }
        public int? Kanagaki { get; set; }
    }

    public class HitachiEntryEqualityComparer : IEqualityComparer<HitachiEntry>
    {
        public static HitachiEntryEqualityComparer Instance { get; } = new HitachiEntryEqualityComparer();

        public bool Equals(HitachiEntry x, HitachiEntry y)
        {
            return x?.Word == y?.Word;
        }

        public int GetHashCode(HitachiEntry obj)
        {
            return obj.Word?.GetHashCode() ?? 0;
        }
    }
}
