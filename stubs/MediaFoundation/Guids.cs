/*
 * Stand-in for the Media Foundation wrapper's GUID holders: only the names 005 uses. Where
 * NAudio.Wasapi has the same identifier it is taken from there; the others are left empty,
 * since no call of this stand-in reaches Media Foundation.
 */
using System;
using NAudio.MediaFoundation;

namespace MediaFoundation
{
    public static class MFMediaType
    {
        public static readonly Guid Audio = MediaTypes.MFMediaType_Audio;
        public static readonly Guid Video = MediaTypes.MFMediaType_Video;
        public static readonly Guid PCM = AudioSubtypes.MFAudioFormat_PCM;
        public static readonly Guid WMAudioV9 = AudioSubtypes.MFAudioFormat_WMAudioV9;
        /// <summary>
        /// Unassigned here, where the wrapper holds the YUY2 video subtype identifier, so the
        /// subtype of a real YUY2 media type would not match it.
        /// </summary>
        public static readonly Guid YUY2;
        public static readonly Guid WVC1;
    }

    public static class MFTranscodeContainerType
    {
        public static readonly Guid ASF = TranscodeContainerTypes.MFTranscodeContainerType_ASF;
        public static readonly Guid MPEG4 = TranscodeContainerTypes.MFTranscodeContainerType_MPEG4;
    }

    public static class MFAttributesClsid
    {
        public static readonly Guid MF_MT_MAJOR_TYPE = MediaFoundationAttributes.MF_MT_MAJOR_TYPE;
        public static readonly Guid MF_MT_SUBTYPE = MediaFoundationAttributes.MF_MT_SUBTYPE;
        public static readonly Guid MF_MT_AM_FORMAT_TYPE = MediaFoundationAttributes.MF_MT_AM_FORMAT_TYPE;
        public static readonly Guid MF_MT_FIXED_SIZE_SAMPLES = MediaFoundationAttributes.MF_MT_FIXED_SIZE_SAMPLES;
        public static readonly Guid MF_MT_ALL_SAMPLES_INDEPENDENT = MediaFoundationAttributes.MF_MT_ALL_SAMPLES_INDEPENDENT;
        public static readonly Guid MF_MT_AVG_BITRATE = MediaFoundationAttributes.MF_MT_AVG_BITRATE;
        public static readonly Guid MF_MT_COMPRESSED = MediaFoundationAttributes.MF_MT_COMPRESSED;
        public static readonly Guid MF_MT_AUDIO_NUM_CHANNELS = MediaFoundationAttributes.MF_MT_AUDIO_NUM_CHANNELS;
        public static readonly Guid MF_MT_AUDIO_SAMPLES_PER_SECOND = MediaFoundationAttributes.MF_MT_AUDIO_SAMPLES_PER_SECOND;
        public static readonly Guid MF_MT_AUDIO_BLOCK_ALIGNMENT = MediaFoundationAttributes.MF_MT_AUDIO_BLOCK_ALIGNMENT;
        public static readonly Guid MF_MT_AUDIO_AVG_BYTES_PER_SECOND = MediaFoundationAttributes.MF_MT_AUDIO_AVG_BYTES_PER_SECOND;
        public static readonly Guid MF_MT_AUDIO_BITS_PER_SAMPLE = MediaFoundationAttributes.MF_MT_AUDIO_BITS_PER_SAMPLE;
        public static readonly Guid MF_SINK_WRITER_DISABLE_THROTTLING = MediaFoundationAttributes.MF_SINK_WRITER_DISABLE_THROTTLING;
        public static readonly Guid MF_TRANSCODE_CONTAINERTYPE = MediaFoundationAttributes.MF_TRANSCODE_CONTAINERTYPE;
        public static readonly Guid MF_READWRITE_ENABLE_HARDWARE_TRANSFORMS = MediaFoundationAttributes.MF_READWRITE_ENABLE_HARDWARE_TRANSFORMS;
        /// <summary>
        /// This field and the ones below it keep their default value, unlike the wrapper's, which
        /// hold Media Foundation's attribute keys, so a lookup under one of them would not name the
        /// intended attribute.
        /// </summary>
        public static readonly Guid MF_READWRITE_DISABLE_CONVERTERS;
        public static readonly Guid MF_SOURCE_READER_ENABLE_TRANSCODE_ONLY_TRANSFORMS;
        public static readonly Guid MF_SOURCE_READER_ENABLE_ADVANCED_VIDEO_PROCESSING;
        public static readonly Guid MF_PD_ASF_DATA_START_OFFSET;
        public static readonly Guid MF_PD_ASF_DATA_LENGTH;
        public static readonly Guid MF_MT_FRAME_RATE;
        public static readonly Guid MF_MT_FRAME_SIZE;
        public static readonly Guid MF_MT_DEFAULT_STRIDE;
        public static readonly Guid MF_MT_INTERLACE_MODE;
        public static readonly Guid MF_MT_PIXEL_ASPECT_RATIO;
        public static readonly Guid MF_MT_SAMPLE_SIZE;
        public static readonly Guid MF_MT_AVG_BIT_ERROR_RATE;
    }
}
