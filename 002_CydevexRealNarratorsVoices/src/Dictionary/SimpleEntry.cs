/*
 * An entry of the simple (Microsoft voice) dictionary: a word of a language replaced by its
 * reading, for every voice or only for the named narrator. Keyed by (Word, Language).
 */
namespace Cydevex.RealNarrators.Voices.Dictionary
{
    public class SimpleEntry
    {
        public string Word { get; set; }
        public string Reading { get; set; }
        public KnownLanguage Language { get; set; }
        public string Narrator { get; set; }
        public bool Selected { get; set; }
    }
}
