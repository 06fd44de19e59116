/*
 * Lists three modes with no explicit numbers, so they take 0, 1 and 2 in declaration order.
 */
namespace Cydevex.RealNarrators.Behavior
{
    /// <summary>
    /// ScrollViewerにMouseWheel時のスクロールの挙動設定。
    /// </summary>
    public enum ScrollViewerWheelMode
    {
        Normal,
        OnlyVisible,
        Auto
    }
}
