/*
 * Stand-in for the Media Foundation wrapper's interfaces: only the members 005 calls. Nothing
 * implements them here, because the stand-in's MF calls never hand out an object.
 */
using System;

namespace MediaFoundation
{
    /// <summary>
    /// The wrapper's interfaces carry ComImport and an interface GUID, but none in this file does,
    /// so no COM object could be cast to one. The native IMFByteStream takes a buffer pointer in
    /// Read and Write, so the byte-array overloads here have no counterpart there.
    /// </summary>
    public interface IMFByteStream
    {
        void SetCurrentPosition(long position);
        void Read(IntPtr buffer, int count, out int read);
        void Read(byte[] buffer, int offset, int count, out int read);
        void Write(IntPtr buffer, int count, out int written);
        void Write(byte[] buffer, int offset, int count, out int written);
    }

    public interface IMFMediaBuffer
    {
        void Lock(out IntPtr buffer, out int maxLength, out int currentLength);
        void Unlock();
        void SetCurrentLength(int length);
    }

    public interface IMFSample
    {
        HResult GetSampleTime(out long sampleTime);
        HResult GetSampleDuration(out long sampleDuration);
        void ConvertToContiguousBuffer(out IMFMediaBuffer buffer);
    }

    public interface IMFAttributes
    {
        void SetBoolean(Guid key, bool value);
        void SetGUID(Guid key, Guid value);
    }

    public interface IMFMediaType : IMFAttributes
    {
        void GetUINT64(Guid key, out long value);
        void GetUINT32(Guid key, out int value);
        void GetGUID(Guid key, out Guid value);
        void GetBoolean(Guid key, out bool value);
        void SetUINT32(Guid key, int value);
        void SetUINT64(Guid key, long value);
    }

    public interface IMFPresentationDescriptor
    {
        void GetUINT64(Guid key, out long value);
    }

    public interface IMFASFContentInfo
    {
        void GetProfile(out IMFASFProfile profile);
        void GetHeaderSize(IMFMediaBuffer buffer, out long headerSize);
        void ParseHeader(IMFMediaBuffer buffer, long offset);
        void SetProfile(IMFASFProfile profile);
        void GenerateHeader(IMFMediaBuffer buffer, out int headerSize);
        void GeneratePresentationDescriptor(out IMFPresentationDescriptor descriptor);
    }

    public interface IMFASFProfile
    {
        void GetStreamCount(out int count);
        void GetStream(int index, out short streamNumber, out IMFASFStreamConfig stream);
        void GetMutualExclusionCount(out int count);
        void RemoveMutualExclusion(int index);
        void SetStream(IMFASFStreamConfig stream);
        void GetCount(out int count);
        void GetItemByIndex(int index, out Guid key, out object value);
    }

    public interface IMFASFStreamConfig
    {
        void GetStreamType(out Guid streamType);
        void GetPayloadExtensionCount(out short count);
        void GetMediaType(out IMFMediaType mediaType);
        void Clone(out IMFASFStreamConfig clone);
        void SetStreamNumber(short streamNumber);
        void GetCount(out int count);
        void GetItemByIndex(int index, out Guid key, out object value);
    }

    public interface IMFASFSplitter
    {
        void Initialize(IMFASFContentInfo contentInfo);
        void SelectStreams(short[] streamNumbers, short count);
        void Flush();
        void GetNextSample(out ASFStatusFlags status, out short streamNumber, out IMFSample sample);
        void ParseData(IMFMediaBuffer buffer, int offset, int length);
    }

    public interface IMFASFMultiplexer
    {
        void Initialize(IMFASFContentInfo contentInfo);
        void SetFlags(MFASFMultiplexerFlags flags);
        void ProcessSample(short streamNumber, IMFSample sample, long timestampAdjust);
        void Flush();
        void End(IMFASFContentInfo contentInfo);
        void GetNextPacket(out ASFStatusFlags status, out IMFSample packet);
    }

    public interface IMFSourceReader
    {
        void GetNativeMediaType(int streamIndex, int mediaTypeIndex, out IMFMediaType mediaType);
        void SetStreamSelection(int streamIndex, bool selected);
        void SetCurrentMediaType(SourceReaderFirstStream stream, IMFMediaType mediaType);
        void GetCurrentMediaType(SourceReaderFirstStream stream, out IMFMediaType mediaType);
        /// <summary>
        /// The timestamp comes out as a TimeSpan here, while the native ReadSample gives a LONGLONG
        /// count of 100-nanosecond units.
        /// </summary>
        void ReadSample(SourceReaderStreams stream, MF_SOURCE_READER_CONTROL_FLAG control, out int actualStreamIndex, out MF_SOURCE_READER_FLAG flags, out TimeSpan timestamp, out IMFSample sample);
        void ReadSample(int streamIndex, MF_SOURCE_READER_CONTROL_FLAG control, out int actualStreamIndex, out MF_SOURCE_READER_FLAG flags, out TimeSpan timestamp, out IMFSample sample);
    }

    public interface IMFSinkWriter
    {
        void AddStream(IMFMediaType mediaType, out int streamIndex);
        void SetInputMediaType(int streamIndex, IMFMediaType mediaType, IMFAttributes encodingParameters);
        void BeginWriting();
        void WriteSample(int streamIndex, IMFSample sample);
        void SendStreamTick(int streamIndex, TimeSpan timestamp);
        void Flush(int streamIndex);
        void Finalize_();
    }
}
