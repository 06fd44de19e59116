/*
 * Controls playback of one player source: play, pause, resume, stop, query whether it is playing,
 * and await the end of playback.
 */
using System;
using System.Threading.Tasks;

using Cydevex.RealNarrators.Audio.Player.Source;

namespace Cydevex.RealNarrators.Audio.Player
{
    public interface ISoundPlayer : IDisposable
    {
        IPlayerSource Source { get; }

        bool IsPlaying { get; }

        void Play();

        void Pause();

        void Resume();

        void Stop();

        Task Wait();
    }
}
