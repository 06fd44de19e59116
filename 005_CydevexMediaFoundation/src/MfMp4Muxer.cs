/*
 * Packs the first video stream of one file and the first audio stream of another into a single
 * MPEG-4 file. Each source reader has converters disabled and keeps only the first stream of the
 * wanted kind. That stream's current media type is used as both the writer's stream type and its
 * input type, so samples pass through as delivered. A CompositeReader over both readers, each
 * paired with its writer stream index, yields samples until it returns false, and every COM object
 * is released before Media Foundation shuts down.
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
    /// 透過Microsoft Media Foundation，將video與audio封裝為MP4容器檔案，可以使用ISO BMFF(Stbc)
    /// </summary>
    public static class MfMp4Muxer
    {
        /// <summary>
        /// Initialized on first use of the class; LogManager.SetLoggerFactory must run before that.
        /// </summary>
        public static ILogger _logger = LogManager.GetLogger("MfMp4Muxer");

        /// <summary>
        /// 透過Microsoft Media Foundation，將video與audio封裝為MP4容器檔案，可以使用ISO BMFF(Stbc)
        /// </summary>
        public static void Mux(string video, string audio, string output)
        {
            // Audio is checked before video, so when both files are missing the exception names
            // the audio file.
            if (false == File.Exists(audio))
            {
                _logger.LogError("Input file {0} not available. ", audio);
                throw new FileNotFoundException(null, audio);
            }
            if (false == File.Exists(video))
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
                // With converters off, the reader delivers samples in the file's own format.
                audioReaderAttributes.SetBoolean(MFAttributesClsid.MF_READWRITE_DISABLE_CONVERTERS, true);
                MF.CreateSourceReaderFromURL(audio, audioReaderAttributes, out var audioReader);
                audioReader.GetNativeMediaType(unchecked((int)SourceReaderFirstStream.FIRST_AUDIO_STREAM), 0, out var audioNativeType);
                // -2 deselects every stream; the next line re-enables only the first audio stream.
                audioReader.SetStreamSelection(-2, false);
                audioReader.SetStreamSelection(unchecked((int)SourceReaderFirstStream.FIRST_AUDIO_STREAM), true);
                audioReader.GetCurrentMediaType(SourceReaderFirstStream.FIRST_AUDIO_STREAM, out var mediaAudio);

                var videoReaderAttributes = MF.CreateAttributes(8);
                videoReaderAttributes.SetBoolean(MFAttributesClsid.MF_READWRITE_DISABLE_CONVERTERS, true);
                MF.CreateSourceReaderFromURL(video, videoReaderAttributes, out var videoReader);
                videoReader.GetNativeMediaType(unchecked((int)SourceReaderFirstStream.FIRST_VIDEO_STREAM), 0, out var videoNativeType);
                videoReader.SetStreamSelection(-2, false);
                videoReader.SetStreamSelection(unchecked((int)SourceReaderFirstStream.FIRST_VIDEO_STREAM), true);
                // This type is passed unchanged to AddStream and SetInputMediaType below, so the
                // writer's input and output formats match.
                videoReader.GetCurrentMediaType(SourceReaderFirstStream.FIRST_VIDEO_STREAM, out var mediaVideo);

                var writerAttributes = MF.CreateAttributes(4);
                writerAttributes.SetBoolean(MFAttributesClsid.MF_SINK_WRITER_DISABLE_THROTTLING, true);
                writerAttributes.SetGUID(MFAttributesClsid.MF_TRANSCODE_CONTAINERTYPE, MFTranscodeContainerType.MPEG4);
                writerAttributes.SetBoolean(MFAttributesClsid.MF_READWRITE_DISABLE_CONVERTERS, true);
                MF.CreateSinkWriterFromURL(output, writerAttributes, out var writer);

                try
                {
                    // Video is added first and audio second, each with its own index; the
                    // composite reader below pairs each reader with one of these so every sample
                    // lands in its own stream.
                    writer.AddStream(mediaVideo, out var videoTargetIndex);
                    writer.SetInputMediaType(videoTargetIndex, mediaVideo, null);
                    writer.AddStream(mediaAudio, out var audioTargetIndex);
                    writer.SetInputMediaType(audioTargetIndex, mediaAudio, null);

                    writer.BeginWriting();
                    
                    // Each reader is paired with the writer stream index its samples belong to.
                    var composite = new CompositeReader(
                        videoReader, videoTargetIndex, 
                        audioReader, audioTargetIndex
                    );
                    while (composite.Read(out var sampleStreamIndex, out var sample, out var sampleTimeStamp))
                    {
                        writer.WriteSample(sampleStreamIndex, sample);
                        // Each sample is released right after it is written, so only one is held
                        // at a time.
                        ComClass.SafeRelease(ref sample);
                    }
                    
                    // -2 flushes all streams, and Finalize_ then completes the file.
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
                // Always runs, even when a reader or the writer failed to open.
                MF.Shutdown();
            }
        }

        
    }
}
