/*
 * A colour as hue (0-360), saturation (0-1) and value (0-1), as ColorExtension.ToHSV gives it.
 */
namespace Cydevex.RealNarrators.Views.Main
{
    public struct HSVColor
    {
        public float H { get; set; }

        public float S { get; set; }

        public float V { get; set; }
    }
}
