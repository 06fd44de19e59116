/*
 * Holds a display name paired with an integer value, both freely settable.
 */
namespace Cydevex.RealNarrators.ViewModels.Main
{
    public class Fps
    {
        public string Name { get; set; }
        public int Value { get; set; }
    }
}
