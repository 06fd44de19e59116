/*
 * Adds extension helpers over Media Foundation ASF and byte-stream interfaces. The helpers read
 * the data-section offset and length from ASF content info, find the first video or audio stream
 * in an ASF profile, move bytes between byte streams and media buffers, clear mutual exclusions,
 * and drain an ASF multiplexer into a byte stream. The multiplexer drain is built on the
 * buffer-to-stream WriteTo. The stream lookups come in two forms: the Index variants release every
 * stream config they touch, while the Stream variants hand the matching config to the caller, who
 * then owns it and must release it.
 */
using System.Linq;
using MediaFoundation;
using MediaFoundation.Interop;

namespace Cydevex.MediaFoundation
{
    static class Extensions
    {
        /// <summary>
        /// Builds a presentation descriptor only to read the two ASF data attributes from it, then
        /// releases it, so the caller gets back plain numbers and no COM object to free.
        /// </summary>
        public static (long offset, long length) GetMediaData(this IMFASFContentInfo contentInfo)
        {
            contentInfo.GeneratePresentationDescriptor(out var descriptor);
            descriptor.GetUINT64(MFAttributesClsid.MF_PD_ASF_DATA_START_OFFSET, out var offset);
            descriptor.GetUINT64(MFAttributesClsid.MF_PD_ASF_DATA_LENGTH, out var length);
            ComClass.SafeRelease(ref descriptor);
            return (offset, length);
        }

        /// <summary>
        /// Walks the streams in profile order and returns the stream identifier of the first video
        /// stream, not its loop position, or -1 if there is none; the finally block releases every
        /// config, including the one being returned from.
        /// </summary>
        public static short GetFirstVideoStreamIndex(this IMFASFProfile profile)
        {
            profile.GetStreamCount(out var streamCount);
            for (var streamNumber = 0; streamNumber < streamCount; streamNumber++)
            {
                profile.GetStream(streamNumber, out var streamId, out var streamConfig);
                try
                {
                    streamConfig.GetStreamType(out var guid);
                    if (guid == MFMediaType.Video)
                    {
                        return streamId;
                    }
                }
                finally
                {
                    ComClass.SafeRelease(ref streamConfig);
                }
            }

            return -1;
        }

        /// <summary>
        /// Unlike GetFirstVideoStreamIndex, the matching config is returned unreleased and becomes
        /// the caller's to release, while non-matching configs are released as the loop moves on;
        /// null means the profile has no video stream.
        /// </summary>
        public static IMFASFStreamConfig GetFirstVideoStream(this IMFASFProfile profile)
        {
            profile.GetStreamCount(out var streamCount);
            for (var streamNumber = 0; streamNumber < streamCount; streamNumber++)
            {
                profile.GetStream(streamNumber, out var streamId, out var streamConfig);
                streamConfig.GetStreamType(out var guid);
                if (guid == MFMediaType.Video)
                {
                    return streamConfig;
                }
                ComClass.SafeRelease(ref streamConfig);
            }
            return null;
        }

        /// <summary>
        /// Same walk as GetFirstVideoStreamIndex but matching audio; returns -1 when the profile
        /// has no audio stream.
        /// </summary>
        public static short GetFirstAudioStreamIndex(this IMFASFProfile profile)
        {
            profile.GetStreamCount(out var streamCount);
            for (var streamNumber = 0; streamNumber < streamCount; streamNumber++)
            {
                profile.GetStream(streamNumber, out var streamId, out var streamConfig);
                try
                {
                    streamConfig.GetStreamType(out var guid);
                    if (guid == MFMediaType.Audio)
                    {
                        return streamId;
                    }
                }
                finally
                {
                    ComClass.SafeRelease(ref streamConfig);
                }
            }            
            return -1;
        }

        /// <summary>
        /// Audio counterpart of GetFirstVideoStream with the same ownership rule: the returned
        /// config is the caller's to release, and null means no audio stream.
        /// </summary>
        public static IMFASFStreamConfig GetFirstAudioStream(this IMFASFProfile profile)
        {
            profile.GetStreamCount(out var streamCount);
            for (var streamNumber = 0; streamNumber < streamCount; streamNumber++)
            {
                profile.GetStream(streamNumber, out var streamId, out var streamConfig);
                streamConfig.GetStreamType(out var guid);
                if (guid == MFMediaType.Audio)
                {
                    return streamConfig;
                }
                ComClass.SafeRelease(ref streamConfig);
            }
            return null;
        }

        /// <summary>
        /// Reads at most the buffer's capacity, so a request of 4096 into a buffer whose max length
        /// is 1024 is cut to 1024. The current length is then set to the bytes actually read, so a
        /// short read at the end of the stream leaves the buffer describing only the data it holds.
        /// </summary>
        public static int ReadTo(this IMFByteStream byteStream, IMFMediaBuffer mediaBuffer, int length)
        {
            mediaBuffer.Lock(out var buffer, out var maxLen, out var curLen);
            if (length > maxLen)
            {
                length = maxLen;
            }
            byteStream.Read(buffer, length, out var cbRead);
            mediaBuffer.SetCurrentLength(cbRead);
            mediaBuffer.Unlock();

            return cbRead;
        }

        /// <summary>
        /// Writes exactly the buffer's current length, not its capacity, at the byte stream's
        /// current position, and returns the count the stream reports as written.
        /// </summary>
        public static int WriteTo(this IMFMediaBuffer mediaBuffer, IMFByteStream byteStream)
        {
            mediaBuffer.Lock(out var pointer, out var _, out var currentLength);
            byteStream.Write(pointer, currentLength, out var cbWritten);
            mediaBuffer.Unlock();
            return cbWritten;
        }

        /// <summary>
        /// Appends source ASF data to the end of the destination stream object.
        /// </summary>
        /// <param name="dest">A pointer to the IMFByteStream interface of a stream object. The source ASF data is appended to the end of this stream object.</param>
        /// <param name="source">A pointer to the IMFByteStream interface of a media stream. This method copies the data from this stream.</param>
        public static void AppendTo(this IMFByteStream source, IMFByteStream dest)
        {
            // Copies in 1024-byte chunks from the source's current position; the loop ends on the
            // first read that returns zero or fewer bytes, so a source that is already exhausted
            // writes nothing.
            var buffer = new byte[1024];
            int readLen, writeLen;
            do
            {
                source.Read(buffer, 0, 1024, out readLen);
                if (readLen <= 0)
                {
                    break;
                }

                dest.Write(buffer, 0, readLen, out writeLen);
            } while (true);
        }

        /// <summary>
        /// Always removes entry 0 because each removal shifts the remaining entries down; with a
        /// count of 3 the loop removes index 0 three times and leaves the list empty.
        /// </summary>
        public static void RemoveMutexes(this IMFASFProfile profile)
        {
            profile.GetMutualExclusionCount(out var count);
            for (var i = 0; i < count; i++)
            {
                profile.RemoveMutualExclusion(0);
            }
        }

        public static void WriteTo(this IMFASFMultiplexer multiplexer, IMFByteStream tempStream)
        {
            // Get output sample one-by-one to avoid heavy memory usage.
            ASFStatusFlags flags;
            IMFSample outputSample;
            // Each GetNextPacket call yields at most one packet, and the loop keeps pulling while
            // the Incomplete flag says more packets remain, so only one packet's buffer is held at
            // a time.
            do
            {
                multiplexer.GetNextPacket(out flags, out outputSample);

                if (outputSample != null)
                {
                    // A sample can hold several buffers; flattening it into one contiguous buffer
                    // lets the buffer-to-stream WriteTo send it in a single write. Both the buffer
                    // and the sample are released even if the write throws.
                    outputSample.ConvertToContiguousBuffer(out var mediaBuffer);
                    try
                    {
                        WriteTo(mediaBuffer, tempStream);
                    }
                    finally
                    {
                        ComClass.SafeRelease(ref mediaBuffer);
                        ComClass.SafeRelease(ref outputSample);
                    }
                }

            } while (flags.HasFlag(ASFStatusFlags.Incomplete));
        }
    }
}
