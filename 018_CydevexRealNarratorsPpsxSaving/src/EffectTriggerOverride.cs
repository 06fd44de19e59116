/*
 * Chooses how saving rewrites effect triggers: leave them as they are, force them on click, or
 * force them to run after the previous action.
 */
namespace Cydevex.RealNarrators.PpsxSaving
{
    using Cydevex.RealNarrators.Extensions;

    public enum EffectTriggerOverride
    {
        [EnumDisplayName("なにもしない")]
        None,

        [EnumDisplayName("クリック時に上書き")]
        Manual,

        [EnumDisplayName("直前の動作の後に上書き")]
        Automation,
    }
}
