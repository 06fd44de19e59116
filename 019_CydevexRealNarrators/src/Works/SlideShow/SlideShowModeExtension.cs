/*
 * Gives each SlideShowMode a Japanese display label: Embed and RealTime have one each, and any
 * other value throws ArgumentOutOfRangeException.
 */
using System;

namespace Cydevex.RealNarrators.Works.SlideShow
{
    public static class SlideShowModeExtension
    {
        public static string GetDisplayName(this SlideShowMode self)
        {
            switch (self)
            {
                case SlideShowMode.Embed:
                    return "事前埋め込み";
                case SlideShowMode.RealTime:
                    return "リアルタイム";
                default:
                    throw new ArgumentOutOfRangeException(nameof(self), self, null);
            }
        }
    }
}
