/*
 * Holds a slide's entry transition effect, its duration and speed as an immutable value, and works
 * out how much time that transition actually contributes on a given slide. GetLength gives zero
 * when there is no effect. It also gives zero on the slide at index 0 when the effect is one of
 * the eight Uncover directions. In every other case it gives the stored Length.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;

namespace Cydevex.RealNarrators.PptApp.Edit
{
    public class SlideTransitionInfo
    {
        public SlideTransitionInfo(PpEntryEffect type, TimeSpan length, PpTransitionSpeed speed)
        {
            Type = type;
            Length = length;
            Speed = speed;
        }

        /// <summary>
        /// Default describes no transition at all, so GetLength always yields zero for it.
        /// </summary>
        public SlideTransitionInfo()
        {
            Type = PpEntryEffect.ppEffectNone;
            Length = TimeSpan.Zero;
            Speed = PpTransitionSpeed.ppTransitionSpeedMedium;
        }

        public PpEntryEffect Type
        {
            get;
        }

        public TimeSpan Length
        {
            get;
        }

        public PpTransitionSpeed Speed
        {
            get;
        }

        public TimeSpan GetLength(int slideIndex)
        {
            if (Type == PpEntryEffect.ppEffectNone)
            {
                return TimeSpan.Zero;
            }

            // Example: with ppEffectUncoverLeft and a Length of 2 seconds, index 0 gives zero
            // while index 1 gives 2 seconds, and a non-Uncover effect such as a fade gives 2
            // seconds at index 0 too.
            if (slideIndex == 0)
            {
                switch (Type)
                {
                    case PpEntryEffect.ppEffectUncoverLeft:
                    case PpEntryEffect.ppEffectUncoverUp:
                    case PpEntryEffect.ppEffectUncoverRight:
                    case PpEntryEffect.ppEffectUncoverDown:
                    case PpEntryEffect.ppEffectUncoverLeftUp:
                    case PpEntryEffect.ppEffectUncoverRightUp:
                    case PpEntryEffect.ppEffectUncoverLeftDown:
                    case PpEntryEffect.ppEffectUncoverRightDown:
                        return TimeSpan.Zero;
                }
            }

            return Length;
        }
    }
}
