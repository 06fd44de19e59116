/*
 * Queries movie files through Media Foundation source readers. It reads a file's duration after
 * selecting its first video or audio stream, and it tests whether a file has any video or audio
 * stream. Each call starts Media Foundation, opens its own reader and releases that reader before
 * returning, so calls share no state. Durations are read as 100-nanosecond units, which match
 * TimeSpan ticks.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using NAudio.CoreAudioApi.Interfaces;
using NAudio.MediaFoundation;
using NAudio.Utils;

using Cydevex.RealNarrators.IO;

namespace Cydevex.RealNarrators.VideoSaving.AudioChannel
{
    static class MovieLength
    {
        public static TimeSpan GetMovieVideoLength(string file)
        {
            // Waits for other processes to release the file, trying timeouts of 1000, then 5000,
            // then 10000. The result of the last try is not checked, so reading goes ahead either
            // way.
            if (!FileShareHelper.WaitOtherProcessFileClose(file, 1000, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                if (!FileShareHelper.WaitOtherProcessFileClose(file, 5000, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    FileShareHelper.WaitOtherProcessFileClose(file, 10000, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                }
            }
            MediaFoundationApi.Startup();
            MediaFoundationInterop.MFCreateSourceReaderFromURL(file, null, out var reader);
            // All streams are deselected first, so only the first video stream stays selected when
            // the duration is read.
            reader.SetStreamSelection(MediaFoundationInterop.MF_SOURCE_READER_ALL_STREAMS, false);
            reader.SetStreamSelection(MediaFoundationInterop.MF_SOURCE_READER_FIRST_VIDEO_STREAM, true);
            // Unmanaged buffer that receives the PROPVARIANT holding the duration.
            var durationPtr = Marshal.AllocHGlobal(MarshalHelpers.SizeOf<PropVariant>());
            try
            {
                reader.GetPresentationAttribute(MediaFoundationInterop.MF_SOURCE_READER_MEDIASOURCE, MF_PD_DURATION, durationPtr);
                var duration = MarshalHelpers.PtrToStructure<PropVariant>(durationPtr);
                return TimeSpan.FromTicks((long)duration.Value);
            }
            finally
            {
                // Clear runs before FreeHGlobal because it reads the buffer to free what the
                // variant holds. The reader is released even if reading the duration throws.
                PropVariant.Clear(durationPtr);
                Marshal.FreeHGlobal(durationPtr);
                Marshal.ReleaseComObject(reader);
            }
        }

        /// <summary>
        /// Same as the video version, but it selects the first audio stream and does not wait for
        /// the file to be free.
        /// </summary>
        public static TimeSpan GetMovieAudioLength(string file)
        {
            MediaFoundationApi.Startup();
            MediaFoundationInterop.MFCreateSourceReaderFromURL(file, null, out var reader);
            reader.SetStreamSelection(MediaFoundationInterop.MF_SOURCE_READER_ALL_STREAMS, false);
            reader.SetStreamSelection(MediaFoundationInterop.MF_SOURCE_READER_FIRST_AUDIO_STREAM, true);
            var durationPtr = Marshal.AllocHGlobal(MarshalHelpers.SizeOf<PropVariant>());
            try
            {
                reader.GetPresentationAttribute(MediaFoundationInterop.MF_SOURCE_READER_MEDIASOURCE, MF_PD_DURATION, durationPtr);
                var duration = MarshalHelpers.PtrToStructure<PropVariant>(durationPtr);
                return TimeSpan.FromTicks((long)duration.Value);
            }
            finally
            {
                PropVariant.Clear(durationPtr);
                Marshal.FreeHGlobal(durationPtr);
                Marshal.ReleaseComObject(reader);
            }
        }

        public static bool HasVideo(string file)
        {
            MediaFoundationApi.Startup();
            MediaFoundationInterop.MFCreateSourceReaderFromURL(file, null, out var reader);
            try
            {
                // Any exception while reading the first video stream's native media type is taken
                // to mean the file has no video.
                reader.GetNativeMediaType(MediaFoundationInterop.MF_SOURCE_READER_FIRST_VIDEO_STREAM, 0, out var _);
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                Marshal.ReleaseComObject(reader);
            }
        }

        public static bool HasAudio(string file)
        {
            MediaFoundationApi.Startup();
            MediaFoundationInterop.MFCreateSourceReaderFromURL(file, null, out var reader);
            try
            {
                reader.GetNativeMediaType(MediaFoundationInterop.MF_SOURCE_READER_FIRST_AUDIO_STREAM, 0, out var _);
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                Marshal.ReleaseComObject(reader);
            }
        }

        /// <summary>
        /// Attribute key passed to GetPresentationAttribute to read the source's duration.
        /// </summary>
        private static readonly Guid MF_PD_DURATION = new Guid((uint)0x6c990d33, 0xbb8e, 0x477a, 0x85, 0x98, 0x0d, 0x5d, 0x96, 0xfc, 0xd8, 0x8a);
    }
}
