/*
 * Holds a slide's computed timing: its start within the video, its length, its transition timing
 * and the timings of its animation blocks. ToString renders a multi-line dump for logs, and
 * RewriteStart copies a timing with a different start.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Cydevex.RealNarrators.SlideEditing;

namespace Cydevex.RealNarrators.VideoSaving.Timing
{
    internal class SlideTiming : ITiming
    {
        public SlideTiming(TimeSpan start, TimeSpan length, SlideTransitionTiming transitionTiming, IList<AnimationBlockTiming> abs, SlideEmbedResult slide)
        {
            Start = start;
            Length = length;
            TransitionTiming = transitionTiming;
            // The list reference is stored as given, not copied, so later changes made through the
            // caller's reference show up here.
            AnimationBlockTimings = abs;
            Result = slide;
        }

        public IList<AnimationBlockTiming> AnimationBlockTimings { get; }
        public SlideEmbedResult Result { get; }
        public SlideTransitionTiming TransitionTiming { get; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append($"Slide {Result.SlideId}: ");
            sb.AppendLine($"{nameof(Start)}: {Start:c}, {nameof(Length)}: {Length:c}");
            sb.Append("\tTransition: ");
            sb.AppendLine(TransitionTiming.ToString());
            foreach (var ab in AnimationBlockTimings)
            {
                sb.Append("\t");
                sb.AppendLine(ab.ToString());
            }
            return sb.ToString();
        }

        public TimeSpan Start { get; }
        public TimeSpan Length { get; }
    }

    internal static class SlideTimingExtension
    {
        /// <summary>
        /// The copy shares the original's block list, transition object and result; only Start
        /// differs.
        /// </summary>
        public static SlideTiming RewriteStart(this SlideTiming slideTiming, TimeSpan start)
        {
            return new SlideTiming(start, slideTiming.Length, slideTiming.TransitionTiming, slideTiming.AnimationBlockTimings, slideTiming.Result);
        }
    }
}
