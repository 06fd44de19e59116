/*
 * Declares the delegate shapes for the engine's symbol-input exports. These take arrays of 16-bit
 * unsigned units rather than strings, and HitVoiceV4Dll binds each one by its export name.
 */
using System;
using System.Runtime.InteropServices;

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V4
{
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSymPreset(
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] ref ushort[] symbol, int size, ref int retSize);

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Unicode)]
    internal delegate HitVoiceV4Result HVTalkSym(
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] in ushort[] symbol);

    /// <summary>
    /// Because of CharSet.Unicode, filePath is marshalled as a wide UTF-16 string.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Unicode)]
    internal delegate HitVoiceV4Result HVWaveFileSym(
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] in ushort[] symbol, string filePath);

    /// <summary>
    /// The size argument is an IntPtr, so its width follows the process: 4 bytes in a 32-bit
    /// process and 8 in a 64-bit one.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Unicode)]
    internal delegate HitVoiceV4Result HVMakeSym(
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] in ushort[] text, IntPtr size);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVCheckSym(
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] in ushort[] symbol, IntPtr size);
}
