/*
 * The delegate shapes of the V3 engine's exports, which HitVoiceV3Dll binds by name. They follow
 * the calls in HitVoiceV3Context, HitVoiceV3ThreadContext and HitVoiceV3DictionaryOperationContext:
 * Ansi strings, a thread number first for the per-thread calls and last for the Ex settings, and
 * out parameters for values the engine hands back. HVSetLogFile is declared in Structs.cs.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V3
{
    /// <summary>
    /// StdCall has the engine clear its own arguments from the stack; on 32-bit a shape that
    /// differs from its export in convention or arguments unbalances the stack, so each delegate
    /// here must match exactly. CharSet.Ansi sends dataFolderPath in the system ANSI code page, so
    /// characters outside it will not reach the engine intact. The size comes back only through the
    /// out parameter; the return value carries the result code.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVWorkBufSize(string dataFolderPath, int threadCount, int maxStrLength, out int bufferSize);

    /// <summary>
    /// The buffer crosses as a raw pointer: the marshaller neither allocates, copies nor frees it,
    /// so the caller owns that memory and its lifetime. HVWorkBufSize is the shape here that
    /// reports a buffer size.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVInitLib(IntPtr buffer);

    /// <summary>
    /// No arguments and no thread number; only the result code comes back.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVTermLib();

    /// <summary>
    /// Every delegate here that takes a string or StringBuilder declares CharSet.Ansi, so text such
    /// as this goes out in the ANSI code page, not UTF-16.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVTextPreset(int threadNumber, string text);

    /// <summary>
    /// The engine receives a pointer and bufferSize, nothing about the array's own length, so
    /// bufferSize should not exceed it; [Out] marks the array as filled by the engine. size and end
    /// come back as plain ints.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVWaveOut(int threadNumber, [Out] byte[] buffer, int bufferSize, out int size, out int end);

    /// <summary>
    /// mode is a bare int with no enum over it, so any value reaches the engine unchecked.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVTalk(int threadNumber, string text, int mode);

    /// <summary>
    /// Two ANSI strings, the text and the target file path, so a path outside the ANSI code page
    /// will not reach the engine intact.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVWaveFile(int threadNumber, string text, string waveFile, int mode);

    /// <summary>
    /// The Sym shapes mirror HVTextPreset, HVTalk and HVWaveFile with a symbol string in place of
    /// text; Symbol.EnsureEol in the helpers appends the line end such a string must carry.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVSymPreset(int threadNumber, string sym);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVTalkSym(int threadNumber, string sym, int mode);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVWaveFileSym(int threadNumber, string sym, string waveFile, int mode);

    /// <summary>
    /// The marshaller hands the engine a native buffer sized from the builder's capacity and copies
    /// the text back afterwards, so the builder needs a capacity of at least size before the call.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVMakeSym(int threadNumber, string text, [Out] StringBuilder sym, int size);

    /// <summary>
    /// Takes the symbol string only; nothing is written back beyond the result code.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVCheckSym(int threadNumber, string sym);

    /// <summary>
    /// status is typed as HitVoiceV3Result, so the status the engine writes reads through the same
    /// enum as the call's own result; end comes back as an int.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVStatus(int threadNumber, out int end, out HitVoiceV3Result status);

    /// <summary>
    /// Abort, Pause, Continue and Next share this shape: the thread number alone, the result code
    /// back.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVAbort(int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVPause(int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVContinue(int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVNext(int threadNumber);

    /// <summary>
    /// From here to HVSetFurigana2 the pairs take no thread number: each getter hands its value
    /// back through out and each setter takes it by value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetKind(out int value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetKind(int value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetSpeed(out int value);

    /// <summary>
    /// The speed goes through as a raw int; the extensions pass the setting's speed through
    /// HitachiValueFixer.FixSpeedValue before storing it on the context.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetSpeed(int value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetPitch(out int value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetPitch(int value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetVolume(out int value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetVolume(int value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetFormat(out int value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetFormat(int value);

    /// <summary>
    /// Enum values cross as the enum's underlying integer, so the numbers defined in HitachiEmotion
    /// are exactly what the engine reads and writes.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetEmotion(out HitachiEmotion value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetEmotion(HitachiEmotion value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetEffect(out HitachiEffect value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetEffect(HitachiEffect value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetIntonation(out int value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetIntonation(int value);

    /// <summary>
    /// bool without MarshalAs marshals as a 4-byte Win32 BOOL: true goes out as 1, and any nonzero
    /// value the engine writes reads back as true.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetUnvoice(out bool value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetUnvoice(bool value);

    /// <summary>
    /// This is one end pause value; HVGetEndPauseParam and HVSetEndPauseParam further down take an
    /// index and milliseconds instead.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetEndPause(out int value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetEndPause(int value);

    /// <summary>
    /// ReadTime through ReadDay are BOOL flags in the same 4-byte form as Unvoice.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetReadTime(out bool value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetReadTime(bool value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetReadDate(out bool value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetReadDate(bool value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetReadTel(out bool value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetReadTel(bool value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetReadMDate(out bool value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetReadMDate(bool value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetReadDay(out bool value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetReadDay(bool value);

    /// <summary>
    /// HitachiReadAlpha and HitachiReadNum cross as their underlying integers, like HitachiEmotion.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetReadAlpha(out HitachiReadAlpha value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetReadAlpha(HitachiReadAlpha value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetReadNum(out HitachiReadNum value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetReadNum(HitachiReadNum value);

    /// <summary>
    /// sjisCode is a character's Shift_JIS code as Helper.GetSJisCharCode builds it, e.g. bytes
    /// 0x81 and 0x40 give 0x8140 = 33088; value is an int here, not a BOOL.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetReadSign(int sjisCode, out int value);

    /// <summary>
    /// One sign code per call; no form takes a list of signs.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetReadSign(int sjisCode, int value);

    /// <summary>
    /// index is the engine's delimiter index; HitachiDelimitersHelper.IndexToHitachiDelimiters maps
    /// it to the flag 1 &lt;&lt; index, so index 0 gives 1 and index 7 gives 128.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetDelimiter(int index, out int value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetDelimiter(int index, int value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetFilter(out bool value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetFilter(bool value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetNasal(out bool value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetNasal(bool value);

    /// <summary>
    /// Command, Furigana and Furigana2 are plain ints; none of them, nor Format, is set by
    /// ApplySettings.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetCommand(out int value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetCommand(int value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetFurigana(out int value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetFurigana(int value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetFurigana2(out int value);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetFurigana2(int value);

    /// <summary>
    /// Ex shapes put the thread number last, after the value, the reverse of HVTextPreset; where
    /// the value is also an int, swapped arguments still compile and reach the engine with the
    /// wrong meaning.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetKindEx(out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetKindEx(int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetSpeedEx(out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetSpeedEx(int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetPitchEx(out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetPitchEx(int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetVolumeEx(out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetVolumeEx(int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetFormatEx(out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetFormatEx(int value, int threadNumber);

    /// <summary>
    /// Enum and BOOL values in the Ex forms cross as in the forms without a thread number; only the
    /// trailing int is added.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetEmotionEx(out HitachiEmotion value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetEmotionEx(HitachiEmotion value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetEffectEx(out HitachiEffect value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetEffectEx(HitachiEffect value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetIntonationEx(out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetIntonationEx(int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetUnvoiceEx(out bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetUnvoiceEx(bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetEndPauseEx(out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetEndPauseEx(int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetReadTimeEx(out bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetReadTimeEx(bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetReadDateEx(out bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetReadDateEx(bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetReadTelEx(out bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetReadTelEx(bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetReadMDateEx(out bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetReadMDateEx(bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetReadDayEx(out bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetReadDayEx(bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetReadAlphaEx(out HitachiReadAlpha value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetReadAlphaEx(HitachiReadAlpha value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetReadNumEx(out HitachiReadNum value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetReadNumEx(HitachiReadNum value, int threadNumber);

    /// <summary>
    /// The code stays first and the value second, with the thread number last, so this takes three
    /// ints in a row.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetReadSignEx(int sjisCode, out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetReadSignEx(int sjisCode, int value, int threadNumber);

    /// <summary>
    /// Three ints again, delimiter index, value and thread number, which only their order tells
    /// apart.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetDelimiterEx(int index, out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetDelimiterEx(int index, int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetFilterEx(out bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetFilterEx(bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetNasalEx(out bool value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetNasalEx(bool value, int threadNumber);

    /// <summary>
    /// The Command and Furigana Ex forms end the per-thread setters; the calls below go by index or
    /// act on the dictionary.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetCommandEx(out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetCommandEx(int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetFuriganaEx(out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetFuriganaEx(int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetFurigana2Ex(out int value, int threadNumber);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetFurigana2Ex(int value, int threadNumber);

    /// <summary>
    /// Takes an index and a time in milliseconds and no thread number; the getter hands the time
    /// back through out.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetEndPauseParam(int index, out int milliseconds);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetEndPauseParam(int index, int milliseconds);

    /// <summary>
    /// Same shape as the end pause pair, for the command pause values.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetCmdPauseParam(int index, out int milliseconds);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetCmdPauseParam(int index, int milliseconds);

    /// <summary>
    /// Two outputs for one index: pause and width come back together, and the setter takes both at
    /// once.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVGetEffectParam(int index, out int pause, out int width);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVSetEffectParam(int index, int pause, int width);

    /// <summary>
    /// The dictionary calls take no thread number; this one opens by data folder path, sent in ANSI
    /// like the other strings.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVDicOpen(string dataFolderPath);

    /// <summary>
    /// save crosses as a plain int, not the BOOL form used by the flags above.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVDicClose(int save);

    /// <summary>
    /// hyoki and yomi go out in ANSI, so a word or reading outside that code page will not reach
    /// the dictionary intact; accMae and accAto are plain ints.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVDicRegWord(string hyoki, string yomi, int accMae, int accAto);

    /// <summary>
    /// A word is named by hyoki alone for deletion.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVDicDelWord(string hyoki);

    /// <summary>
    /// yomi is a builder the engine writes into with no size argument, so its capacity must be set
    /// before the call.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVDicGetWord(string hyoki, [Out] StringBuilder yomi, out int accMae, out int accAto);

    /// <summary>
    /// recNo picks a record; hyoki and yomi both need capacity set beforehand, as no size goes with
    /// them.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVDicListWord(int recNo, [Out] StringBuilder hyoki, [Out] StringBuilder yomi, out int accMae, out int accAto);

    /// <summary>
    /// The count comes back only through out.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVDicGetCount(out int count);

    /// <summary>
    /// [In] marks wordOption as sent to the engine only; anything the engine writes into it is not
    /// copied back.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVDicRegWordEx(string hyoki, string yomi, int hinshi, [In] WordOption wordOption);

    /// <summary>
    /// wordOption is marked [Out] for the engine to fill, hinshi comes back through out, and both
    /// builders need capacity beforehand.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVDicListWordEx(int recNo, [Out] StringBuilder hyoki, [Out] StringBuilder yomi, out int hinshi, [Out] WordOption wordOption);

    /// <summary>
    /// The 2 forms add kanagaki as a trailing int to the RegWord, GetWord and ListWord shapes.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVDicRegWord2(string hyoki, string yomi, int accMae, int accAto, int kanagaki);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVDicGetWord2(string hyoki, [Out] StringBuilder yomi, out int accMae, out int accAto, out int kanagaki);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVDicListWord2(int recNo, [Out] StringBuilder hyoki, [Out] StringBuilder yomi, out int accMae, out int accAto, out int kanagaki);

    /// <summary>
    /// HitVoiceContextExtensions.RegWordsEx2 registers a list with one kanagaki value shared by
    /// every entry, calling the context's RegWordEx2 once per entry.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVDicRegWordEx2(string hyoki, string yomi, int hinshi, [In] WordOption wordOption, int kanagaki);

    /// <summary>
    /// Like HVDicListWordEx, with kanagaki handed back as one more out int.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVDicListWordEx2(int recNo, [Out] StringBuilder hyoki, [Out] StringBuilder yomi, out int hinshi, [Out] WordOption wordOption, out int kanagaki);

    /// <summary>
    /// The version arrives as one int through out.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVVersion(out int version);

    /// <summary>
    /// Three builders for paths, each needing capacity before the call since no size is passed,
    /// then four ints through out.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVGetLogFile([Out] StringBuilder tracelogpath, [Out] StringBuilder errlogpath, [Out] StringBuilder intextlogpath, out int traceloglevel, out int errloglevel, out int intextloglevel, out int logswtime);

    /// <summary>
    /// Takes nothing and returns only the result code.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate HitVoiceV3Result HVUpdateUserDic();
}
