/*
 * Copies one stream of a media file, chosen by index, into a new output file. The input's native
 * media type for that stream serves as both the writer's stream type and its input type, and each
 * sample read is written straight through. Media Foundation is started before any work and shut
 * down in finally, even when a step throws.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Extensions.Logging;
using NAudio.MediaFoundation;
using Cydevex.MediaFoundation.Implements;

namespace Cydevex.MediaFoundation
{
    public static class Extractor
    {
        /// <summary>
        /// Initialized on first use of the class, so LogManager.SetLoggerFactory must have been
        /// called before then or the type initializer throws.
        /// </summary>
        public static ILogger _logger = LogManager.GetLogger("Extractor");

        public static void GetStream(string input, string output, int streamIndex)
        {
            if (!File.Exists(input))
            {
                _logger.LogError("Input file {0} not available. ", input);
                throw new FileNotFoundException(null, input);
            }

            // An existing output file only produces an information log; the method goes on and
            // creates the writer on that same path.
            if(File.Exists(output))
            {
                _logger.LogInformation("output file {0} already exists.", output);
            }
            _logger.LogDebug("Input: {0} Stream Index: {1} => Output: {2}", input, streamIndex, output);

            IMFSourceReader reader = null;
            IMFSinkWriter writer = null;
            try
            {
                _logger.LogTrace("StartUp");
                MediaFoundationApi.Startup();

                var attributes = new SourceReaderAttributes(4);

                MediaFoundationInterop.MFCreateSourceReaderFromURL(input, attributes.ComObject, out reader);

                var mediaType = MFSourceReader.NativeMediaType(reader, streamIndex, 0);

                // -2 addresses all streams, so every stream is turned off first and only the
                // requested one is turned back on; the reader then delivers samples for that
                // stream alone.
                MFSourceReader.DeselectStream(reader, -2);
                MFSourceReader.SelectStream(reader, streamIndex);


                var sinkAttributes = new SinkWriterAttributes(4);

                MediaFoundationInterop.MFCreateSinkWriterFromURL(output, null, sinkAttributes.ComObject, out writer);

                var sinkStreamIndex = MFSinkWriter.AddStream(writer, mediaType);

                writer.SetInputMediaType(sinkStreamIndex, mediaType, null);

                writer.BeginWriting();

                foreach (var result in MFSourceReader.ReadSamples(reader, streamIndex, 0))
                {
                    // Each read result is disposed right after its sample is written, so only one
                    // is held at a time.
                    using (result)
                    {
                        writer.WriteSample(sinkStreamIndex, result.Sample);
                    }
                }

                // Completes the output after the last sample has been written.
                writer.DoFinalize();
            }
            finally
            {
                if (writer != null) Marshal.ReleaseComObject(writer);
                if (reader != null) Marshal.ReleaseComObject(reader);
                MediaFoundationApi.Shutdown();
                _logger.LogTrace("ShutDown");
            }
        }
    }
}
