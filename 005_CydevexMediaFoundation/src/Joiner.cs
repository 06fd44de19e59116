/*
 * Combines a list of media files into one output through a sink writer, in an MPEG-4 container
 * (JoinMp4) or an ASF container (JoinAsf); the two methods differ only in the container type they
 * set. For each input path that exists, a source reader is opened with all streams selected. One
 * ReadSample call fetches a sample from whichever stream delivers first, and that sample goes to
 * the writer under the stream index the reader reported. Missing paths are skipped without a log,
 * a null array throws before Media Foundation starts, and any later failure is logged and
 * rethrown, with shutdown always run last.
 */
using System;
using System.IO;
using System.Linq;
using MediaFoundation;
using MediaFoundation.Interop;
using MediaFoundation.ReadWrite;
using Microsoft.Extensions.Logging;

namespace Cydevex.MediaFoundation
{
    public static class Joiner
    {
        /// <summary>
        /// Initialized on first use of the class; LogManager.SetLoggerFactory has to be called
        /// before that.
        /// </summary>
        public static ILogger _logger = LogManager.GetLogger("Joiner");

        public static void JoinMp4(string output, params string[] files)
        {
            if (null == files)
            {
                
                _logger.LogError("Input files is null. ");
                throw new ArgumentNullException(nameof(files));
            }
            // An existing output only produces an information log; the writer is still created on
            // that path.
            if (File.Exists(output))
            {
                _logger.LogInformation("output file {0} already exists.", output);
            }
            _logger.LogDebug("Input: {0} => Output: {1}", string.Join(", ", files), output);
            try
            {
                _logger.LogTrace("StartUp");
                MF.Startup();

                var attributes = MF.CreateAttributes(4);
                // Turning throttling off lets the writer accept samples as fast as they are
                // supplied, and turning converters off keeps it from inserting any format
                // conversion.
                attributes.SetBoolean(MFAttributesClsid.MF_SINK_WRITER_DISABLE_THROTTLING, true);
                attributes.SetGUID(MFAttributesClsid.MF_TRANSCODE_CONTAINERTYPE, MFTranscodeContainerType.MPEG4);
                attributes.SetBoolean(MFAttributesClsid.MF_READWRITE_DISABLE_CONVERTERS, true);
                
                MF.CreateSinkWriterFromURL(output, attributes, out var writer);
                ComClass.SafeRelease(ref attributes);
                try
                {
                foreach (var file in files)
                {
                    // Nonexistent entries are skipped, so an empty array, or one with no existing
                    // files, gives a writer that is finalized with no samples written.
                    if (File.Exists(file))
                    {
                        var attr = MF.CreateAttributes(8);
                        attr.SetBoolean(MFAttributesClsid.MF_READWRITE_DISABLE_CONVERTERS, true);
                        MF.CreateSourceReaderFromURL(file, attr, out var reader);
                        ComClass.SafeRelease(ref attr);
                        try
                        {
                            // -2 means all streams, so every stream in the file is selected.
                            reader.SetStreamSelection(-2, true);


                            reader.GetCurrentMediaType(SourceReaderFirstStream.FIRST_VIDEO_STREAM, out var mediaType);

                            // With -2 the reader returns the next sample from any selected stream
                            // and reports which one in streamIndex; that index is passed on to
                            // WriteSample.
                            reader.ReadSample(-2, MF_SOURCE_READER_CONTROL_FLAG.None, out var streamIndex, out var dwStreamFlags, out var timestamp, out var sample);
                            ComClass.SafeRelease(ref mediaType);
                            
                            try
                            {
                                writer.WriteSample(streamIndex, sample);
                            }
                            finally
                            {
                                // Released in finally so the sample is freed even when WriteSample
                                // throws.
                                ComClass.SafeRelease(ref sample);
                            }
                        }
                        finally
                        {
                            ComClass.SafeRelease(ref reader);
                        }
                    }                    
                }
                // The writer is finalized here only on success and released in any case; the
                // finally below still shuts Media Foundation down afterwards.
                writer.Finalize_();
                }
                finally
                {
                    ComClass.SafeRelease(ref writer);
                }
            }
            catch (Exception ex)
            {
                // Logged with an empty message so the exception itself carries the detail, and the
                // bare throw keeps the original stack trace.
                _logger.LogError(ex, "");
                throw;
            }
            finally
            {
                // Runs on success and failure alike.
                MF.Shutdown();
                _logger.LogTrace("ShutDown");
            }
        }

        /// <summary>
        /// MF_TRANSCODE_CONTAINERTYPE 如果是ASF就能合併成功
        /// </summary>
        public static void JoinAsf(string output, params string[] files)
        {
            if (null == files)
            {
                
                _logger.LogError("Input files is null. ");
                throw new ArgumentNullException(nameof(files));
            }
            if (File.Exists(output))
            {
                _logger.LogInformation("output file {0} already exists.", output);
            }
            _logger.LogDebug("Input: {0} => Output: {1}", string.Join(", ", files), output);
            try
            {
                _logger.LogTrace("StartUp");
                MF.Startup();

                var attributes = MF.CreateAttributes(4);
                attributes.SetBoolean(MFAttributesClsid.MF_SINK_WRITER_DISABLE_THROTTLING, true);
                // The only difference from JoinMp4 is that the container type is set to ASF.
                attributes.SetGUID(MFAttributesClsid.MF_TRANSCODE_CONTAINERTYPE, MFTranscodeContainerType.ASF);
                attributes.SetBoolean(MFAttributesClsid.MF_READWRITE_DISABLE_CONVERTERS, true);

                MF.CreateSinkWriterFromURL(output, attributes, out var writer);
                ComClass.SafeRelease(ref attributes);
                try
                {
                foreach (var file in files)
                {
                    if (File.Exists(file))
                    {
                        var attr = MF.CreateAttributes(8);
                        attr.SetBoolean(MFAttributesClsid.MF_READWRITE_DISABLE_CONVERTERS, true);
                        MF.CreateSourceReaderFromURL(file, attr, out var reader);
                        ComClass.SafeRelease(ref attr);
                        try
                        {
                            reader.SetStreamSelection(-2, true);
                            

                            reader.GetCurrentMediaType(SourceReaderFirstStream.FIRST_VIDEO_STREAM, out var mediaType);

                            // As in JoinMp4, one sample is read from whichever selected stream
                            // delivers first and written under the reported index.
                            reader.ReadSample(-2, MF_SOURCE_READER_CONTROL_FLAG.None, out var streamIndex, out var dwStreamFlags, out var timestamp, out var sample);
                            ComClass.SafeRelease(ref mediaType);
                            
                            try
                            {
                                writer.WriteSample(streamIndex, sample);
                            }
                            finally
                            {
                                ComClass.SafeRelease(ref sample);
                            }
                        }
                        finally
                        {
                            ComClass.SafeRelease(ref reader);
                        }
                    }                    
                }
                writer.Finalize_();
                }
                finally
                {
                    ComClass.SafeRelease(ref writer);
                }
            }
            catch (Exception ex)
            {
                // Logged with an empty message and rethrown with the original stack trace.
                _logger.LogError(ex, "");
                throw;
            }
            finally
            {
                MF.Shutdown();
                _logger.LogTrace("ShutDown");
            }
        }
    }
}
