/*
 * Selects between slide timing that is embedded beforehand and timing that is controlled in real
 * time.
 */
using Cydevex.ApplicationSettings.Attributes;

namespace Cydevex.RealNarrators.Presenting
{
    public enum SlideShowMode
    {
        [EnumDisplayName("事前埋め込み")]
        Embed,
        /// <summary>
        /// リアルタイムなタイミング制御
        /// </summary>
        [EnumDisplayName("リアルタイム")]
        RealTime,

    }
}
