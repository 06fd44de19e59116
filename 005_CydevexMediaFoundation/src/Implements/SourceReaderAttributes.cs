/*
 * Typed view over an attribute store used to configure a source reader. It exposes only the
 * converter switch, stored as 1 or 0. Disposing releases the store whether it was created here or
 * passed in.
 */
using NAudio.MediaFoundation;
using System;

namespace Cydevex.MediaFoundation.Implements
{
    internal sealed class SourceReaderAttributes : IDisposable
    {
        public SourceReaderAttributes(int initialSize = 4)
        {
            ComObject = MediaFoundationApi.CreateAttributes(initialSize);
        }

        public SourceReaderAttributes(IMFAttributes attributes)
        {
            ComObject = attributes;
        }

        /// <summary>
        /// ComObject
        /// </summary>
        public IMFAttributes ComObject { get; }

        /// <summary>
        /// MF_READWRITE_DISABLE_CONVERTERS
        /// </summary>
        public bool NoConversion
        {
            get
            {
                ComObject.GetUINT32(MediaFoundation.MF_READWRITE_DISABLE_CONVERTERS, out var nc);
                return nc != 0;
            }
            // True stops the reader from inserting decoders or converters, so requested output
            // types must match what the stream natively produces.
            set => ComObject.SetUINT32(MediaFoundation.MF_READWRITE_DISABLE_CONVERTERS, value ? 1 : 0);
        }

        public void Dispose()
        {
            System.Runtime.InteropServices.Marshal.ReleaseComObject(ComObject);
        }
    }
}
