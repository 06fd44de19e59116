/*
 * An entry of the mute dictionary: a word that is not read aloud.
 */
namespace Cydevex.RealNarrators.Voices.Mute
{
    public class MuteEntry : NotifyingEntry
    {
        private string _word;
        private bool _selected;

        public string Word { get => _word; set => Set(ref _word, value); }
        public bool Selected { get => _selected; set => Set(ref _selected, value); }
    }
}
