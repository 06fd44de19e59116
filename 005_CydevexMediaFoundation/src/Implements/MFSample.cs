/*
 * Adds an extension that marks a sample as discontinuous by writing the Media Foundation
 * discontinuity attribute on it.
 */
using System;
using System.Runtime.InteropServices;
using MediaFoundation.ReadWrite;
using Microsoft.Extensions.Logging;
using NAudio.MediaFoundation;

namespace Cydevex.MediaFoundation.Implements
{
    static class MFSample
    {
        /// <summary>
        /// Initialized on first use of the class, so LogManager.SetLoggerFactory must run before
        /// SetDiscontinuity is first called.
        /// </summary>
        static readonly ILogger _logger = LogManager.GetLogger("MFSample");

        // {9CDF01D9-A0F0-43BA-B077-EAA06CBD728A}
        static readonly Guid MFSampleExtension_Discontinuity = new Guid(0x9cdf01d9, 0xa0f0, 0x43ba, 0xb0, 0x77, 0xea, 0xa0, 0x6c, 0xbd, 0x72, 0x8a);

        public static void SetDiscontinuity(this IMFSample sample, bool value)
        {
            // Stores 1 for true and 0 for false as a 32-bit attribute under the discontinuity key,
            // replacing any earlier value.
            sample.SetUINT32(MFSampleExtension_Discontinuity, (value == true) ? 1 : 0);
        }
    }
}
