/*
 * An entry of the simple (Microsoft voice) dictionary: a word of a language replaced by its
 * reading, for every voice or only for the named narrator. Keyed by (Word, Language).
 */
namespace Cydevex.RealNarrators.Voices.Dictionary
{
    public class SimpleEntry : NotifyingEntry
    {
        private string _word;
        private string _reading;
        private KnownLanguage _language;
        private string _narrator;
        private bool _selected;

        public string Word { get => _word; set => Set(ref _word, value); }
        public string Reading { get => _reading; set => Set(ref _reading, value); }
        public KnownLanguage Language { get => _language; set => Set(ref _language, value); }
        public string Narrator { get => _narrator; set => Set(ref _narrator, value); }
        public bool Selected { get => _selected; set => Set(ref _selected, value); }
    }
}
