/*
 * Declares time stretching of wave bytes at a sampling rate by a float ratio, returning new bytes;
 * ITimeStretcher16 is its form for 16-bit samples.
 */
namespace Cydevex.RealNarrators.Audio.Utility
{
    public interface ITimeStretcher<T> where T : struct
    {
        byte[] Stretch(byte[] wave, int samplingRate, float fastRatio);
    }

    public interface ITimeStretcher16 : ITimeStretcher<short>
    {
    }
}
