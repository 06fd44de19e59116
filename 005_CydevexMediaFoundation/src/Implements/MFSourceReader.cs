/*
 * Extension helpers over a Media Foundation source reader. They read the presentation duration,
 * look up native media types, and select or deselect streams. ReadSamples turns the blocking
 * one-sample read into a lazy sequence: each step of the enumeration issues one ReadSample and
 * logs the outcome. Every result that holds a sample is a COM reference the consumer must dispose.
 * Media type lookups swallow failures and return null, so callers test for null instead of
 * catching.
 */
using Microsoft.Extensions.Logging;
using NAudio.CoreAudioApi.Interfaces;
using NAudio.MediaFoundation;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NAudio.Utils;
using System;

namespace Cydevex.MediaFoundation.Implements
{
    internal static class MFSourceReader
    {
        private static readonly ILogger _logger = LogManager.GetLogger("MFSourceReader");
        /// <summary>
        /// Attribute key that GetDuration passes to GetPresentationAttribute on the media source.
        /// </summary>
        private static readonly Guid MF_PD_DURATION = new Guid(0x6c990d33, 0xbb8e, 0x477a, 0x85, 0x98, 0x0d, 0x5d, 0x96, 0xfc, 0xd8, 0x8a);

        /// <summary>
        /// Get Duration
        /// </summary>
        /// <param name="self">this</param>
        /// <returns>PresentationDuration</returns>
        public static long GetDuration(this IMFSourceReader self)
        {
            // The attribute is written into unmanaged memory sized for one PropVariant, then
            // copied back into a managed struct.
            var pv = Marshal.AllocHGlobal(MarshalHelpers.SizeOf<PropVariant>());

            try
            {
                self.GetPresentationAttribute(MediaFoundationInterop.MF_SOURCE_READER_MEDIASOURCE, MF_PD_DURATION, pv);
                var prop = MarshalHelpers.PtrToStructure<PropVariant>(pv);
                // Media Foundation reports presentation duration in 100-nanosecond units, so a 2.5
                // second file yields 25000000.
                return (long)prop.Value;
            }
            finally
            {
                // Clear runs before FreeHGlobal because it reads the buffer to free whatever the
                // PropVariant owns; reversing them would read freed memory.
                PropVariant.Clear(pv);
                Marshal.FreeHGlobal(pv);
            }
        }

        /// <summary>
        /// GetNativeMediaType
        /// </summary>
        /// <param name="sourceReader">this object</param>
        /// <param name="mediaTypeIndex">default: 0</param>
        /// <returns>the type of native media</returns>
        public static IMFMediaType FirstAudioNativeMediaType(this IMFSourceReader sourceReader, int mediaTypeIndex = 0)
        {
            // Any failure, including asking for an index past the last available type, is logged
            // and turned into null. Callers can therefore enumerate indexes 0, 1, 2 and so on
            // until null comes back.
            try
            {
                sourceReader.GetNativeMediaType(MediaFoundationInterop.MF_SOURCE_READER_FIRST_AUDIO_STREAM, mediaTypeIndex, out var mediaType);
                return mediaType;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "");

                return null;
            }
        }

        /// <summary>
        /// GetNativeMediaType
        /// </summary>
        /// <param name="sourceReader">this object</param>
        /// <param name="mediaTypeIndex">default: 0</param>
        /// <returns>the type of native media</returns>
        public static IMFMediaType FirstVideoNativeMediaType(this IMFSourceReader sourceReader, int mediaTypeIndex = 0)
        {
            // Same null-on-failure contract as the audio lookup, applied to the first video
            // stream.
            try
            {
                sourceReader.GetNativeMediaType(MediaFoundationInterop.MF_SOURCE_READER_FIRST_VIDEO_STREAM, mediaTypeIndex, out var mediaType);
                return mediaType;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "");

                return null;
            }
        }

        /// <summary>
        /// GetNativeMediaType
        /// </summary>
        /// <param name="sourceReader">this object</param>
        /// <param name="streamIndex">stream number to select</param>
        /// <param name="mediaTypeIndex">media type</param>
        /// <returns>the type of native media</returns>
        public static IMFMediaType NativeMediaType(this IMFSourceReader sourceReader, int streamIndex, int mediaTypeIndex = 0)
        {
            // Takes an explicit stream index instead of the first-audio or first-video constants,
            // with the same null-on-failure contract.
            try
            {
                sourceReader.GetNativeMediaType(streamIndex, mediaTypeIndex, out var mediaType);
                return mediaType;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "");

                return null;
            }
        }

        /// <summary>
        /// SetStreamSelection
        /// </summary>
        /// <param name="sourceReader">this object</param>
        /// <param name="streamIndex">stream index to select</param>
        public static void SelectStream(this IMFSourceReader sourceReader, int streamIndex)
        {
            sourceReader.SetStreamSelection(streamIndex, true);
        }

        /// <summary>
        /// SetStreamSelection
        /// </summary>
        /// <param name="sourceReader">this object</param>
        /// <param name="streamIndex">stream index to deselect</param>
        public static void DeselectStream(this IMFSourceReader sourceReader, int streamIndex)
        {
            sourceReader.SetStreamSelection(streamIndex, false);
        }

        /// <summary>
        /// ReadSample
        /// </summary>
        /// <param name="sourceReader">this object</param>
        /// <param name="streamIndex">index of the source reader stream</param>
        /// <param name="controlFlag">
        /// MF_SOURCE_READER_CONTROL_FLAG
        /// </param>
        /// <returns>the sample result</returns>
        public static ReadSampleResult ReadSample(this IMFSourceReader sourceReader, int streamIndex, int controlFlag)
        {
            // The reader writes back the stream it actually served, the status flags, the
            // timestamp and the sample, possibly null, through out parameters.
            sourceReader.ReadSample(
                streamIndex,
                controlFlag,
                out var actualIndex,
                out var flags,
                out var stamp,
                out var sample);

            // The requested index and control flag are kept next to the reported values so a
            // logged result shows both.
            return new ReadSampleResult(streamIndex, controlFlag, actualIndex, flags, stamp, sample);
        }

        /// <summary>
        /// ReadSamples
        /// </summary>
        /// <param name="sourceReader">this object</param>
        /// <param name="streamIndex">index of the source reader stream</param>
        /// <param name="controlFlag">controlFlag</param>
        /// <returns></returns>
        public static IEnumerable<ReadSampleResult> ReadSamples(this IMFSourceReader sourceReader, int streamIndex, int controlFlag)
        {
            // Nothing is read until the caller starts enumerating, and stopping the enumeration
            // early stops reading.
            while (true)
            {
                // read sample
                var result = ReadSample(sourceReader, streamIndex, controlFlag);
                _logger.LogTrace("{0}", result);

                // result flag is simple error
                if (result.Flag != MF_SOURCE_READER_FLAG.None)
                {
                    _logger.LogError("ReadSample Flag: {0}", result.Flag);
                    result.Dispose();
                    break;
                }

                // sample is null
                if (result.Sample == null)
                {
                    _logger.LogDebug("ReadSample Sample is null");
                    result.Dispose();
                    continue;
                }

                // Ownership passes to the consumer, which must dispose each yielded result to
                // release its sample.
                yield return result;
            }
        }

        /// <summary>
        /// ReleaseComObject
        /// </summary>
        /// <param name="sourceReader">this object</param>
        public static void ReleaseComObject(this IMFSourceReader sourceReader)
        {
            // Releases the runtime wrapper's reference; later calls through this reader fail.
            Marshal.ReleaseComObject(sourceReader);
        }
    }
}
