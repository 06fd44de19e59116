using Cydevex.RealNarrators.Audio.Utility;
using Xunit;

namespace Cydevex.RealNarrators.Tests.Audio
{
    public class TimeStretchTests
    {
        [Theory]
        [InlineData(1.5f)]
        [InlineData(0.7f)]
        public void PicolaChangesTheLengthByTheRate(float rate)
        {
            var wave = AudioFiles.Tone16(16000, 1, 1.0);

            var stretched = new PicolaTimeStretcher(new AmdfPitchDetection()).Stretch(wave, 16000, rate);

            Assert.InRange(wave.Length / (double)stretched.Length, rate * 0.95, rate * 1.05);
            Assert.InRange(LargestStep(stretched), 0, 2 * LargestStep(wave));
        }

        private static int LargestStep(byte[] wave)
        {
            var samples = System.Runtime.InteropServices.MemoryMarshal.Cast<byte, short>(wave);
            var largest = 0;
            for (var i = 1; i < samples.Length; i++)
            {
                largest = System.Math.Max(largest, System.Math.Abs(samples[i] - samples[i - 1]));
            }
            return largest;
        }

        [Fact]
        public void PitchDetectorsFindTheTone()
        {
            var samples = System.Runtime.InteropServices.MemoryMarshal.Cast<byte, short>(AudioFiles.Tone16(16000, 1, 0.05));

            Assert.InRange(new AmdfPitchDetection().DetectPitchFrequency(samples, 16000), 135, 145);
            Assert.InRange(new YinPitchDetection().DetectPitchFrequency(samples, 16000), 135, 145);
        }
    }
}
