/*
 * Typed view over an attribute store used to configure a sink writer. Each property reads or
 * writes one attribute directly on the COM object, and booleans are stored as 1 or 0. Disposing
 * releases the store whichever constructor built it, so wrapping an existing store transfers its
 * ownership here.
 */
using NAudio.MediaFoundation;
using System;

namespace Cydevex.MediaFoundation.Implements
{
    internal sealed class SinkWriterAttributes : IDisposable
    {
        /// <summary>
        /// The size is only the initial capacity of the new attribute store; more attributes can
        /// still be added.
        /// </summary>
        public SinkWriterAttributes(int initialSize = 4)
        {
            ComObject = MediaFoundationApi.CreateAttributes(initialSize);
        }

        /// <summary>
        /// The given store is adopted, not copied, and Dispose will release it.
        /// </summary>
        public SinkWriterAttributes(IMFAttributes attributes)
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
                // Any nonzero stored value reads as true, so a value of 2 written elsewhere is
                // reported as enabled.
                return nc != 0;
            }
            set => ComObject.SetUINT32(MediaFoundation.MF_READWRITE_DISABLE_CONVERTERS, value ? 1 : 0);
        }

        /// <summary>
        /// MF_SINK_WRITER_DISABLE_THROTTLING
        /// </summary>
        public bool DisableThrottling
        {
            get
            {
                ComObject.GetUINT32(MediaFoundation.MF_SINK_WRITER_DISABLE_THROTTLING, out var dt);
                return dt != 0;
            }
            // Setting true lets the writer accept samples without pacing them to real time.
            set => ComObject.SetUINT32(MediaFoundation.MF_SINK_WRITER_DISABLE_THROTTLING, value ? 1 : 0);
        }

        /// <summary>
        /// MF_TRANSCODE_CONTAINERTYPE
        /// </summary>
        public Guid ContainerType
        {
            get
            {
                ComObject.GetGUID(MediaFoundation.MF_TRANSCODE_CONTAINERTYPE, out var guid);
                return guid;
            }
            // Expects one of the Media Foundation transcode container type GUIDs.
            set => ComObject.SetGUID(MediaFoundation.MF_TRANSCODE_CONTAINERTYPE, value);
        }

        public void Dispose()
        {
            System.Runtime.InteropServices.Marshal.ReleaseComObject(ComObject);
        }
    }
}
