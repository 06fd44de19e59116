namespace Cydevex.RealNarrators.PptApp.Playback
{
    /// <summary>
    /// スライドショーの再生設定を提供するインターフェースです。
    /// </summary>
    public interface ISlideShowSetting
    {
        /// <summary>
        /// 繰り返し再生が設定されているかを取得します。
        /// </summary>
        bool Loop { get; }
    }
}
