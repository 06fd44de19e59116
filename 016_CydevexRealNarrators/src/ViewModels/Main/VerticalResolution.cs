/*
 * Holds a display name, an integer value and a detail string, all settable.
 */
namespace Cydevex.RealNarrators.ViewModels.Main
{
    public class VerticalResolution
    {
        public string Name { get; set; }
        public int Value { get; set; }
        public string Detail { get; set; }
    }
}
