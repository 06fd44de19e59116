/*
 * Declares the delegate shapes for the engine's symbol-input exports.
 * HitVoiceV4Dll binds each one to its export through Marshal.GetDelegateForFunctionPointer. The
 * shapes follow the calls in HitVoiceV4Context and HitVoiceV4ThreadContext (Ansi strings, out
 * parameters, a thread number where the call is per thread).
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V4
{
    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVSymPreset(int threadNumber, string sym);

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVTalkSym(int threadNumber, string sym, int mode);

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVWaveFileSym(int threadNumber, string sym, string waveFile, int mode);

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVMakeSym(int threadNumber, string text, [Out] StringBuilder sym, int size);

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVCheckSym(int threadNumber, string sym);
}
