/*
 * Move target for an effect, where Error is 0 and so is the default value. Head puts a new
 * effect first, Tail leaves it last, None places it after its target only.
 */
namespace Cydevex.RealNarrators.PptApp.Edit
{
    public enum EffectMoveOption
    {
        Error,
        Head,
        Tail,
        None
    }
}
