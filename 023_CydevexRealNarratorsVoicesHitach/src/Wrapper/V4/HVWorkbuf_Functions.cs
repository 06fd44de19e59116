/*
 * Declares the delegate shapes for the engine's playback-control and voice-setting exports.
 * Settings come in Get/Set pairs: a Get writes its value into a caller-supplied ref int, a Set
 * takes the new value by value, and both return a HitVoiceV4Result whose code 0 means success. The
 * Ex family repeats the plain family with identical signatures but names separate exports. The
 * Param delegates at the end take times, or a kind and a level. HitVoiceV4Dll resolves every one
 * of these by its type name when it loads the library.
 */
using System.Runtime.InteropServices;

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V4
{
    /// <summary>
    /// retStatus is passed by reference, so C# requires the caller's variable to be definitely
    /// assigned first, for example int status = 0 followed by HVStatus(ref status).
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVStatus(ref int retStatus);

    /// <summary>
    /// HVAbort, HVPause, HVContinue and HVNext take no arguments. Their only output is the
    /// HitVoiceV4Result, so a failure shows up only through its code.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVAbort();

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVPause();

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVContinue();

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVNext();

    /// <summary>
    /// The same shape holds for every pair below. The Get writes one 32-bit int through ref, which
    /// covers -2147483648 to 2147483647, and the matching Set passes one int. No range is checked
    /// on this side, so an out-of-range value reaches the engine unchanged.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetKind(ref int retKind);

    /// <summary>
    /// kind is passed straight through, and nothing here maps it to named values, so callers supply
    /// the raw number.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetKind(int kind);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetSpeed(ref int retSpeed);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetSpeed(int speed);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetPitch(ref int retPitch);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetPitch(int pitch);

    /// <summary>
    /// The Get takes a ref int instead of returning the value because the native return slot
    /// already carries the HitVoiceV4Result status.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetVolume(ref int retVolume);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetVolume(int volume);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetFormat(ref int retFormat);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetFormat(int format);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetEmotion(ref int retEmotion);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetEmotion(int emotion);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetEffect(ref int retEffect);

    /// <summary>
    /// HVSetEffect takes a single int, while HVSetEffectParam near the end takes a kind and a
    /// level. They are separate exports, and nothing in this wrapper links the two.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetEffect(int effect);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetIntonation(ref int retIntonation);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetIntonation(int intonation);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetUnvoice(ref int retUnvoice);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetUnvoice(int unvoice);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetEndPause(ref int retEndPause);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetEndPause(int endPause);

    /// <summary>
    /// The Read pairs from here down to HVSetReadSign all share one shape. Each is a separate
    /// export, so a library that lacks one leaves only that property null in HitVoiceV4Dll.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadTime(ref int retReadTime);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadTime(int readTime);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadDate(ref int retReadDate);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadDate(int readDate);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadTel(ref int retReadTel);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadTel(int readTel);

    /// <summary>
    /// ReadMDate is a separate pair from ReadDate. Both pass one int, and each is resolved
    /// independently.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadMDate(ref int retReadMDate);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadMDate(int readMDate);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadDay(ref int retReadDay);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadDay(int readDay);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadAlpha(ref int retReadAlpha);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadAlpha(int readAlpha);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadNum(ref int retReadNum);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadNum(int readNum);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadSign(ref int retReadSign);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadSign(int readSign);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetDelimiter(ref int retDelimiter);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetDelimiter(int delimiter);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetNasal(ref int retNasal);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetNasal(int nasal);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetCommand(ref int retCommand);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetCommand(int command);

    /// <summary>
    /// HVGetFurigana and HVGetFurigana2 both name their parameter retFurigana, yet they are
    /// distinct delegate types bound by name to different exports. Swapping one for the other
    /// changes which native function is called.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetFurigana(ref int retFurigana);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetFurigana(int furigana);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetFurigana2(ref int retFurigana);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetFurigana2(int furigana);

    /// <summary>
    /// From here the Ex family mirrors the plain Get/Set pairs one for one, with the same parameter
    /// types. Delegate types with identical signatures are still not interchangeable in C#, so an
    /// HVGetKind instance cannot be assigned to an HVGetKindEx property.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetKindEx(ref int retKind);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetKindEx(int kind);

    /// <summary>
    /// Every Ex delegate is looked up under its own name, Ex suffix included. A library that
    /// exports only the plain names therefore leaves the Ex properties null while the plain ones
    /// still work.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetSpeedEx(ref int retSpeed);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetSpeedEx(int speed);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetPitchEx(ref int retPitch);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetPitchEx(int pitch);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetVolumeEx(ref int retVolume);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetVolumeEx(int volume);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetFormatEx(ref int retFormat);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetFormatEx(int format);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetEmotionEx(ref int retEmotion);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetEmotionEx(int emotion);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetEffectEx(ref int retEffect);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetEffectEx(int effect);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetIntonationEx(ref int retIntonation);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetIntonationEx(int intonation);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetUnvoiceEx(ref int retUnvoice);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetUnvoiceEx(int unvoice);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetEndPauseEx(ref int retEndPause);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetEndPauseEx(int endPause);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadTimeEx(ref int retReadTime);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadTimeEx(int readTime);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadDateEx(ref int retReadDate);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadDateEx(int readDate);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadTelEx(ref int retReadTel);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadTelEx(int readTel);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadMDateEx(ref int retReadMDate);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadMDateEx(int readMDate);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadDayEx(ref int retReadDay);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadDayEx(int readDay);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadAlphaEx(ref int retReadAlpha);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadAlphaEx(int readAlpha);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadNumEx(ref int retReadNum);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadNumEx(int readNum);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetReadSignEx(ref int retReadSign);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetReadSignEx(int readSign);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetDelimiterEx(ref int retDelimiter);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetDelimiterEx(int delimiter);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetNasalEx(ref int retNasal);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetNasalEx(int nasal);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetCommandEx(ref int retCommand);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetCommandEx(int command);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetFuriganaEx(ref int retFurigana);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetFuriganaEx(int furigana);

    /// <summary>
    /// The Ex family ends with this pair. The Param pairs that follow have no plain/Ex split.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetFurigana2Ex(ref int retFurigana);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetFurigana2Ex(int furigana);

    /// <summary>
    /// Each pause Param pair carries a time as one int in each direction. Nothing here converts the
    /// unit, so the value is whatever the engine uses.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetEndPauseParam(ref int retTime);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetEndPauseParam(int time);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetCmdPauseParam(ref int retTime);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetCmdPauseParam(int time);

    /// <summary>
    /// Unlike every other getter here, the level comes back through a ref sbyte, a signed 8-bit
    /// value from -128 to 127, and kind selects which effect is read. The marshaller passes a
    /// pointer to a single byte.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVGetEffectParam(int kind, ref sbyte retLevel);

    /// <summary>
    /// The setter takes level as a full int, so a level read through HVGetEffectParam widens
    /// without loss; for example, -5 stays -5. The reverse does not hold, because an int such as
    /// 200 does not fit in an sbyte.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate HitVoiceV4Result HVSetEffectParam(int kind, int level);
}
