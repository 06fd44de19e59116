/*
 * Stand-in for the Media Foundation wrapper (namespace MediaFoundation), which is not served.
 * A plain stand-in: only the calls 005 makes, and each of them fails as on a machine without
 * Media Foundation, so no wrapper object is ever handed out.
 */
using System;

namespace MediaFoundation
{
    public static class MF
    {
        private static Exception NotAvailable()
        {
            return new DllNotFoundException("Media Foundation (mfplat.dll) is not available on this machine.");
        }

        public static void Startup()
        {
            throw NotAvailable();
        }

        public static void Shutdown()
        {
            throw NotAvailable();
        }

        public static void CreateFile(string url, MFFileAccessMode accessMode, MFFileOpenMode openMode, MFFileFlags flags, out IMFByteStream byteStream)
        {
            throw NotAvailable();
        }

        public static IMFByteStream CreateFile(string url, MFFileAccessMode accessMode, MFFileOpenMode openMode, MFFileFlags flags)
        {
            throw NotAvailable();
        }

        public static IMFASFContentInfo CreateASFContentInfo()
        {
            throw NotAvailable();
        }

        public static IMFMediaBuffer CreateMemoryBuffer(int maxLength)
        {
            throw NotAvailable();
        }

        public static IMFASFSplitter CreateASFSplitter()
        {
            throw NotAvailable();
        }

        public static IMFASFProfile CreateASFProfile()
        {
            throw NotAvailable();
        }

        public static IMFASFMultiplexer CreateASFMultiplexer()
        {
            throw NotAvailable();
        }

        public static IMFAttributes CreateAttributes(int initialSize)
        {
            throw NotAvailable();
        }

        public static IMFMediaType CreateMediaType()
        {
            throw NotAvailable();
        }

        public static void CreateSourceReaderFromURL(string url, IMFAttributes attributes, out IMFSourceReader sourceReader)
        {
            throw NotAvailable();
        }

        public static void CreateSinkWriterFromURL(string url, IMFAttributes attributes, out IMFSinkWriter sinkWriter)
        {
            throw NotAvailable();
        }
    }

    public static class MFExtern
    {
        public static void MFGetAttributeSize(IMFMediaType mediaType, Guid key, out int width, out int height)
        {
            throw new DllNotFoundException("Media Foundation (mfplat.dll) is not available on this machine.");
        }
    }

    public static class ComClass
    {
        /// <summary>
        /// Drops the reference: nothing here is a COM object, since no call hands one out.
        /// </summary>
        public static void SafeRelease<T>(ref T obj) where T : class
        {
            obj = null;
        }
    }
}
