/*
 * Declares stdcall function-pointer types for an unmanaged dictionary API. Three of them register
 * a word from two null-terminated ANSI strings plus integer and option arguments. The other two
 * read back the word stored at a record number into buffers the caller supplies.
 */
namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V4
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;
    using ErrorCode = System.Int32;
    using HINSHI = System.Int32;
    using RECNO = System.Int32;
    using KANAGAKI = System.Int32;
    using System.Diagnostics.CodeAnalysis;
    using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;

    /// <summary>
    /// Unlike the Ex variants, this one takes two accent integers in place of a hinshi and a
    /// WordOption.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVDicRegWord2(
        [MarshalAs(UnmanagedType.LPStr)] string hyoki,
        [MarshalAs(UnmanagedType.LPStr)] string yomi,
        int accmae,
        int accato,
        int kanagaki);

    /// <summary>
    /// Because WordOption is marked [In], it is copied to native code and any changes the callee
    /// makes are not copied back.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVDicRegWordEx(
        [MarshalAs(UnmanagedType.LPStr)] string hyoki,
        [MarshalAs(UnmanagedType.LPStr)] string yomi,
        int hinshi,
        [In] WordOption wordOption);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVDicRegWordEx2(
        [MarshalAs(UnmanagedType.LPStr)] string hyoki,
        [MarshalAs(UnmanagedType.LPStr)] string yomi,
        int hinshi,
        [In] WordOption wordOption,
        int kanagaki);

    /// <summary>
    /// Each StringBuilder must be created with enough capacity beforehand, because the marshaller
    /// gives native code a buffer of that size and copies the text back afterwards; the callee
    /// writes hinshi.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVDicListWordEx(
        RECNO recno,
        [Out] StringBuilder hyoki,
        [Out] StringBuilder yomi,
        out HINSHI hinshi,
        [Out] WordOption wordOption);

    /// <summary>
    /// Same contract as HVDicListWordEx, with kanagaki returned as an extra out value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVDicListWordEx2(
        RECNO recno,
        [Out] StringBuilder hyoki,
        [Out] StringBuilder yomi,
        out HINSHI hinshi,
        [Out] WordOption wordOption,
        out KANAGAKI kanagaki);
}
