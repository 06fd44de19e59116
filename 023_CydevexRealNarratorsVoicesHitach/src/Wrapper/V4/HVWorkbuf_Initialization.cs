/*
 * Declares the delegate shapes for the engine's setup, teardown, preset and output exports.
 * HitVoiceV4Dll binds each one to its export through Marshal.GetDelegateForFunctionPointer. The
 * shapes follow the calls in HitVoiceV4Context and HitVoiceV4ThreadContext (Ansi strings, out
 * parameters, a thread number where the call is per thread).
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

#pragma warning disable CA1401 // P/Invokes は COM で表示する必要があります

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V4
{
    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVWorkBufSize(string dataFolderPath, int threadCount, int maxStrLength, out int bufferSize);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVInitLib(IntPtr buffer);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVTermLib();

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVTextPreset(int threadNumber, string text);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVWaveOut(int threadNumber, [Out] byte[] buffer, int bufferSize, out int size, out int end);

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVTalk(int threadNumber, string text, int mode);

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVWaveFile(int threadNumber, string text, string waveFile, int mode);
}
