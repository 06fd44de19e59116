/*
 * Builds the text for a tag value applied to selected text.
 */
namespace Cydevex.RealNarrators.Tags
{
    public interface IVoiceTagRange
    {
        string GetText(VoiceTagValue voiceTagValue, string selectingText);
    }
}
