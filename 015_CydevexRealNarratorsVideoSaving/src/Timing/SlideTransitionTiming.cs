/*
 * Timing of a slide's transition, whose Start is fixed at zero because it begins with the slide.
 * In the corrected paths, Length is the frame-rounded duration and RawLength the original one. The
 * uncorrected path stores the plain length, with the raw values left at zero.
 */
using System;

namespace Cydevex.RealNarrators.VideoSaving.Timing
{
    internal class SlideTransitionTiming : ITiming
    {
        public SlideTransitionTiming(TimeSpan length, TimeSpan rawLength, int frames, double rawFrames)
        {
            Start = TimeSpan.Zero;
            Length = length;
            RawLength = rawLength;
            Frames = frames;
            RawFrames = rawFrames;
        }


        public TimeSpan RawLength { get; }
        public int Frames { get; }
        public double RawFrames { get; }

        public override string ToString()
        {
            return $"{nameof(Start)}: {Start:c}, {nameof(Length)}: {Length:c}, {nameof(RawLength)}: {RawLength:c}, {nameof(Frames)}: {Frames:0}, {nameof(RawFrames)}: {RawFrames:0.000}";
        }

        public TimeSpan Start { get; }
        public TimeSpan Length { get; }
    }
}
