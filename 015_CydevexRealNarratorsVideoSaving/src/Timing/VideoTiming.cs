/*
 * Entry point for slide timings. When video length correction is enabled it uses the frame-aligned
 * correctors; otherwise it lays slides and blocks end to end with plain TimeSpan sums.
 * Whole-presentation timings leave out slides marked Skipped and index the rest by their position
 * among non-skipped slides. Both paths are lazy, so timings are computed only as the sequence is
 * enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Cydevex.RealNarrators.SlideEditing;

namespace Cydevex.RealNarrators.VideoSaving.Timing
{
    using static System.Linq.EnumerableEx;

    internal static class VideoTiming
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public static IEnumerable<SlideTiming> GetTimings(EmbedResult embed, IVideoSaveSettings videoSaveSettings)
        {
            if (videoSaveSettings.EnableVideoLengthCorrection)
            {
                var videoTimingCorrector = new FileVideoTimingCorrector(embed, videoSaveSettings);
                return videoTimingCorrector.GetCorrected();
            }
            else
            {
                return GetSlideTimings(embed, videoSaveSettings);
            }
        }

        public static IEnumerable<SlideTiming> GetTimings(EmbedResult embed, uint slideId, IVideoSaveSettings videoSaveSettings)
        {
            // Wraps one slide's timing in a one-element sequence. That slide gets start zero and
            // transition index 0, whatever its position in the presentation.
            return Return(GetSlideTiming(embed.Find(slideId), videoSaveSettings));
        }

        public static SlideTiming GetSlideTiming(SlideEmbedResult slide, IVideoSaveSettings videoSaveSettings)
        {
            if (videoSaveSettings.EnableVideoLengthCorrection)
            {
                var sliderVideoTimingCorrector = new SlideVideoTimingCorrector(slide, videoSaveSettings);
                return sliderVideoTimingCorrector.GetCorrected();
            }
            else
            {
                return GetSlideTimingWithoutCorrection(slide, 0, TimeSpan.Zero, videoSaveSettings);
            }
        }

        private static IEnumerable<SlideTiming> GetSlideTimings(EmbedResult embed, IVideoSaveSettings videoSaveSettings)
        {
            var slideStart = TimeSpan.Zero;
            foreach (var (slide, index) in embed.SlideResults.Where(x => !x.Skipped)
                .Select((x, i) => (slide: x, index: i)))
            {
                var slideTiming = GetSlideTimingWithoutCorrection(slide, index, slideStart, videoSaveSettings);
                // Each slide starts where the previous one ends. For example, slide lengths of 6s
                // and 4s give starts of 0s and 6s.
                slideStart += slideTiming.Length;
                yield return slideTiming;
            }
        }

        private static SlideTiming GetSlideTimingWithoutCorrection(this SlideEmbedResult slide, int slideIndex
            , TimeSpan start, IVideoSaveSettings videoSaveSettings)
        {
            var transition = slide.Transision;
            var abTiming = new List<AnimationBlockTiming>();
            // Block offsets count from the slide start and begin after the transition. For
            // example, a 1s transition with blocks of 2s and 3s puts the blocks at 1s and 3s, and
            // with a Duration of 4s the slide length is max(6s, 4s) = 6s.
            var abOffset = transition.GetLength(slideIndex);
            foreach (var ab in slide)
            {
                var timing = ab.GetAnimationBlockTimingWithoutCorrection(abOffset, videoSaveSettings);
                abTiming.Add(timing);
                abOffset += timing.Length;
            }

            var abTotal = abTiming.Aggregate(TimeSpan.Zero, (sum, x) => sum + x.Length);
            var length = TimeSpanMath.Max(transition.GetLength(slideIndex) + abTotal, slide.Duration);
            var transitionTiming = new SlideTransitionTiming(transition.GetLength(slideIndex), TimeSpan.Zero, 0, 0);
            return new SlideTiming(start, length, transitionTiming, abTiming, slide);
        }

        private static AnimationBlockTiming GetAnimationBlockTimingWithoutCorrection(this AnimationBlockEmbedResult blockEmbedResult
            , TimeSpan start, IVideoSaveSettings videoSaveSettings)
        {
            // The block length is that of its longest animation, and zero for an empty block.
            // Length holds this unrounded value, while RawLength and the frame counts stay zero.
            var abTotal = blockEmbedResult.Animations
                .Select(a => a.Length)
                .Aggregate(TimeSpan.Zero, (a, current) => TimeSpanMath.Max(a, current));

            return new AnimationBlockTiming(start, abTotal, TimeSpan.Zero, 0, 0, blockEmbedResult);
        }
    }
}
