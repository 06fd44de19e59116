/*
 * Immutable event data pairing a real-time slide show player's state with an animation play result
 * and a slide show position; ToString renders all three as name: value pairs.
 */
using System;
using Cydevex.RealNarrators.PptApp.Playback;

namespace Cydevex.RealNarrators.Works.SlideShow.RealTime
{
    public class RealTimeSlideShowPlayerEventArgs : EventArgs
    {
        public RealTimeSlideShowPlayerEventArgs(
            RealTimeSlideShowPlayerState state,
            AnimationPlayResult result,
            SlideShowPosition position
        )
        {
            State = state;
            Position = position;
            Result = result;
        }

        public RealTimeSlideShowPlayerState State { get; }

        public AnimationPlayResult Result { get; }

        public SlideShowPosition Position { get; }

        public override string ToString() =>
            $"{nameof(State)}: {State}, {nameof(Result)}: {Result}, {nameof(Position)}: {Position}";
    }
}
