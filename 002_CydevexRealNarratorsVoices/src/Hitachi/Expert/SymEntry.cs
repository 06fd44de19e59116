/*
 * An entry of the Hitachi symbol dictionary: a word read as the given phonetic symbol string.
 */
namespace Cydevex.RealNarrators.Voices.Hitachi.Expert
{
    public class SymEntry : NotifyingEntry
    {
        private string _word;
        private string _sym;
        private bool _selected;

        public string Word { get => _word; set => Set(ref _word, value); }
        public string Sym { get => _sym; set => Set(ref _sym, value); }
        public bool Selected { get => _selected; set => Set(ref _selected, value); }
    }
}
