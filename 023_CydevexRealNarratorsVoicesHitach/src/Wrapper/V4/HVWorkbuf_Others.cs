/*
 * Declares the delegate shapes for the engine's version query, its log-file path get and set, and
 * its user-dictionary update export.
 */
using System.Runtime.InteropServices;

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V4
{
    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Unicode)]
    internal delegate HitVoiceV4Result HVVersion(ref int retVer);

    /// <summary>
    /// The caller supplies both the buffer and its length as an int. Because ushort arrays are
    /// blittable, the array is pinned and anything the engine writes into it is seen by the caller.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Unicode)]
    internal delegate HitVoiceV4Result HVGetLogFile(
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] ushort[] ptnFilePath, int iSize);

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Unicode)]
    internal delegate HitVoiceV4Result HVSetLogFile(
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2)] in ushort[] ptnFilePath);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVUpdateUserDic();
}
