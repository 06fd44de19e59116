/*
 * Stand-in for the static device members of NAudio 1.x's WaveOut, which NAudio 2.2.1 keeps only in
 * NAudio.WinForms (not served). Only the members 014 calls, on NAudio.WinMM's winmm interop:
 * the number of output devices and the capabilities of one of them.
 */
using System.Runtime.InteropServices;

namespace NAudio.Wave
{
    public static class WaveOut
    {
        public static int DeviceCount => WaveInterop.waveOutGetNumDevs();

        public static WaveOutCapabilities GetCapabilities(int devNumber)
        {
            var caps = new WaveOutCapabilities();
            var size = Marshal.SizeOf(caps);
            MmException.Try(WaveInterop.waveOutGetDevCaps((System.IntPtr)devNumber, out caps, size), "waveOutGetDevCaps");
            return caps;
        }
    }
}
