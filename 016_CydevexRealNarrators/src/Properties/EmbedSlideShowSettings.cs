/*
 * The slide show with embedded narrations (VS settings-designer style); it holds no value yet,
 * its settings page only saves and resets it.
 */
using System.Configuration;
using Cydevex.RealNarrators.Presenting;

namespace Cydevex.RealNarrators.Properties
{
    internal sealed class EmbedSlideShowSettings : ApplicationSettingsBase, IEmbedSlideShowSettings
    {
        public static EmbedSlideShowSettings Default { get; } = (EmbedSlideShowSettings)Synchronized(new EmbedSlideShowSettings());
    }
}
