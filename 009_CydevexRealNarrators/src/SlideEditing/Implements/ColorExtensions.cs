/*
 * Packs a WPF Color with red in the low byte and blue in bits 16–23, for example R=0x12, G=0x34,
 * B=0x56 gives 0x563412.
 */
using System.Windows.Media;

namespace Cydevex.RealNarrators.SlideEditing.Implements
{
    internal static class ColorExtensions
    {
        public static int ToRgb(this Color self)
        {
            // HACK Red Blueをひっくり返そう
            return (0 + (self.B << 16) + (self.G << 8) + self.R);
        }
    }
}
