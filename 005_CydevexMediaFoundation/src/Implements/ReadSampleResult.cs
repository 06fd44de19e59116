/*
 * Holds everything one source reader ReadSample call reported, next to the arguments it was given.
 * Disposing releases the sample's COM reference, and it is a no-op when no sample was returned.
 */
using NAudio.MediaFoundation;
using System;

namespace Cydevex.MediaFoundation.Implements
{
    internal sealed class ReadSampleResult : IDisposable
    {
        public ReadSampleResult(int streamIndex, int controlFlag, int actualIndex, MF_SOURCE_READER_FLAG flag, ulong stamp, IMFSample sample)
        {
            StreamIndex = streamIndex;
            ControlFlag = controlFlag;
            ActualIndex = actualIndex;
            Flag = flag;
            Stamp = stamp;
            Sample = sample;
        }

        public int StreamIndex { get; }

        public int ControlFlag { get; }

        /// <summary>
        /// Can differ from StreamIndex when StreamIndex was a special value such as the
        /// first-audio-stream constant.
        /// </summary>
        public int ActualIndex { get; }

        public MF_SOURCE_READER_FLAG Flag { get; }

        /// <summary>
        /// Sample timestamp as reported by the reader, in 100-nanosecond units.
        /// </summary>
        public ulong Stamp { get; }

        public IMFSample Sample { get; }

        public override string ToString()
        {
            return $"{nameof(StreamIndex)}: {StreamIndex}, {nameof(ControlFlag)}: {ControlFlag}, {nameof(ActualIndex)}: {ActualIndex}, {nameof(Flag)}: {Flag}, {nameof(Stamp)}: {Stamp}, {nameof(Sample)} : {Sample}";
        }

        public void Dispose()
        {
            if (Sample != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(Sample);
        }
    }
}
