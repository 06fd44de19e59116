/*
 * Declares the delegate shapes for the engine's user-dictionary exports: opening and closing a
 * dictionary file, and registering, deleting, getting, listing and counting entries. The Ex and
 * 2-series shapes with WordOption are in Dictionary.cs. HitVoiceV4Dll treats the five 2-series
 * exports as optional.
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
    internal delegate HitVoiceV4Result HVDicOpen(string dataFolderPath);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVDicClose(int save);

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVDicRegWord(string hyoki, string yomi, int accMae, int accAto);

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVDicDelWord(string hyoki);

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVDicGetWord(string hyoki, [Out] StringBuilder yomi, out int accMae, out int accAto);

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVDicListWord(int recNo, [Out] StringBuilder hyoki, [Out] StringBuilder yomi, out int accMae, out int accAto);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVDicGetCount(out int count);

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVDicGetWord2(string hyoki, [Out] StringBuilder yomi, out int accMae, out int accAto, out int kanagaki);

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVDicListWord2(int recNo, [Out] StringBuilder hyoki, [Out] StringBuilder yomi, out int accMae, out int accAto, out int kanagaki);
}
