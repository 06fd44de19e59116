/*
 * A value a tag can take: Value is the text written after the tag name ("<" + TagString + Value +
 * ">"), Display what the editor's menus show for it.
 */
namespace Cydevex.RealNarrators.Tags
{
    public class VoiceTagValue
    {
        public VoiceTagValue(string value, string display)
        {
            Value = value;
            Display = display;
        }

        public string Value { get; }

        public string Display { get; }

        public override string ToString()
        {
            return Display;
        }
    }
}
