/*
 * Holds a word, a reading and two integers, Kind and Option. ToString prints them labelled, as
 * "Word: w, Reading: r, Kind: 1, Option: 0".
 */
namespace Cydevex.RealNarrators.Voices.Dictionary.IO
{
    public class ImportEntry
    {
        public string Word { set; get; }
        public string Reading { set; get; }
        public int Kind { set; get; }
        public int Option { set; get; }

        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}", "Word", Word, "Reading", Reading, "Kind",
                Kind, "Option", Option);
        }
    }
}
