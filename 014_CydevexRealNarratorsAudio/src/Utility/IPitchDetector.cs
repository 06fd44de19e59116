/*
 * Declares pitch detection over a span of samples of any value type at a given rate. The result is
 * either a frequency or an index into the data. IPitchDetector16 and IPitchDetector32D are its
 * forms for 16-bit samples and doubles.
 */
using System;

namespace Cydevex.RealNarrators.Audio.Utility
{
    public interface IPitchDetector<T> where T : struct
    {
        double DetectPitchFrequency(ReadOnlySpan<T> data, int sampleRate);
        int DetectPitchIndex(ReadOnlySpan<T> data, int sampleRate);
    }

    public interface IPitchDetector16 : IPitchDetector<short>
    {
    }

    public interface IPitchDetector32D : IPitchDetector<double>
    {
    }
}
