/*
 * Background music scope, where Presentation is 0 and so is the default value.
 */
namespace Cydevex.RealNarrators.PptApp.Edit
{
    public enum BgmOption
    {
        Presentation,
        Slide,
        None
    }
}
