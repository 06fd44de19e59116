/*
 * An entry of the mute dictionary: a word that is not read aloud.
 */
namespace Cydevex.RealNarrators.Voices.Mute
{
    public class MuteEntry
    {
        public string Word { get; set; }
        public bool Selected { get; set; }
    }
}
