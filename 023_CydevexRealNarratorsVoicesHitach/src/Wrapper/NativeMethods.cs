/*
 * kernel32 module loading, through which the V3 and V4 DLL wrappers load the engine and look up its
 * exports (Windows only).
 */
using System;
using System.Runtime.InteropServices;

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper
{
    internal static class NativeMethods
    {
        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr LoadLibrary(string lpFileName);

        [DllImport("kernel32", CharSet = CharSet.Ansi, SetLastError = true, BestFitMapping = false)]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

        [DllImport("kernel32", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool FreeLibrary(IntPtr hModule);
    }
}
