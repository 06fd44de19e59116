/*
 * Declares stdcall function-pointer types that read and write an unmanaged library's three log
 * file paths, their three levels and a logswtime value.
 */
namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V4
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// The three path StringBuilders need enough capacity for the returned ANSI text, and the
    /// callee writes all four integers.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVGetLogFile(
        [Out] StringBuilder tracelogpath,
        [Out] StringBuilder errlogpath,
        [Out] StringBuilder intextlogpath,
        out int traceloglevel,
        out int errloglevel,
        out int intextloglevel,
        out int logswtime);

    /// <summary>
    /// Takes the same seven values that HVGetLogFile returns, passed in as ANSI strings and ints.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV4Result HVSetLogFile(
        [MarshalAs(UnmanagedType.LPStr)] string tracelogpath,
        [MarshalAs(UnmanagedType.LPStr)] string errlogpath,
        [MarshalAs(UnmanagedType.LPStr)] string intextlogpath,
        int traceloglevel,
        int errloglevel,
        int intextloglevel,
        int logswtime);
}
