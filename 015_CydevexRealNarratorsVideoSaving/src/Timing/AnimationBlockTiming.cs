/*
 * Immutable timing of one animation block; Start is measured from the slide start, not from the
 * video start. The correctors store the frame-rounded length in Length and the unrounded length in
 * RawLength, with Frames and RawFrames as their frame counts. The uncorrected path leaves
 * RawLength, Frames and RawFrames at zero.
 */
using System;
using Cydevex.RealNarrators.SlideEditing;

namespace Cydevex.RealNarrators.VideoSaving.Timing
{
    internal class AnimationBlockTiming : ITiming
    {
        public AnimationBlockTiming(TimeSpan offsetFromSlideStart, TimeSpan length, TimeSpan rawLength, int frames, double rawFrames, AnimationBlockEmbedResult ab)
        {
            Start = offsetFromSlideStart;
            Length = length;
            RawLength = rawLength;
            Frames = frames;
            RawFrames = rawFrames;
            Result = ab;
        }

        public AnimationBlockEmbedResult Result { get; }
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
