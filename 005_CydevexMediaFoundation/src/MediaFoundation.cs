/*
 * Holds GUID values under Media Foundation attribute and container-type names as public static
 * readonly fields, so each is built once when the class is first touched and cannot be reassigned.
 */
using System;
using MediaFoundation;
using MediaFoundation.Misc;
using MediaFoundation.ReadWrite;
using Microsoft.Extensions.Logging;

namespace Cydevex.MediaFoundation
{
    /// <summary>
    /// Has only static members, so creating an instance gives access to nothing beyond what the
    /// type name already reaches.
    /// </summary>
    public class MediaFoundation
    {
        /// <summary>
        /// These five are built from numeric parts, and the four below are parsed from strings;
        /// both forms yield the same kind of Guid value.
        /// </summary>
        public static readonly Guid MF_READWRITE_DISABLE_CONVERTERS = new Guid(0x98D5B065u, 0x1374, 0x4847, 0x8D, 0x5D, 0x31, 0x52, 0x0F, 0xEE, 0x71, 0x56);
        public static readonly Guid MF_SINK_WRITER_DISABLE_THROTTLING = new Guid(0x08B845D8u, 0x2B74, 0x4AFE, 0x9D, 0x53, 0xBE, 0x16, 0xD2, 0xD5, 0xAE, 0x4F);
        public static readonly Guid MF_TRANSCODE_CONTAINERTYPE = new Guid(0x150FF23Fu, 0x4ABC, 0x478B, 0xAC, 0x4F, 0xE1, 0x91, 0x6F, 0xBA, 0x1C, 0xCA);

        public static readonly Guid MFTranscodeContainerType_MPEG4  = new Guid(0xDC6CD05Du, 0xB9D0, 0x40EF, 0xBD, 0x35, 0xFA, 0x62, 0x2C, 0x1A, 0xB2, 0x8A);
        public static readonly Guid MFTranscodeContainerType_ASF    = new Guid(0x430F6F6Eu, 0xB6BF, 0x4FC1, 0xA0, 0xBD, 0x9E, 0xE4, 0x6E, 0xEE, 0x2A, 0xFB);

        public static readonly Guid MF_MT_MPEG4_TRACK_TYPE = new Guid("54F486DD-9327-4F6D-80AB-6F709EBB4CCE");
        public static readonly Guid MF_MT_MPEG4_SAMPLE_DESCRIPTION = new Guid("261E9D83-9529-4B8F-A111-8B9C950A81A9");
        public static readonly Guid MF_MT_MPEG4_CURRENT_SAMPLE_ENTRY = new Guid("9AA7E155-B64A-4C1D-A500-455D600B6560");

        public static readonly Guid MF_MT_USER_DATA = new Guid("B6BC765F-4C3B-40A4-BD51-2535B66FE09D");
    }
}
