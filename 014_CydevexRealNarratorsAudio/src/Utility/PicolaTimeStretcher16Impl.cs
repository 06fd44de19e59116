/*
 * Changes the duration of 16-bit PCM, treating each short as one sample, by pitch-synchronous
 * overlap-add. A window of two lowest-pitch periods is kept in temp, and each cycle detects a
 * period tp, cross-fades two adjacent periods, then lets PointerOperate copy lcp samples straight
 * through while it refills temp. Expand writes tp extra samples per cycle and Shrink drops tp, and
 * GetLcp spaces the cycles so that the length ratio approaches 1 / fastRatio. Any leftover source
 * shorter than the window is copied unchanged at the end.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Cydevex.RealNarrators.Audio.Utility
{
    internal static class PicolaTimeStretcher16Impl
    {
        private static readonly int bytesPerSample = 2;
        private static readonly int PitchMinHz = 60;
        private static readonly int PitchMaxHz = 250;
        private const double OperationThreshold = 0.01;

        public static byte[] Stretch(byte[] source, float fastRatio, int samplingRate, IPitchDetector16 pitchDetector)
        {
            if (Math.Abs(fastRatio - 1.0) < OperationThreshold)
            {
                return source;
            }

            if (fastRatio < 1)
            {
                return Expand(source, fastRatio, samplingRate, pitchDetector);
            }

            return Shrink(source, fastRatio, samplingRate, pitchDetector);
        }

        private static byte[] Expand(byte[] source, float fastRatio, int sampleRate, IPitchDetector16 pd)
        {
            var reverseRatio = 1 / fastRatio;
            var compRate = CalcCompRate(reverseRatio);

            if (Math.Abs(compRate) < double.Epsilon)
            {
                return source;
            }

            // The output buffer holds ceil(1 / fastRatio) + 1 copies of the input, for example 3
            // times the source bytes at fastRatio 0.5.
            var expandCount = (int) Math.Ceiling(reverseRatio) + 1;

            // Execute
            var sourceSpan = source.AsSpan();
            var targetArray = new byte[source.Length * expandCount];

            // The window is two periods of the 60 Hz floor: at 48000 Hz that is 1600 samples (3200
            // bytes), which also covers the 2 * maxTau - 1 samples the default AMDF detector
            // reads.
            var pitchBuffSize = sampleRate / PitchMinHz * 2 * bytesPerSample;
            var pitchBuffer = new byte[pitchBuffSize];

            ReadOnlySpan<short> src = MemoryMarshal.Cast<byte, short>(sourceSpan);
            var dest = MemoryMarshal.Cast<byte, short>(targetArray);

            var temp = MemoryMarshal.Cast<byte, short>(pitchBuffer);

            SourceToTemp(ref src, temp);

            var calcLength = 0;
            var err = 0.0;

            while (src.Length > 0)
            {
                // Each cycle writes the first period as it is, blends the second period into the
                // first slot, then passes lcp samples starting at that blend. The source advances
                // by lcp while tp + lcp samples are written, so with compRate = 1 / (r - 1) the
                // length ratio comes out as r.
                var tp = pd.DetectPitchIndex(temp, sampleRate);
                calcLength += TempToOut(temp, ref dest, tp);
                OverlapAdd(tp, temp.Slice(tp), temp.Slice(0));
                var lcp = GetLcp(tp, compRate, ref err);

                if (PointerOperate(ref src, ref dest, temp, lcp, ref calcLength))
                {
                    break;
                }
            }

            calcLength += TempToOut(src, ref dest);

            return targetArray.Take(calcLength * 2).ToArray();
        }

        private static byte[] Shrink(byte[] source, float fastRatio, int sampleRate, IPitchDetector16 pd)
        {
            var reverseRatio = 1 / fastRatio;
            var compRate = CalcCompRate(reverseRatio);

            if (Math.Abs(compRate) < double.Epsilon)
            {
                return source;
            }

            var expandCount = (int) Math.Ceiling(reverseRatio) + 1;

            // Execute
            var sourceSpan = source.AsSpan();
            var targetArray = new byte[source.Length * expandCount];

            var pitchBuffSize = sampleRate / PitchMinHz * 2 * bytesPerSample;
            var pitchBuffer = new byte[pitchBuffSize];

            ReadOnlySpan<short> src = MemoryMarshal.Cast<byte, short>(sourceSpan);
            var dest = MemoryMarshal.Cast<byte, short>(targetArray);

            var temp = MemoryMarshal.Cast<byte, short>(pitchBuffer);

            SourceToTemp(ref src, temp);

            var calcLength = 0;
            var err = 0.0;

            while (src.Length > 0)
            {
                var tp = pd.DetectPitchIndex(temp, sampleRate);
                // The first period is faded into the second slot, then temp shifts left by tp so
                // the blend comes first, and its tail is refilled. Each cycle consumes tp + lcp
                // samples and writes lcp, which gives a ratio of r when compRate is r / (1 - r).
                OverlapAdd(tp, temp.Slice(0, tp), temp.Slice(tp, tp));
                if (SourceToTemp(ref src, DeleteTemp(temp, tp)))
                {
                    calcLength += TempToOut(temp, ref dest, temp.Length - tp);
                    break;
                }

                var lcp = GetLcp(tp, compRate, ref err);

                if (PointerOperate(ref src, ref dest, temp, lcp, ref calcLength))
                {
                    break;
                }
            }

            calcLength += TempToOut(src, ref dest);

            return targetArray.Take(calcLength * 2).ToArray();
        }


        /// <summary>
        /// Turns r = 1 / fastRatio into the number of pass-through samples per detected period. r =
        /// 2 and r = 0.5 both give 1, and r = 0.667 gives 2. A value of r within 0.1 of 1 gives 0,
        /// which makes Expand and Shrink return the source as is.
        /// </summary>
        private static double CalcCompRate(double reverseRatio)
        {
            if (reverseRatio <= 0)
            {
                return 0;
            }

            if (Math.Abs(reverseRatio - 1) < 0.1)
            {
                return 0;
            }

            if (reverseRatio > 1)
            {
                return 1.0 / (reverseRatio - 1);
            }

            if (reverseRatio > 0)
            {
                return reverseRatio / (1 - reverseRatio);
            }

            return 0;
        }

        /// <summary>
        /// Truncates pitch * compRate and carries the lost fraction in err, correcting by one
        /// sample once it reaches half a sample. With pitch 101 and compRate 0.5, successive calls
        /// return 51, 50, 51, which averages 50.5.
        /// </summary>
        private static int GetLcp(int pitch, double compRate, ref double err)
        {
            var exPitch = pitch * compRate;
            var realPitch = (int) exPitch;

            err += realPitch - exPitch;

            if (err >= 0.5)
            {
                err -= 1.0;
                return realPitch - 1;
            }

            if (err <= -0.5)
            {
                err += 1.0;
                return realPitch + 1;
            }

            return realPitch;
        }

        /// <summary>
        /// Writes lcp samples of temp and moves the window forward by lcp. Whole windows are
        /// flushed and refilled first, then the remainder i is written, shifted out and refilled.
        /// It returns true when the source cannot fill the window, after first writing any part of
        /// temp that has not yet been written.
        /// </summary>
        private static bool PointerOperate(ref ReadOnlySpan<short> source, ref Span<short> output, Span<short> temp,
            int lcp, ref int writeSize)
        {
            int i;
            for (i = lcp; i >= temp.Length; i -= temp.Length)
            {
                writeSize += TempToOut(temp, ref output);
                if (SourceToTemp(ref source, temp))
                {
                    return true;
                }
            }

            writeSize += TempToOut(temp, ref output, i);

            if (SourceToTemp(ref source, DeleteTemp(temp, i)))
            {
                writeSize += TempToOut(temp, ref output, temp.Length - i);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies a linear cross-fade over tp samples into destSlice. The srcSlice weights fall
        /// from 1 toward 1/tp (for tp 4: 1, 0.75, 0.5, 0.25), so the sum stays within short range
        /// before it is truncated.
        /// </summary>
        private static void OverlapAdd(int tp, ReadOnlySpan<short> srcSlice, Span<short> destSlice)
        {
            int i;
            var per = 1.0 / tp;

            for (i = 0; i < tp; i++)
            {
                var ratio = per * i;

                var left = srcSlice[i] * (1.0 - ratio);
                var right = destSlice[i] * ratio;

                var o = left + right;
                destSlice[i] = (short) o;
            }
        }

        /// <summary>
        /// Span.CopyTo handles the overlapping ranges correctly. The returned tail of deleteLength
        /// samples is the part the caller refills.
        /// </summary>
        private static Span<short> DeleteTemp(Span<short> temp, int deleteLength)
        {
            var remain = temp.Length - deleteLength;
            temp.Slice(deleteLength, remain).CopyTo(temp.Slice(0, remain));
            return temp.Slice(remain);
        }

        private static int TempToOut(ReadOnlySpan<short> temp, ref Span<short> output)
        {
            temp.CopyTo(output);
            output = output.Slice(temp.Length);
            return temp.Length;
        }

        private static int TempToOut(ReadOnlySpan<short> temp, ref Span<short> output, int length)
        {
            temp.Slice(0, length).CopyTo(output);
            output = output.Slice(length);
            return length;
        }

        /// <summary>
        /// Fills all of temp or nothing. When fewer samples remain it returns true and leaves src
        /// untouched, so that tail is still available for the final copy.
        /// </summary>
        private static bool SourceToTemp(ref ReadOnlySpan<short> source, Span<short> temp)
        {
            if (source.Length >= temp.Length)
            {
                var sourceTemp = source.Slice(0, temp.Length);
                sourceTemp.CopyTo(temp);
                source = source.Slice(temp.Length);
                return false;
            }

            return true;
        }
    }
}
