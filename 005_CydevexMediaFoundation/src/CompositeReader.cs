/*
 * Merges two source readers into one sequence of samples ordered by timestamp. Each reader has a
 * one-sample lookahead slot, which the constructor fills. ReadVideo or ReadAudio refills a slot
 * right after Read hands its sample out. A null slot means that reader has reached end of stream,
 * and Read keeps serving the other reader until both slots are null. Each sample is tagged with
 * the sink stream index given to the constructor so the caller can route it.
 */
using System;
using System.Diagnostics;
using MediaFoundation;
using MediaFoundation.ReadWrite;

namespace Cydevex.MediaFoundation
{
    internal class CompositeReader
    {
        private readonly IMFSourceReader _videoReader;
        /// <summary>
        /// These are sink writer stream indexes returned to the caller with each sample, not the
        /// readers' own stream indexes.
        /// </summary>
        private readonly int _videoTargetIndex;

        private readonly IMFSourceReader _audioReader;
        private readonly int _audioTargetIndex;

        public CompositeReader(IMFSourceReader videoReader, int videoTargetIndex, IMFSourceReader audioReader, int audioTargetIndex)
        {
            _videoReader = videoReader;
            _videoTargetIndex = videoTargetIndex;
            _audioReader = audioReader;
            _audioTargetIndex = audioTargetIndex;

            // Filling both slots here lets the first Read compare timestamps straight away, so
            // each reader has been read once before any sample is written.
            ReadVideo();
            ReadAudio();
        }

        /// <summary>
        /// Holds the next video sample not yet handed out, or null once the video reader is
        /// exhausted.
        /// </summary>
        private ReadResult LastVideoReadResult { get; set; }

        private ReadResult LastAudioReadResult { get; set; }

        /// <summary>
        /// Picks the pending sample with the smaller timestamp, with video winning ties, then
        /// refills only that slot. For example, with video pending at 33 ms and audio at 21 ms,
        /// audio is returned and read again; if the next audio sample is at 44 ms, the video at 33
        /// ms goes out next. The caller takes ownership of the returned sample. When both slots are
        /// empty, Read returns false with index -1 and a null sample.
        /// </summary>
        public bool Read(out int streamIndex, out IMFSample sample, out TimeSpan timeStamp)
        {
            if (LastVideoReadResult is null && LastAudioReadResult is null)
            {
                streamIndex = -1;
                sample = null;
                timeStamp = TimeSpan.Zero;
                return false;
            }

            // Video is exhausted, so the remaining audio passes through without any comparison.
            if (LastVideoReadResult is null)
            {
                streamIndex = _audioTargetIndex;
                sample = LastAudioReadResult.Sample;
                timeStamp = LastAudioReadResult.TimeStamp;
                ReadAudio();
                return true;
            }

            if (LastAudioReadResult is null)
            {
                streamIndex = _videoTargetIndex;
                sample = LastVideoReadResult.Sample;
                timeStamp = LastVideoReadResult.TimeStamp;
                ReadVideo();
                return true;
            }

            if (LastVideoReadResult.TimeStamp <= LastAudioReadResult.TimeStamp)
            {
                streamIndex = _videoTargetIndex;
                sample = LastVideoReadResult.Sample;
                timeStamp = LastVideoReadResult.TimeStamp;
                ReadVideo();
                return true;
            }
            else
            {
                streamIndex = _audioTargetIndex;
                sample = LastAudioReadResult.Sample;
                timeStamp = LastAudioReadResult.TimeStamp;
                ReadAudio();
                return true;
            }
        }

        /// <summary>
        /// Fills the video slot. Each pass first reads with the Drain control flag and takes any
        /// sample that yields. Otherwise it reads normally, and at end of stream it stores the
        /// final sample, or null if none came back, which marks video as finished. A pass that
        /// returns neither a sample nor end of stream, such as a bare tick or a type change,
        /// repeats the loop. Other flags are only written to debug output; Error on the normal
        /// read also empties the slot, which marks video as finished.
        /// </summary>
        private void ReadVideo()
        {
            IMFSample videoSample;
            MF_SOURCE_READER_FLAG videoFlags;
            TimeSpan videoTimeStamp;
            int actualStreamIndex;

            do
            {
                _videoReader.ReadSample(SourceReaderStreams.VideoFirstStream, MF_SOURCE_READER_CONTROL_FLAG.Drain, out var drainStreamIndex, out var drainFlags, out var drainTimeStamp, out var drainSample);

                if (drainFlags.HasFlag(MF_SOURCE_READER_FLAG.EndOfStream))
                    Debug.WriteLine("EndOfStream");

                if (drainFlags.HasFlag(MF_SOURCE_READER_FLAG.NewStream))
                    Debug.WriteLine("NewStream");

                if (drainFlags.HasFlag(MF_SOURCE_READER_FLAG.NativeMediaTypeChanged))
                    Debug.WriteLine("NativeMediaTypeChanged");

                if (drainFlags.HasFlag(MF_SOURCE_READER_FLAG.CurrentMediaTypeChanged))
                    Debug.WriteLine("CurrentMediaTypeChanged");

                if (drainFlags.HasFlag(MF_SOURCE_READER_FLAG.StreamTick))
                    Debug.WriteLine("StreamTick");

                if (drainFlags.HasFlag(MF_SOURCE_READER_FLAG.AllEffectsRemoved))
                    Debug.WriteLine("AllEffectsRemoved");

                if (drainFlags.HasFlag(MF_SOURCE_READER_FLAG.Error))
                    Debug.WriteLine("Cannot read video");

                if (drainSample != null)
                {
                    LastVideoReadResult = new ReadResult(drainSample, drainStreamIndex, drainTimeStamp);
                    return;
                }

                _videoReader.ReadSample(SourceReaderStreams.VideoFirstStream, MF_SOURCE_READER_CONTROL_FLAG.None, out actualStreamIndex, out videoFlags, out videoTimeStamp, out videoSample);

                if (videoFlags.HasFlag(MF_SOURCE_READER_FLAG.EndOfStream))
                {
                    // At end of stream the reader can still return one last sample, which is kept
                    // for one more Read; a later call that gets no sample clears the slot.
                    LastVideoReadResult = videoSample is null ? null : new ReadResult(videoSample, actualStreamIndex, videoTimeStamp);
                    return;
                }

                if (videoFlags.HasFlag(MF_SOURCE_READER_FLAG.NewStream))
                    Debug.WriteLine("NewStream");

                if (videoFlags.HasFlag(MF_SOURCE_READER_FLAG.NativeMediaTypeChanged))
                    Debug.WriteLine("NativeMediaTypeChanged");

                if (videoFlags.HasFlag(MF_SOURCE_READER_FLAG.CurrentMediaTypeChanged))
                    Debug.WriteLine("CurrentMediaTypeChanged");

                if (videoFlags.HasFlag(MF_SOURCE_READER_FLAG.StreamTick))
                    Debug.WriteLine("StreamTick");

                if (videoFlags.HasFlag(MF_SOURCE_READER_FLAG.AllEffectsRemoved))
                    Debug.WriteLine("AllEffectsRemoved");

                if (videoFlags.HasFlag(MF_SOURCE_READER_FLAG.Error))
                {
                    Debug.WriteLine("Cannot read video");
                    LastVideoReadResult = null;
                    return;
                }

            } while (videoSample is null);

            LastVideoReadResult = new ReadResult(videoSample, actualStreamIndex, videoTimeStamp);
        }

        /// <summary>
        /// Mirrors ReadVideo for the audio reader and slot, using the same drain-then-read passes.
        /// </summary>
        private void ReadAudio()
        {
            IMFSample audioSample;
            MF_SOURCE_READER_FLAG audioFlags;
            TimeSpan audioTimeStamp;
            int actualStreamIndex;

            do
            {
                _audioReader.ReadSample(SourceReaderStreams.AudioFirstStream, MF_SOURCE_READER_CONTROL_FLAG.Drain, out var drainStreamIndex, out var drainFlags, out var drainTimeStamp, out var drainSample);

                if (drainFlags.HasFlag(MF_SOURCE_READER_FLAG.EndOfStream))
                    Debug.WriteLine("EndOfStream");

                if (drainFlags.HasFlag(MF_SOURCE_READER_FLAG.NewStream))
                    Debug.WriteLine("NewStream");

                if (drainFlags.HasFlag(MF_SOURCE_READER_FLAG.NativeMediaTypeChanged))
                    Debug.WriteLine("NativeMediaTypeChanged");

                if (drainFlags.HasFlag(MF_SOURCE_READER_FLAG.CurrentMediaTypeChanged))
                    Debug.WriteLine("CurrentMediaTypeChanged");

                if (drainFlags.HasFlag(MF_SOURCE_READER_FLAG.StreamTick))
                    Debug.WriteLine("StreamTick");

                if (drainFlags.HasFlag(MF_SOURCE_READER_FLAG.AllEffectsRemoved))
                    Debug.WriteLine("AllEffectsRemoved");

                if (drainFlags.HasFlag(MF_SOURCE_READER_FLAG.Error))
                    Debug.WriteLine("Cannot read audio");

                if (drainSample != null)
                {
                    LastAudioReadResult = new ReadResult(drainSample, drainStreamIndex, drainTimeStamp);
                    return;
                }

                _audioReader.ReadSample(SourceReaderStreams.AudioFirstStream, MF_SOURCE_READER_CONTROL_FLAG.None, out actualStreamIndex, out audioFlags, out audioTimeStamp, out audioSample);

                if (audioFlags.HasFlag(MF_SOURCE_READER_FLAG.EndOfStream))
                {
                    LastAudioReadResult = audioSample is null ? null : new ReadResult(audioSample, actualStreamIndex, audioTimeStamp);
                    return;
                }

                if (audioFlags.HasFlag(MF_SOURCE_READER_FLAG.NewStream))
                    Debug.WriteLine("NewStream");

                if (audioFlags.HasFlag(MF_SOURCE_READER_FLAG.NativeMediaTypeChanged))
                    Debug.WriteLine("NativeMediaTypeChanged");

                if (audioFlags.HasFlag(MF_SOURCE_READER_FLAG.CurrentMediaTypeChanged))
                    Debug.WriteLine("CurrentMediaTypeChanged");

                if (audioFlags.HasFlag(MF_SOURCE_READER_FLAG.StreamTick))
                    Debug.WriteLine("StreamTick");

                if (audioFlags.HasFlag(MF_SOURCE_READER_FLAG.AllEffectsRemoved))
                    Debug.WriteLine("AllEffectsRemoved");

                if (audioFlags.HasFlag(MF_SOURCE_READER_FLAG.Error))
                {
                    Debug.WriteLine("Cannot read audio");
                    LastAudioReadResult = null;
                    return;
                }

            } while (audioSample is null);

            LastAudioReadResult = new ReadResult(audioSample, actualStreamIndex, audioTimeStamp);
        }

        /// <summary>
        /// Holds one pending sample with its timestamp and the stream index the reader reported.
        /// Read routes samples by the constructor's target index, not by ActualStreamIndex.
        /// </summary>
        private class ReadResult
        {
            public ReadResult(IMFSample sample, int actualStreamIndex, TimeSpan timeStamp)
            {
                Sample = sample;
                ActualStreamIndex = actualStreamIndex;
                TimeStamp = timeStamp;
            }

            public IMFSample Sample { get; }

            public int ActualStreamIndex { get; }

            public TimeSpan TimeStamp { get; }
        }
    }
}
