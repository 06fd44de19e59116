/*
 * What the slide show player reports: a change of the show's state at a position (with the show
 * window and the effects the current click runs), and a media bookmark reached.
 */
using System;
using System.Collections.Generic;
using Cydevex.RealNarrators.PptApp.Edit;

namespace Cydevex.RealNarrators.PptApp.Playback
{
    public class SlideShowEventArgs : EventArgs
    {
        public SlideShowEventArgs(SlideShowState state, SlideShowPosition position, IntPtr hwnd, IReadOnlyList<EffectInfo> currentEffectInfo)
        {
            State = state;
            Position = position;
            Hwnd = hwnd;
            CurrentEffectInfo = currentEffectInfo;
        }

        public SlideShowState State { get; }
        public SlideShowPosition Position { get; }
        public IntPtr Hwnd { get; }
        public IReadOnlyList<EffectInfo> CurrentEffectInfo { get; }

        public override string ToString()
        {
            return $"{nameof(State)}: {State}, {nameof(Position)}: {Position}, Effects: {CurrentEffectInfo?.Count ?? 0}";
        }
    }

    public class SlideShowBookMarkEventArgs : EventArgs
    {
        public SlideShowBookMarkEventArgs(SlideShowPosition position, MediaInfo mediaInfo, TimeSpan timing)
        {
            Position = position;
            MediaInfo = mediaInfo;
            Timing = timing;
        }

        public SlideShowPosition Position { get; }
        public MediaInfo MediaInfo { get; }
        public TimeSpan Timing { get; }

        public override string ToString()
        {
            return $"{nameof(Position)}: {Position}, {nameof(MediaInfo)}: {MediaInfo?.DisplayName}, {nameof(Timing)}: {Timing}";
        }
    }
}
