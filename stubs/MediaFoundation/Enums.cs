/*
 * Stand-in for the Media Foundation wrapper's enumerations: only the members 005 names.
 * The three placeholder classes give the sub-namespaces 005 imports something to hold.
 */
using System;

namespace MediaFoundation
{
    /// <summary>
    /// Only S_OK is defined here, while the wrapper's HResult also names the failure codes, so any
    /// other result shows as a bare number.
    /// </summary>
    public enum HResult
    {
        S_OK = 0
    }

    [Flags]
    public enum ASFStatusFlags
    {
        Incomplete = 1
    }

    public enum MFASFMultiplexerFlags
    {
        AutoAdjustBitrate = 1
    }

    public enum MFFileAccessMode
    {
        Read = 1,
        ReadWrite = 3
    }

    public enum MFFileOpenMode
    {
        FailIfNotExist = 0,
        DeleteIfExist = 4
    }

    public enum MFFileFlags
    {
        None = 0
    }

    public enum SourceReaderStreams
    {
        AllStreams = -2,
        AudioFirstStream = -3,
        VideoFirstStream = -4
    }

    public enum SourceReaderFirstStream
    {
        FIRST_VIDEO_STREAM = -4,
        FIRST_AUDIO_STREAM = -3,
        VideoFirstStream = -4
    }

    public enum SinkWriterStream
    {
        AllStreams = -1
    }

    public enum MF_SOURCE_READER_CONTROL_FLAG
    {
        None = 0,
        Drain = 1
    }

    [Flags]
    public enum MF_SOURCE_READER_FLAG
    {
        None = 0,
        Error = 1,
        EndOfStream = 2,
        NewStream = 4,
        NativeMediaTypeChanged = 0x10,
        CurrentMediaTypeChanged = 0x20,
        StreamTick = 0x100,
        AllEffectsRemoved = 0x200
    }
}

namespace MediaFoundation.Interop
{
    internal static class Placeholder
    {
    }
}

namespace MediaFoundation.ReadWrite
{
    internal static class Placeholder
    {
    }
}

namespace MediaFoundation.Misc
{
    internal static class Placeholder
    {
    }
}
