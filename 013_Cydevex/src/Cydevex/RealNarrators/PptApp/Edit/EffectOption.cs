/*
 * Effect start options, where None is 0 and so is the default, and Unsupported is 4.
 */
namespace Cydevex.RealNarrators.PptApp.Edit
{
    public enum EffectOption
    {
        None,
        OnClick,
        WithPrevious,
        AfterPrevious,
        Unsupported
    }
}
