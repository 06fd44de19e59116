/*
 * The settings of the slide show with embedded narrations. No member is read yet: 016's
 * EmbedSlideShowSettings implements it and is registered under it.
 */
namespace Cydevex.RealNarrators.Presenting
{
    public interface IEmbedSlideShowSettings
    {
    }
}
