/*
 * Declares the delegate shapes for the engine's setup, teardown, preset and output exports.
 * HitVoiceV4Dll binds each one to its export through Marshal.GetDelegateForFunctionPointer, so a
 * signature here has to match the native one for the arguments to arrive intact. All of them use
 * the Winapi convention, which is the platform default and means stdcall on 32-bit Windows.
 */
using System;
using System.Runtime.InteropServices;

#pragma warning disable CA1401 // P/Invokes は COM で表示する必要があります

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V4
{
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVWorkBufSize(ref int wBufSize);

    /// <summary>
    /// dwBufSize is a uint, but HVWorkBufSize reports its size through an int, so passing one to
    /// the other needs a cast. A negative int such as -1 would become 4294967295.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVInitLib(ref int retSize, IntPtr wBuf, uint dwBufSize);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVTermLib();

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVTextPreset(
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] ref ushort[] symbol, int size, ref int retSize);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVWaveOut(
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] in ushort[] phoneme, int size);

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Unicode)]
    internal delegate HitVoiceV4Result HVTalk(
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] in ushort[] text, int size);

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Unicode)]
    internal delegate HitVoiceV4Result HVWaveFile(
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] in ushort[] text, int size, string filePath);
}
