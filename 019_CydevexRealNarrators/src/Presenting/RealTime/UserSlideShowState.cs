/*
 * Lists the user-driven playback states: stop, play, pause, next and previous.
 */
namespace Cydevex.RealNarrators.Presenting.RealTime
{
    internal enum UserSlideShowState
    {
        Stop = 0,
        Play =  1,
        Next = 1,
        Pause = 2,
        Prev = 1 << 2,

    }





}
