/*
 * Marks what an effect is made from: a narration or a caption.
 */
namespace Cydevex.RealNarrators.PptApp.Edit
{
    public interface IEffectSource
    {
    }
}
