/*
 * An entry of the Hitachi symbol dictionary: a word read as the given phonetic symbol string.
 */
namespace Cydevex.RealNarrators.Voices.Hitachi.Expert
{
    public class SymEntry
    {
        public string Word { get; set; }
        public string Sym { get; set; }
        public bool Selected { get; set; }
    }
}
