/*
 * Packs the first video stream of one file and the first audio stream of another into a single ASF
 * file. Unlike MfMp4Muxer, converters stay enabled on both readers and the writer, and the video
 * reader also turns on advanced video processing, so Media Foundation may convert formats between
 * reader and writer. The flow is otherwise the same. One stream is picked per reader, two writer
 * streams are declared from the readers' current types, and paired samples are pulled from a
 * CompositeReader until it returns false. The writer is then flushed and finalized, and every COM
 * object is released before shutdown.
 */
using System.IO;
using MediaFoundation;
using MediaFoundation.Interop;
using MediaFoundation.Misc;
using MediaFoundation.ReadWrite;
using Microsoft.Extensions.Logging;

namespace Cydevex.MediaFoundation
{
    /// <summary>
    /// 透過Microsoft Media Foundation，將video與audio封裝為ASF容器檔案
    /// </summary>
    public static class MfAsfMuxer
    {
        /// <summary>
        /// Initialized on first use of the class; LogManager.SetLoggerFactory must run before that.
        /// </summary>
        public static ILogger _logger = LogManager.GetLogger("MfAsfMuxer");

        /// <summary>
        /// 透過Microsoft Media Foundation, 將video與audio封裝為ASF容器檔案
        /// </summary>
        public static void Mux(string video, string audio, string output)
        {
            // Audio is checked first, so when both files are missing the exception names the audio
            // file.
            if (File.Exists(audio) == false)
            {
                _logger.LogError("Input file {0} not available. ", audio);
                throw new FileNotFoundException(null, audio);
            }
            if (File.Exists(video) == false)
            {
                _logger.LogError("Input file {0} not available. ", video);
                throw new FileNotFoundException(null, video);
            }

            if (File.Exists(output))
            {
                _logger.LogInformation("output file {0} already exists.", output);
            }
            _logger.LogDebug("Audio Input: {0} Video Input: {1} => Output: {2}", audio, video, output);

            try
            {
                MF.Startup();

                var audioReaderAttributes = MF.CreateAttributes(4);
                // Setting this attribute to false leaves converters allowed, unlike in MfMp4Muxer.
                audioReaderAttributes.SetBoolean(MFAttributesClsid.MF_READWRITE_DISABLE_CONVERTERS, false);
                MF.CreateSourceReaderFromURL(audio, audioReaderAttributes, out var audioReader);
                audioReader.GetNativeMediaType(unchecked((int)SourceReaderFirstStream.FIRST_AUDIO_STREAM), 0, out var audioNativeType);
                audioReader.SetStreamSelection(-2, false);
                audioReader.SetStreamSelection(unchecked((int)SourceReaderFirstStream.FIRST_AUDIO_STREAM), true);
                audioReader.GetCurrentMediaType(SourceReaderFirstStream.FIRST_AUDIO_STREAM, out var mediaAudio);

                var videoReaderAttributes = MF.CreateAttributes(8);
                videoReaderAttributes.SetBoolean(MFAttributesClsid.MF_READWRITE_DISABLE_CONVERTERS, false);
                // Enables the reader's advanced video processing, which covers conversions such as
                // color space conversion and deinterlacing.
                videoReaderAttributes.SetBoolean(MFAttributesClsid.MF_SOURCE_READER_ENABLE_ADVANCED_VIDEO_PROCESSING, true);
                MF.CreateSourceReaderFromURL(video, videoReaderAttributes, out var videoReader);
                videoReader.GetNativeMediaType(unchecked((int)SourceReaderFirstStream.FIRST_VIDEO_STREAM), 0, out var videoNativeType);
                // -2 deselects every stream before only the first video stream is turned back on.
                videoReader.SetStreamSelection(-2, false);
                videoReader.SetStreamSelection(unchecked((int)SourceReaderFirstStream.FIRST_VIDEO_STREAM), true);
                videoReader.GetCurrentMediaType(SourceReaderFirstStream.FIRST_VIDEO_STREAM, out var mediaVideo);

                var writerAttributes = MF.CreateAttributes(4);
                writerAttributes.SetBoolean(MFAttributesClsid.MF_SINK_WRITER_DISABLE_THROTTLING, true);
                // The ASF container type is the container difference from MfMp4Muxer.
                writerAttributes.SetGUID(MFAttributesClsid.MF_TRANSCODE_CONTAINERTYPE, MFTranscodeContainerType.ASF);
                writerAttributes.SetBoolean(MFAttributesClsid.MF_READWRITE_DISABLE_CONVERTERS, false);
                MF.CreateSinkWriterFromURL(output, writerAttributes, out var writer);

                try
                {
                    // Video and audio each get a stream index, and these are the only two indices
                    // the loop below writes.
                    writer.AddStream(mediaVideo, out var videoTargetIndex);
                    writer.SetInputMediaType(videoTargetIndex, mediaVideo, null);
                    writer.AddStream(mediaAudio, out var audioTargetIndex);
                    writer.SetInputMediaType(audioTargetIndex, mediaAudio, null);

                    writer.BeginWriting();

                    var composite = new CompositeReader(
                        videoReader, videoTargetIndex,
                        audioReader, audioTargetIndex
                        );
                    while (composite.Read(out var sampleStreamIndex, out var sample, out var sampleTimeStamp))
                    {
                        // A sample is written only when its index matches one of the two writer
                        // streams; any other index is skipped, but the sample is still released
                        // below.
                        if (sampleStreamIndex == videoTargetIndex)
                        {
                            writer.WriteSample(sampleStreamIndex, sample);
                        } 
                        else if (sampleStreamIndex == audioTargetIndex)
                        {
                            writer.WriteSample(sampleStreamIndex, sample);
                        }                        
                        // Released on every pass, whether or not it was written.
                        ComClass.SafeRelease(ref sample);
                    }

                    // -2 flushes all streams before Finalize_ completes the file.
                    writer.Flush(-2);
                    writer.Finalize_();
                }
                finally
                {
                    // 對於涉及 Media Foundation 物件的程式，不應該使用終結程式，因為在執行期間移轉終結程式佇列中的物件可能遭到損毀。
                    ComClass.SafeRelease(ref writer);
                    // Release order is writer, attributes, media types and then readers, all
                    // before the outer finally shuts Media Foundation down.
                    ComClass.SafeRelease(ref writerAttributes);
                    ComClass.SafeRelease(ref videoReaderAttributes);
                    ComClass.SafeRelease(ref audioReaderAttributes);

                    ComClass.SafeRelease(ref mediaVideo);
                    ComClass.SafeRelease(ref mediaAudio);
                    ComClass.SafeRelease(ref videoNativeType);
                    ComClass.SafeRelease(ref audioNativeType);
                    ComClass.SafeRelease(ref videoReader);
                    ComClass.SafeRelease(ref audioReader);
                }
            }
            finally
            {
                // Always runs, even when opening a reader or the writer failed.
                MF.Shutdown();
            }
        }
    }
}
