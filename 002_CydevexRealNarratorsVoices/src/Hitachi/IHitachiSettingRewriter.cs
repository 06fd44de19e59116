/*
 * Derives the settings for what follows a text from the inline tags in that text.
 */
namespace Cydevex.RealNarrators.Voices.Hitachi
{
    public interface IHitachiSettingRewriter
    {
        IHitachiSetting Rewrite(string text, IHitachiSetting context);
    }
}
