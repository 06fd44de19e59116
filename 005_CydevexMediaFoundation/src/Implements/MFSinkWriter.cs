/*
 * Exposes two sink writer calls as extension methods. Adding a stream hands back the new stream's
 * index as the return value instead of through an out parameter. Releasing drops the runtime's
 * reference to the COM object, so the writer must not be touched afterwards.
 */
using Microsoft.Extensions.Logging;
using NAudio.MediaFoundation;
using System.Runtime.InteropServices;

namespace Cydevex.MediaFoundation.Implements
{
    internal static class MFSinkWriter
    {
        private static readonly ILogger _logger = LogManager.GetLogger("MFSinkWriter");

        /// <summary>
        /// AddStream
        /// </summary>
        /// <param name="self">this object</param>
        /// <param name="outMediaType">MediaType</param>
        /// <returns>Stream Number</returns>
        public static int AddStream(this IMFSinkWriter self, IMFMediaType outMediaType)
        {
            // The index written here is the one later calls on the writer use to address this
            // stream.
            self.AddStream(outMediaType, out var streamIndex);
            return streamIndex;
        }

        /// <summary>
        /// ReleaseComObject
        /// </summary>
        /// <param name="self">this object</param>
        public static void ReleaseComObject(this IMFSinkWriter self)
        {
            System.Runtime.InteropServices.Marshal.ReleaseComObject(self);
        }
    }
}
