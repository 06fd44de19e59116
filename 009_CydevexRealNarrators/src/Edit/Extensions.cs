/*
 * Packs a WPF color as blue, green, red from high to low byte and drops alpha: R 0x12, G 0x34, B
 * 0x56 gives 0x563412.
 */
using System.Windows.Media;

namespace Cydevex.RealNarrators.Edit
{
    public static class Extensions
    {
        public static int ToRgb(this Color self)
        {
            // ReSharper disable once ArrangeRedundantParentheses
            return (0) + (self.B << 16) + (self.G << 8) + (self.R);
        }
    }
}
