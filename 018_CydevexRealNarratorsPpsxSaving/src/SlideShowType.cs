/*
 * Show modes offered for the saved file; each attribute gives the label to display, and an
 * extension maps each mode to an editor call.
 */
namespace Cydevex.RealNarrators.PpsxSaving
{
    using Cydevex.RealNarrators.Extensions;

    public enum SlideShowType
    {
        [EnumDisplayName("発表者として使用する。(フルスクリーン)")]
        Speaker,

        [EnumDisplayName("出席者として閲覧する。(ウィンドウ)")]
        Listener,

        [EnumDisplayName("自動プレゼンテーション")]
        Kiosk,

        [EnumDisplayName("出席者として閲覧する。(2)")]
        Window2,
    }
}
