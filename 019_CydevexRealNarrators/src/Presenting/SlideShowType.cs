/*
 * Restates the standard slide-show types as a simpler enum; each display name says whether the
 * show runs fullscreen or in a window, and whether the viewer can operate it.
 */
using Cydevex.ApplicationSettings.Attributes;

namespace Cydevex.RealNarrators.Presenting
{
    /// <summary>
    /// 既定のSlideShowTypeを扱いやすく再定義したもの
    /// </summary>
    public enum SlideShowType
    {
        /// <summary>
        /// Automatic setting: fullscreen, and only a manual slide show can be operated.
        /// </summary>
        [EnumDisplayName("自動設定(フルスクリーン/手動スライドショーのみ操作可)")]
        Auto,

        /// <summary>
        /// 発表者として使用する。
        /// </summary>
        [EnumDisplayName("発表者として使用する。(フルスクリーン/操作可)")]
        Speaker,

        /// <summary>
        /// 出席者として閲覧する。
        /// </summary>
        [EnumDisplayName("出席者として閲覧する。(ウィンドウ/操作可)")]
        Listener,

        /// <summary>
        /// 自動プレゼンテーション。
        /// </summary>
        [EnumDisplayName("自動プレゼンテーション(フルスクリーン/操作不可)")]
        Kiosk,

        /// <summary>
        /// 出席者として閲覧する。
        /// </summary>
        [EnumDisplayName("出席者として閲覧する。(2)(ウィンドウ/操作可)")]
        Window2,
    }
}
