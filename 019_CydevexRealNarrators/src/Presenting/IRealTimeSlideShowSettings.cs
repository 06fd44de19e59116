/*
 * Exposes the real-time slide-show setting that decides whether the control panel appears.
 */
namespace Cydevex.RealNarrators.Presenting
{
    public interface IRealTimeSlideShowSettings
    {
        /// <summary>
        /// コントロールパネルを表示する。
        /// </summary>
        bool ShowControlPanel { get; }
    }
}
