/*
 * Computes slide timings for a whole presentation so that each slide and each animation block
 * starts on a whole video frame. One frame counter is shared across all slides. Each transition,
 * block and trailing pause is rounded up to whole frames and added to it, and the rounding
 * surplus, weighted by a correction factor, now and then removes a frame. Slide starts are read
 * back from the counter, so timings must be produced in order, one slide after another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Cydevex.RealNarrators.SlideEditing;

namespace Cydevex.RealNarrators.VideoSaving.Timing
{
    internal class FileVideoTimingCorrector
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        private readonly EmbedResult _embed;
        private readonly IVideoSaveSettings _videoSaveSettings;
        private readonly double _millisecondsPerFrame;
        private int FrameConsumed { get; set; }
        private double Error { get; set; }
        /// <summary>
        /// Computed as (VideoLengthCorrectionFactor - Fps) / 60. When the two settings are equal it
        /// is zero, and when it is negative Error only falls, so in both cases no frame is ever
        /// dropped.
        /// </summary>
        private readonly double _factor;

        public FileVideoTimingCorrector(EmbedResult embed, IVideoSaveSettings videoSaveSettings)
        {
            _embed = embed;
            _videoSaveSettings = videoSaveSettings;
            _millisecondsPerFrame = 1000d / videoSaveSettings.Fps;
            FrameConsumed = 0;
            _factor = (videoSaveSettings.VideoLengthCorrectionFactor - videoSaveSettings.Fps) / 60d;
        }

        public IEnumerable<SlideTiming> GetCorrected()
        {
            // Lazy and stateful: each enumeration advances the shared frame counter, so enumerate
            // the result only once. The index i is the slide's position among non-skipped slides.
            return _embed.SlideResults
                .Where(x => !x.Skipped)
                .Select((x, i) => ToSlideTiming(x, i));
        }

        private SlideTiming ToSlideTiming(SlideEmbedResult slideResult, int index)
        {
            var start = GetCurrentTiming();
            var abs = new List<AnimationBlockTiming>();
            // transition
            var transitionLength = slideResult.Transision.GetLength(index);
            var frames = ToFrame(transitionLength);
            var framesUsed = PushFrame(frames);
            var transitionTiming = new SlideTransitionTiming(TimeSpan.FromMilliseconds(framesUsed * _millisecondsPerFrame), transitionLength, framesUsed, frames);
            // animation block
            foreach (var ab in slideResult)
            {
                var timing = ToAnimationBlockTiming(ab, start);
                abs.Add(timing);
            }
            var abTotal = abs.Aggregate(TimeSpan.Zero, (sum, x) => sum + x.Length);
            // The slide lasts at least its set Duration, even when its transition and blocks are
            // shorter.
            var length = TimeSpanMath.Max(transitionLength + abTotal, slideResult.Duration);
            // A slide shown longer than its animations (its duration) consumes those frames too.
            var rest = Math.Round(ToFrame(start + length - GetCurrentTiming()), 6);
            if (rest > 0)
            {
                PushFrame(rest);
            }
            return new SlideTiming(start, length, transitionTiming, abs, slideResult);
        }

        private AnimationBlockTiming ToAnimationBlockTiming(AnimationBlockEmbedResult ab, TimeSpan slideStart)
        {
            var offset = GetCurrentTiming() - slideStart;
            // The block lasts as long as its longest animation. An empty block gets zero length
            // and zero frames.
            var length = ab.Animations
                .Select(a => a.Length)
                .Aggregate(TimeSpan.Zero, (a, current) => TimeSpanMath.Max(a, current));
            var frames = ToFrame(length);
            var framesUsed = PushFrame(frames);
            var rawLength = TimeSpan.FromMilliseconds(framesUsed * _millisecondsPerFrame);
            return new AnimationBlockTiming(offset, rawLength, length, framesUsed, frames, ab);
        }

        private TimeSpan GetCurrentTiming() => TimeSpan.FromMilliseconds(FrameConsumed * _millisecondsPerFrame);

        private double ToFrame(TimeSpan timeSpan) => timeSpan.TotalMilliseconds / _millisecondsPerFrame;

        /// <summary>
        /// Rounds up and accumulates the surplus times _factor, dropping at most one frame per
        /// call. With factor 1, pushing 10.4 gives 11 (Error 0.6). Pushing 5.3 next gives 6, minus
        /// one dropped frame = 5 (Error 1.3, then 0.3).
        /// </summary>
        private int PushFrame(double frames)
        {
            var ceiling = Math.Ceiling(frames);
            var err = ceiling - frames;
            var result = Convert.ToInt32(ceiling);
            Error += err * _factor;
            if (Error - 1 > Double.Epsilon)
            {
                result -= 1;
                Error -= 1;
            }
            FrameConsumed += result;
            return result;
        }
    }
}
