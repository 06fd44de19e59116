/*
 * Options of an HTML5 save. The callers hand it on and read no member of it.
 */
namespace Cydevex.RealNarrators.VideoSaving.Html5
{
    public class Html5SaveConfig
    {
    }
}
