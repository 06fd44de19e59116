/*
 * Declares the delegate shapes for the engine's playback-control and voice-setting exports.
 * Settings come in Get/Set pairs: a Get writes its value into an out parameter, a Set takes the new
 * value, and both return a HitVoiceV4Result whose code 0 means success. The Ex family repeats the
 * plain family for one thread (the thread number comes last). The V4 engine has no filter export.
 * HitVoiceV4Dll binds each one to its export through Marshal.GetDelegateForFunctionPointer. The
 * shapes follow the calls in HitVoiceV4Context and HitVoiceV4ThreadContext (Ansi strings, out
 * parameters, a thread number where the call is per thread).
 */
using System.Runtime.InteropServices;

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V4
{
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVStatus(int threadNumber, out int end, out HitVoiceV4Result status);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVAbort(int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVPause(int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVContinue(int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVNext(int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetKind(out int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetKind(int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetSpeed(out int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetSpeed(int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetPitch(out int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetPitch(int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetVolume(out int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetVolume(int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetFormat(out int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetFormat(int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetEmotion(out HitachiEmotion value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetEmotion(HitachiEmotion value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetEffect(out HitachiEffect value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetEffect(HitachiEffect value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetIntonation(out int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetIntonation(int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetUnvoice(out bool value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetUnvoice(bool value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetEndPause(out int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetEndPause(int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadTime(out bool value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadTime(bool value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadDate(out bool value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadDate(bool value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadTel(out bool value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadTel(bool value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadMDate(out bool value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadMDate(bool value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadDay(out bool value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadDay(bool value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadAlpha(out HitachiReadAlpha value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadAlpha(HitachiReadAlpha value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadNum(out HitachiReadNum value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadNum(HitachiReadNum value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadSign(int sjisCode, out int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadSign(int sjisCode, int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetDelimiter(int index, out int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetDelimiter(int index, int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetNasal(out bool value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetNasal(bool value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetCommand(out int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetCommand(int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetFurigana(out int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetFurigana(int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetFurigana2(out int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetFurigana2(int value);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetKindEx(out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetKindEx(int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetSpeedEx(out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetSpeedEx(int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetPitchEx(out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetPitchEx(int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetVolumeEx(out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetVolumeEx(int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetFormatEx(out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetFormatEx(int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetEmotionEx(out HitachiEmotion value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetEmotionEx(HitachiEmotion value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetEffectEx(out HitachiEffect value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetEffectEx(HitachiEffect value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetIntonationEx(out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetIntonationEx(int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetUnvoiceEx(out bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetUnvoiceEx(bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetEndPauseEx(out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetEndPauseEx(int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadTimeEx(out bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadTimeEx(bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadDateEx(out bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadDateEx(bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadTelEx(out bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadTelEx(bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadMDateEx(out bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadMDateEx(bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadDayEx(out bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadDayEx(bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadAlphaEx(out HitachiReadAlpha value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadAlphaEx(HitachiReadAlpha value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadNumEx(out HitachiReadNum value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadNumEx(HitachiReadNum value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadSignEx(int sjisCode, out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadSignEx(int sjisCode, int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetDelimiterEx(int index, out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetDelimiterEx(int index, int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetNasalEx(out bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetNasalEx(bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetCommandEx(out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetCommandEx(int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetFuriganaEx(out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetFuriganaEx(int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetFurigana2Ex(out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetFurigana2Ex(int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetEndPauseParam(int index, out int milliseconds);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetEndPauseParam(int index, int milliseconds);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetCmdPauseParam(int index, out int milliseconds);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetCmdPauseParam(int index, int milliseconds);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetEffectParam(int index, out int pause, out int width);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetEffectParam(int index, int pause, int width);
}
