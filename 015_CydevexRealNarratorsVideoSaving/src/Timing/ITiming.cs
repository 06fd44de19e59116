/*
 * A time span given by its start and its length.
 */
using System;

namespace Cydevex.RealNarrators.VideoSaving.Timing
{
    interface ITiming
    {
        TimeSpan Start { get; }

        TimeSpan Length { get; }
    }
}
