/*
 * Declares the delegate shapes for the engine's version query and its user-dictionary update
 * export (the log-file exports are in Log.cs).
 */
using System.Runtime.InteropServices;

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V4
{
    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Unicode)]
    internal delegate HitVoiceV4Result HVVersion(ref int retVer);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVUpdateUserDic();
}
