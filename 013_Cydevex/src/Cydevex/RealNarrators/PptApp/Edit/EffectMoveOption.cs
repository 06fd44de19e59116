/*
 * Move target for an effect, where Error is 0 and so is the default value.
 */
namespace Cydevex.RealNarrators.PptApp.Edit
{
    public enum EffectMoveOption
    {
        Error,
        Head,
        Tail
    }
}
