/*
 * Copies the first video stream of one file and the first audio stream of another into a single
 * ASF file through Media Foundation. TransCode checks the inputs and starts Media Foundation. It
 * opens one source reader per input, each limited to a single stream, and creates a sink writer
 * with two streams that take the readers' formats. A CompositeReader hands back samples from both
 * readers in timestamp order until both are exhausted, and each sample is written to its matching
 * sink stream. The writer is then flushed and finalized. The private helpers build decode and
 * target media types from a source type.
 */
using System.IO;
using Microsoft.Extensions.Logging;
using MediaFoundation;
using MediaFoundation.Interop;

namespace Cydevex.MediaFoundation
{
    public static class AsfTransCoder
    {
        /// <summary>
        /// One logger shared by every call, since the class is static.
        /// </summary>
        public static Microsoft.Extensions.Logging.ILogger _logger = LogManager.GetLogger("AsfTransCoder");

        /// <summary>
        /// Throws FileNotFoundException when an input is missing, checking audio before video. An
        /// output file that already exists is only logged, and the method carries on. Media
        /// Foundation is started inside the outer try and always shut down in its finally, even
        /// when a reader or writer call throws.
        /// </summary>
        public static void TransCode(string video, string audio, string output)
        {
            if (!File.Exists(audio))
            {
                _logger.LogError("Input file {0} not available. ", audio);
                throw new System.IO.FileNotFoundException(null, audio);
            }

            if (!File.Exists(video))
            {
                _logger.LogError("Input file {0} not available. ", video);
                throw new System.IO.FileNotFoundException(null, video);
            }

            if (File.Exists(output))
            {
                _logger.LogInformation("output file {0} already exists.", output);
            }

            _logger.LogDebug("Audio Input: {0} Video Input: {1} => Output: {2}", audio, video, output);
            IMFAttributes attributes = null, videoAttributes = null, sinkAttributes = null;
            IMFSourceReader audioReader = null, videoReader = null;
            IMFMediaType audioMediaType = null, videoMediaType = null, videoDecodedMediaType = null, finalVideoMediaType = null;
            IMFSinkWriter sinkWriter = null;
            
            try
            {
                // Init the Media Foundation related tasks
                MF.Startup();

                // These settings let the reader insert format converters and transcode-only
                // transforms; this attribute store is passed only to the audio reader.
                attributes = MF.CreateAttributes(4);
                attributes.SetBoolean(MFAttributesClsid.MF_READWRITE_DISABLE_CONVERTERS, false);
                attributes.SetBoolean(MFAttributesClsid.MF_SOURCE_READER_ENABLE_TRANSCODE_ONLY_TRANSFORMS, true);

                // Create the audio source reader
                MF.CreateSourceReaderFromURL(audio, attributes, out audioReader);
                audioReader.GetNativeMediaType((int)SourceReaderStreams.AudioFirstStream, 0, out audioMediaType);
                // Deselecting every stream and then reselecting only the first audio stream makes
                // the reader deliver just that stream.
                audioReader.SetStreamSelection((int)SourceReaderStreams.AllStreams, false);
                audioReader.SetStreamSelection((int)SourceReaderStreams.AudioFirstStream, true);

                // Create the video source reader
                videoAttributes = MF.CreateAttributes(8);
                videoAttributes.SetBoolean(MFAttributesClsid.MF_READWRITE_DISABLE_CONVERTERS, false);
                videoAttributes.SetBoolean(MFAttributesClsid.MF_SOURCE_READER_ENABLE_ADVANCED_VIDEO_PROCESSING, true);
                videoAttributes.SetBoolean(MFAttributesClsid.MF_SOURCE_READER_ENABLE_TRANSCODE_ONLY_TRANSFORMS, true);
                MF.CreateSourceReaderFromURL(video, videoAttributes, out videoReader);
                videoReader.GetNativeMediaType((int)SourceReaderStreams.VideoFirstStream, 0, out videoMediaType);
                videoReader.SetStreamSelection((int)SourceReaderStreams.AllStreams, false);
                videoReader.SetStreamSelection((int)SourceReaderStreams.VideoFirstStream, true);

                videoDecodedMediaType = CreateVideoDecodeMediaType(videoMediaType);
                // Setting the current type to the native type keeps the reader from decoding, so
                // samples come out in the encoding stored in the file. finalVideoMediaType reads
                // that type back for the writer's input.
                videoReader.SetCurrentMediaType(SourceReaderFirstStream.VideoFirstStream, videoMediaType);
                videoReader.GetCurrentMediaType(SourceReaderFirstStream.VideoFirstStream, out finalVideoMediaType);

                // Create the sink writers
                sinkAttributes = MF.CreateAttributes(4);
                // Disabling throttling means WriteSample does not wait on the sink's pace. The
                // container-type GUID makes the sink writer produce ASF rather than choose a
                // container from the output path.
                sinkAttributes.SetBoolean(MFAttributesClsid.MF_SINK_WRITER_DISABLE_THROTTLING, true);
                sinkAttributes.SetGUID(MFAttributesClsid.MF_TRANSCODE_CONTAINERTYPE, MFTranscodeContainerType.ASF);
                sinkAttributes.SetBoolean(MFAttributesClsid.MF_READWRITE_ENABLE_HARDWARE_TRANSFORMS, true);
                sinkAttributes.SetBoolean(MFAttributesClsid.MF_READWRITE_DISABLE_CONVERTERS, false);
                MF.CreateSinkWriterFromURL(output, sinkAttributes, out sinkWriter);

                try
                {
                    // Configure the target streams
                    sinkWriter.AddStream(videoMediaType, out var videoTargetIndex);
                    sinkWriter.SetInputMediaType(videoTargetIndex, finalVideoMediaType, null);

                    sinkWriter.AddStream(audioMediaType, out var audioTargetIndex);
                    sinkWriter.SetInputMediaType(audioTargetIndex, audioMediaType, null);

                    // start transcoding
                    sinkWriter.BeginWriting();

                    // Constructing the CompositeReader already reads the first sample from each
                    // reader.
                    var compositeReader = new CompositeReader(videoReader, videoTargetIndex, audioReader, audioTargetIndex);
                    while (true)
                    {
                        // Read returns false only when both readers are exhausted. Otherwise it
                        // returns the earlier pending sample, with ties going to video; for
                        // example, video at 40 ms and audio at 23 ms sends the audio sample first.
                        if (!compositeReader.Read(out var streamIndex, out var sample, out var timeStamp))
                            break;

                        // The stream index is the sink index that CompositeReader chose. The
                        // caller owns the sample once Read hands it out, which is why it is
                        // released after the tick is sent.
                        sinkWriter.WriteSample(streamIndex, sample);

                        sinkWriter.SendStreamTick(streamIndex, timeStamp);
                        ComClass.SafeRelease(ref sample);
                    }

                    // Flush pushes pending samples on both streams to the sink. Finalize_ then
                    // completes the ASF file, and without it the output is left incomplete.
                    sinkWriter.Flush((int)SinkWriterStream.AllStreams);
                    sinkWriter.Finalize_();
                }
                finally
                {
                    // These releases run even when writing throws, starting with the writer and
                    // then the media types and readers it was built from.
                    ComClass.SafeRelease(ref sinkWriter);
                    ComClass.SafeRelease(ref sinkAttributes);
                    ComClass.SafeRelease(ref videoMediaType);
                    ComClass.SafeRelease(ref audioMediaType);
                    ComClass.SafeRelease(ref videoReader);
                    ComClass.SafeRelease(ref audioReader);
                }
            }
            finally
            {
                ComClass.SafeRelease(ref sinkWriter);
                ComClass.SafeRelease(ref sinkAttributes);
                ComClass.SafeRelease(ref finalVideoMediaType);
                ComClass.SafeRelease(ref videoDecodedMediaType);
                ComClass.SafeRelease(ref videoMediaType);
                ComClass.SafeRelease(ref audioMediaType);
                ComClass.SafeRelease(ref videoReader);
                ComClass.SafeRelease(ref audioReader);
                ComClass.SafeRelease(ref videoAttributes);
                ComClass.SafeRelease(ref attributes);
                MF.Shutdown();
            }
        }

        /// <summary>
        /// Builds a media type holding only the major type (video) and the uncompressed YUY2
        /// subtype. YUY2 uses two bytes per pixel, so a 1280 x 720 frame takes 1280 * 720 * 2 =
        /// 1,843,200 bytes.
        /// </summary>
        private static IMFMediaType CreateVideoDecodeMediaType(IMFMediaType videoMediaType)
        {
            var video = MF.CreateMediaType();
            videoMediaType.GetUINT64(MFAttributesClsid.MF_MT_FRAME_RATE, out var frameRate);
            videoMediaType.GetUINT64(MFAttributesClsid.MF_MT_FRAME_SIZE, out var frameSize);
            videoMediaType.GetUINT32(MFAttributesClsid.MF_MT_DEFAULT_STRIDE, out var stride);
            videoMediaType.GetUINT32(MFAttributesClsid.MF_MT_INTERLACE_MODE, out var interlaceMode);
            videoMediaType.GetUINT64(MFAttributesClsid.MF_MT_PIXEL_ASPECT_RATIO, out var pixelAspectRatio);
            // MFGetAttributeSize splits the packed 64-bit frame size into width (upper 32 bits)
            // and height (lower 32 bits); for example, 1920 x 1080 is stored as (1920 << 32) |
            // 1080.
            MFExtern.MFGetAttributeSize(videoMediaType, MFAttributesClsid.MF_MT_FRAME_SIZE, out var width, out var height);

            video.SetGUID(MFAttributesClsid.MF_MT_MAJOR_TYPE, MFMediaType.Video);
            video.SetGUID(MFAttributesClsid.MF_MT_SUBTYPE, MFMediaType.YUY2);
            return video;
        }
        /// <summary>
        /// Builds a compressed WVC1 type that keeps the source's frame rate, frame size, pixel
        /// aspect ratio and average bit rate. Frame rate and aspect ratio are packed as numerator
        /// &lt;&lt; 32 | denominator, so a 30 fps rate copied unchanged stays (30 &lt;&lt; 32) | 1.
        /// Samples are marked as not all independent.
        /// </summary>
        private static IMFMediaType CreateVideoTargetMediaType(IMFMediaType videoMediaType)
        {
            var video = MF.CreateMediaType();

            videoMediaType.GetGUID(MFAttributesClsid.MF_MT_AM_FORMAT_TYPE, out var formatType);
            videoMediaType.GetUINT32(MFAttributesClsid.MF_MT_FIXED_SIZE_SAMPLES, out var independentSamples);
            videoMediaType.GetUINT32(MFAttributesClsid.MF_MT_SAMPLE_SIZE, out var sampleSize);
            videoMediaType.GetUINT32(MFAttributesClsid.MF_MT_DEFAULT_STRIDE, out var stride);
            videoMediaType.GetUINT64(MFAttributesClsid.MF_MT_FRAME_RATE, out var frameRate);
            videoMediaType.GetUINT64(MFAttributesClsid.MF_MT_FRAME_SIZE, out var frameSize);
            videoMediaType.GetUINT32(MFAttributesClsid.MF_MT_INTERLACE_MODE, out var interlaceMode);
            videoMediaType.GetBoolean(MFAttributesClsid.MF_MT_ALL_SAMPLES_INDEPENDENT, out var allSamplesIndependent);
            videoMediaType.GetUINT64(MFAttributesClsid.MF_MT_PIXEL_ASPECT_RATIO, out var pixelAspectRatio);
            videoMediaType.GetUINT32(MFAttributesClsid.MF_MT_AVG_BITRATE, out var averageBitRate);
            videoMediaType.GetUINT32(MFAttributesClsid.MF_MT_AVG_BIT_ERROR_RATE, out var averageBitErrorRate);

            video.SetGUID(MFAttributesClsid.MF_MT_MAJOR_TYPE, MFMediaType.Video);
            video.SetGUID(MFAttributesClsid.MF_MT_SUBTYPE, MFMediaType.WVC1);
            video.SetBoolean(MFAttributesClsid.MF_MT_COMPRESSED, true);
            video.SetUINT32(MFAttributesClsid.MF_MT_DEFAULT_STRIDE, 1);
            video.SetUINT64(MFAttributesClsid.MF_MT_FRAME_RATE, frameRate);
            video.SetUINT64(MFAttributesClsid.MF_MT_FRAME_SIZE, frameSize);
            video.SetBoolean(MFAttributesClsid.MF_MT_ALL_SAMPLES_INDEPENDENT, false);
            video.SetUINT64(MFAttributesClsid.MF_MT_PIXEL_ASPECT_RATIO, pixelAspectRatio);
            video.SetUINT32(MFAttributesClsid.MF_MT_AVG_BITRATE, averageBitRate);
            return video;
        }
        /// <summary>
        /// Builds an uncompressed PCM type that takes only the channel count from the source, with
        /// the rate, block alignment, byte rate and bit depth fixed. At 16 bits and two channels a
        /// block is 2 * 2 = 4 bytes, and 4 bytes times 44100 blocks per second gives 176,400 bytes
        /// per second.
        /// </summary>
        private static IMFMediaType CreateAudioDecodeMediaType(IMFMediaType audioMediaType)
        {
            var audio = MF.CreateMediaType();

            audioMediaType.GetUINT32(MFAttributesClsid.MF_MT_AUDIO_NUM_CHANNELS, out var numChannels);
            audioMediaType.GetUINT32(MFAttributesClsid.MF_MT_AUDIO_SAMPLES_PER_SECOND, out var samplesPerSecond);
            audioMediaType.GetUINT32(MFAttributesClsid.MF_MT_AUDIO_BLOCK_ALIGNMENT, out var blockAlignment);
            audioMediaType.GetUINT32(MFAttributesClsid.MF_MT_AUDIO_AVG_BYTES_PER_SECOND, out var averageBytesPerSecond);
            audioMediaType.GetUINT32(MFAttributesClsid.MF_MT_AUDIO_BITS_PER_SAMPLE, out var bitPerSample);
            audioMediaType.GetUINT32(MFAttributesClsid.MF_MT_ALL_SAMPLES_INDEPENDENT, out var allSamplesIndependent);

            audio.SetGUID(MFAttributesClsid.MF_MT_MAJOR_TYPE, MFMediaType.Audio);
            audio.SetGUID(MFAttributesClsid.MF_MT_SUBTYPE, MFMediaType.PCM);
            audio.SetUINT32(MFAttributesClsid.MF_MT_AUDIO_NUM_CHANNELS, numChannels);
            audio.SetUINT32(MFAttributesClsid.MF_MT_AUDIO_SAMPLES_PER_SECOND, 44100);
            audio.SetUINT32(MFAttributesClsid.MF_MT_AUDIO_BLOCK_ALIGNMENT, 4);
            audio.SetUINT32(MFAttributesClsid.MF_MT_AUDIO_AVG_BYTES_PER_SECOND, 2 * 2 * 44100);
            audio.SetUINT32(MFAttributesClsid.MF_MT_AUDIO_BITS_PER_SAMPLE, 16);
            audio.SetBoolean(MFAttributesClsid.MF_MT_ALL_SAMPLES_INDEPENDENT, true);
            return audio;
        }
        /// <summary>
        /// Builds a WMAudioV9 type that copies the source's channel count, sample rate, byte rate,
        /// bits per sample and independent-samples value, with block alignment fixed at 4 bytes.
        /// </summary>
        private static IMFMediaType CreateAudioTargetMediaType(IMFMediaType audioMediaType)
        {
            var audio = MF.CreateMediaType();

            audioMediaType.GetUINT32(MFAttributesClsid.MF_MT_AUDIO_NUM_CHANNELS, out var numChannels);
            audioMediaType.GetUINT32(MFAttributesClsid.MF_MT_AUDIO_SAMPLES_PER_SECOND, out var samplesPerSecond);
            audioMediaType.GetUINT32(MFAttributesClsid.MF_MT_AUDIO_BLOCK_ALIGNMENT, out var blockAlignment);
            audioMediaType.GetUINT32(MFAttributesClsid.MF_MT_AUDIO_AVG_BYTES_PER_SECOND, out var averageBytesPerSecond);
            audioMediaType.GetUINT32(MFAttributesClsid.MF_MT_AUDIO_BITS_PER_SAMPLE, out var bitPerSample);
            audioMediaType.GetUINT32(MFAttributesClsid.MF_MT_ALL_SAMPLES_INDEPENDENT, out var allSamplesIndependent);

            audio.SetGUID(MFAttributesClsid.MF_MT_MAJOR_TYPE, MFMediaType.Audio);
            audio.SetGUID(MFAttributesClsid.MF_MT_SUBTYPE, MFMediaType.WMAudioV9);
            audio.SetUINT32(MFAttributesClsid.MF_MT_AUDIO_NUM_CHANNELS, numChannels);
            audio.SetUINT32(MFAttributesClsid.MF_MT_AUDIO_SAMPLES_PER_SECOND, samplesPerSecond);
            audio.SetUINT32(MFAttributesClsid.MF_MT_AUDIO_BLOCK_ALIGNMENT, 4);
            audio.SetUINT32(MFAttributesClsid.MF_MT_AUDIO_AVG_BYTES_PER_SECOND, averageBytesPerSecond);
            audio.SetUINT32(MFAttributesClsid.MF_MT_AUDIO_BITS_PER_SAMPLE, bitPerSample);
            audio.SetUINT32(MFAttributesClsid.MF_MT_ALL_SAMPLES_INDEPENDENT, allSamplesIndependent);
            return audio;
        }
    }
}
