/*
 * Declares pitch detection over a span of samples of any value type at a given rate. The result is
 * either a frequency or an index into the data.
 */
using System;

namespace Cydevex.RealNarrators.Audio.Utility
{
    public interface IPitchDetector<T> where T : struct
    {
        double DetectPitchFrequency(ReadOnlySpan<T> data, int sampleRate);
        int DetectPitchIndex(ReadOnlySpan<T> data, int sampleRate);
    }
}
