/*
 * Loads the engine library from a given path and resolves each of its exports by name into a typed
 * delegate, exposed as a get-only property that callers invoke directly. All loading happens in
 * the constructor: the module handle comes first, and then every lookup runs against it. A missing
 * export is logged and leaves its property null instead of failing construction. After the five
 * 2-series dictionary lookups, HVDic2Supported records whether all of them were found. The handle
 * is released once, by Dispose or by the finalizer, and the delegates must not be called after
 * that.
 */
using Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V4;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using NLog;

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V4
{
    /// <summary>
    /// Each instance loads and later frees its own handle. A second instance on the same path calls
    /// NativeMethods.LoadLibrary again instead of sharing the first instance's handle.
    /// </summary>
    internal class HitVoiceV4Dll : IDisposable
    {

        /// <summary>
        /// Logger for GetHitVoiceFuncton, which is static and so cannot reach _logger. Both loggers
        /// take the class name from GetCurrentClassLogger.
        /// </summary>
        private static readonly ILogger staticLogger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Instance logger, used only for the HVDic2Supported report in the constructor.
        /// </summary>
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// dllPath is handed unchanged to NativeMethods.LoadLibrary, and only a returned handle of
        /// IntPtr.Zero counts as a load failure.
        /// </summary>
        public HitVoiceV4Dll(string dllPath)
        {
            // The handle has to exist before any lookup, because every GetHitVoiceFuncton call
            // below passes it.
            hModule = NativeMethods.LoadLibrary(dllPath);
            if (hModule == IntPtr.Zero)
            {
                // No lookup has run yet when this throws, so no export errors have been logged and
                // no properties are set.
                throw new ArgumentException();
            }

            // Each lookup passes nameof the property, which is also the delegate type's name and
            // the export name requested. Renaming a property or a delegate type therefore changes
            // which export is looked up, and a name with no match yields a logged error and a null
            // property.
            HVWorkBufSize = GetHitVoiceFuncton<HVWorkBufSize>(hModule, nameof(HVWorkBufSize));
            // HVInitLib and HVTermLib are only exposed here; this class never calls them.
            // Initializing and terminating the engine is left to the caller.
            HVInitLib = GetHitVoiceFuncton<HVInitLib>(hModule, nameof(HVInitLib));
            HVTermLib = GetHitVoiceFuncton<HVTermLib>(hModule, nameof(HVTermLib));
            HVTextPreset = GetHitVoiceFuncton<HVTextPreset>(hModule, nameof(HVTextPreset));
            HVWaveOut = GetHitVoiceFuncton<HVWaveOut>(hModule, nameof(HVWaveOut));
            HVTalk = GetHitVoiceFuncton<HVTalk>(hModule, nameof(HVTalk));
            HVWaveFile = GetHitVoiceFuncton<HVWaveFile>(hModule, nameof(HVWaveFile));

            // A missing export does not stop the constructor, because every remaining lookup still
            // runs. A library that lacks several functions logs one error for each missing name.
            HVSymPreset = GetHitVoiceFuncton<HVSymPreset>(hModule, nameof(HVSymPreset));
            HVTalkSym = GetHitVoiceFuncton<HVTalkSym>(hModule, nameof(HVTalkSym));
            HVWaveFileSym = GetHitVoiceFuncton<HVWaveFileSym>(hModule, nameof(HVWaveFileSym));
            HVMakeSym = GetHitVoiceFuncton<HVMakeSym>(hModule, nameof(HVMakeSym));
            HVCheckSym = GetHitVoiceFuncton<HVCheckSym>(hModule, nameof(HVCheckSym));
            HVStatus = GetHitVoiceFuncton<HVStatus>(hModule, nameof(HVStatus));
            HVAbort = GetHitVoiceFuncton<HVAbort>(hModule, nameof(HVAbort));
            HVPause = GetHitVoiceFuncton<HVPause>(hModule, nameof(HVPause));
            HVContinue = GetHitVoiceFuncton<HVContinue>(hModule, nameof(HVContinue));
            HVNext = GetHitVoiceFuncton<HVNext>(hModule, nameof(HVNext));
            HVGetKind = GetHitVoiceFuncton<HVGetKind>(hModule, nameof(HVGetKind));
            HVSetKind = GetHitVoiceFuncton<HVSetKind>(hModule, nameof(HVSetKind));
            HVGetSpeed = GetHitVoiceFuncton<HVGetSpeed>(hModule, nameof(HVGetSpeed));
            HVSetSpeed = GetHitVoiceFuncton<HVSetSpeed>(hModule, nameof(HVSetSpeed));
            HVGetPitch = GetHitVoiceFuncton<HVGetPitch>(hModule, nameof(HVGetPitch));
            HVSetPitch = GetHitVoiceFuncton<HVSetPitch>(hModule, nameof(HVSetPitch));
            HVGetVolume = GetHitVoiceFuncton<HVGetVolume>(hModule, nameof(HVGetVolume));
            HVSetVolume = GetHitVoiceFuncton<HVSetVolume>(hModule, nameof(HVSetVolume));
            HVGetFormat = GetHitVoiceFuncton<HVGetFormat>(hModule, nameof(HVGetFormat));
            HVSetFormat = GetHitVoiceFuncton<HVSetFormat>(hModule, nameof(HVSetFormat));
            HVGetEmotion = GetHitVoiceFuncton<HVGetEmotion>(hModule, nameof(HVGetEmotion));
            HVSetEmotion = GetHitVoiceFuncton<HVSetEmotion>(hModule, nameof(HVSetEmotion));
            HVGetEffect = GetHitVoiceFuncton<HVGetEffect>(hModule, nameof(HVGetEffect));
            HVSetEffect = GetHitVoiceFuncton<HVSetEffect>(hModule, nameof(HVSetEffect));
            HVGetIntonation = GetHitVoiceFuncton<HVGetIntonation>(hModule, nameof(HVGetIntonation));
            HVSetIntonation = GetHitVoiceFuncton<HVSetIntonation>(hModule, nameof(HVSetIntonation));
            HVGetUnvoice = GetHitVoiceFuncton<HVGetUnvoice>(hModule, nameof(HVGetUnvoice));
            HVSetUnvoice = GetHitVoiceFuncton<HVSetUnvoice>(hModule, nameof(HVSetUnvoice));
            HVGetEndPause = GetHitVoiceFuncton<HVGetEndPause>(hModule, nameof(HVGetEndPause));
            HVSetEndPause = GetHitVoiceFuncton<HVSetEndPause>(hModule, nameof(HVSetEndPause));
            HVGetReadTime = GetHitVoiceFuncton<HVGetReadTime>(hModule, nameof(HVGetReadTime));
            HVSetReadTime = GetHitVoiceFuncton<HVSetReadTime>(hModule, nameof(HVSetReadTime));
            HVGetReadDate = GetHitVoiceFuncton<HVGetReadDate>(hModule, nameof(HVGetReadDate));
            HVSetReadDate = GetHitVoiceFuncton<HVSetReadDate>(hModule, nameof(HVSetReadDate));
            HVGetReadTel = GetHitVoiceFuncton<HVGetReadTel>(hModule, nameof(HVGetReadTel));
            HVSetReadTel = GetHitVoiceFuncton<HVSetReadTel>(hModule, nameof(HVSetReadTel));
            HVGetReadMDate = GetHitVoiceFuncton<HVGetReadMDate>(hModule, nameof(HVGetReadMDate));
            HVSetReadMDate = GetHitVoiceFuncton<HVSetReadMDate>(hModule, nameof(HVSetReadMDate));
            HVGetReadDay = GetHitVoiceFuncton<HVGetReadDay>(hModule, nameof(HVGetReadDay));
            HVSetReadDay = GetHitVoiceFuncton<HVSetReadDay>(hModule, nameof(HVSetReadDay));
            HVGetReadAlpha = GetHitVoiceFuncton<HVGetReadAlpha>(hModule, nameof(HVGetReadAlpha));
            HVSetReadAlpha = GetHitVoiceFuncton<HVSetReadAlpha>(hModule, nameof(HVSetReadAlpha));
            HVGetReadNum = GetHitVoiceFuncton<HVGetReadNum>(hModule, nameof(HVGetReadNum));
            HVSetReadNum = GetHitVoiceFuncton<HVSetReadNum>(hModule, nameof(HVSetReadNum));
            HVGetReadSign = GetHitVoiceFuncton<HVGetReadSign>(hModule, nameof(HVGetReadSign));
            HVSetReadSign = GetHitVoiceFuncton<HVSetReadSign>(hModule, nameof(HVSetReadSign));
            HVGetDelimiter = GetHitVoiceFuncton<HVGetDelimiter>(hModule, nameof(HVGetDelimiter));
            HVSetDelimiter = GetHitVoiceFuncton<HVSetDelimiter>(hModule, nameof(HVSetDelimiter));
            HVGetNasal = GetHitVoiceFuncton<HVGetNasal>(hModule, nameof(HVGetNasal));
            HVSetNasal = GetHitVoiceFuncton<HVSetNasal>(hModule, nameof(HVSetNasal));
            HVGetCommand = GetHitVoiceFuncton<HVGetCommand>(hModule, nameof(HVGetCommand));
            HVSetCommand = GetHitVoiceFuncton<HVSetCommand>(hModule, nameof(HVSetCommand));
            HVGetFurigana = GetHitVoiceFuncton<HVGetFurigana>(hModule, nameof(HVGetFurigana));
            HVSetFurigana = GetHitVoiceFuncton<HVSetFurigana>(hModule, nameof(HVSetFurigana));
            HVGetFurigana2 = GetHitVoiceFuncton<HVGetFurigana2>(hModule, nameof(HVGetFurigana2));
            HVSetFurigana2 = GetHitVoiceFuncton<HVSetFurigana2>(hModule, nameof(HVSetFurigana2));
            // The Ex lookups use names with the Ex suffix. The plain and Ex properties therefore
            // come from distinct exports, and either can be present without the other.
            HVGetKindEx = GetHitVoiceFuncton<HVGetKindEx>(hModule, nameof(HVGetKindEx));
            HVSetKindEx = GetHitVoiceFuncton<HVSetKindEx>(hModule, nameof(HVSetKindEx));
            HVGetSpeedEx = GetHitVoiceFuncton<HVGetSpeedEx>(hModule, nameof(HVGetSpeedEx));
            HVSetSpeedEx = GetHitVoiceFuncton<HVSetSpeedEx>(hModule, nameof(HVSetSpeedEx));
            HVGetPitchEx = GetHitVoiceFuncton<HVGetPitchEx>(hModule, nameof(HVGetPitchEx));
            HVSetPitchEx = GetHitVoiceFuncton<HVSetPitchEx>(hModule, nameof(HVSetPitchEx));
            HVGetVolumeEx = GetHitVoiceFuncton<HVGetVolumeEx>(hModule, nameof(HVGetVolumeEx));
            HVSetVolumeEx = GetHitVoiceFuncton<HVSetVolumeEx>(hModule, nameof(HVSetVolumeEx));
            HVGetFormatEx = GetHitVoiceFuncton<HVGetFormatEx>(hModule, nameof(HVGetFormatEx));
            HVSetFormatEx = GetHitVoiceFuncton<HVSetFormatEx>(hModule, nameof(HVSetFormatEx));
            HVGetEmotionEx = GetHitVoiceFuncton<HVGetEmotionEx>(hModule, nameof(HVGetEmotionEx));
            HVSetEmotionEx = GetHitVoiceFuncton<HVSetEmotionEx>(hModule, nameof(HVSetEmotionEx));
            HVGetEffectEx = GetHitVoiceFuncton<HVGetEffectEx>(hModule, nameof(HVGetEffectEx));
            HVSetEffectEx = GetHitVoiceFuncton<HVSetEffectEx>(hModule, nameof(HVSetEffectEx));
            HVGetIntonationEx = GetHitVoiceFuncton<HVGetIntonationEx>(hModule, nameof(HVGetIntonationEx));
            HVSetIntonationEx = GetHitVoiceFuncton<HVSetIntonationEx>(hModule, nameof(HVSetIntonationEx));
            HVGetUnvoiceEx = GetHitVoiceFuncton<HVGetUnvoiceEx>(hModule, nameof(HVGetUnvoiceEx));
            HVSetUnvoiceEx = GetHitVoiceFuncton<HVSetUnvoiceEx>(hModule, nameof(HVSetUnvoiceEx));
            HVGetEndPauseEx = GetHitVoiceFuncton<HVGetEndPauseEx>(hModule, nameof(HVGetEndPauseEx));
            HVSetEndPauseEx = GetHitVoiceFuncton<HVSetEndPauseEx>(hModule, nameof(HVSetEndPauseEx));
            HVGetReadTimeEx = GetHitVoiceFuncton<HVGetReadTimeEx>(hModule, nameof(HVGetReadTimeEx));
            HVSetReadTimeEx = GetHitVoiceFuncton<HVSetReadTimeEx>(hModule, nameof(HVSetReadTimeEx));
            HVGetReadDateEx = GetHitVoiceFuncton<HVGetReadDateEx>(hModule, nameof(HVGetReadDateEx));
            HVSetReadDateEx = GetHitVoiceFuncton<HVSetReadDateEx>(hModule, nameof(HVSetReadDateEx));
            HVGetReadTelEx = GetHitVoiceFuncton<HVGetReadTelEx>(hModule, nameof(HVGetReadTelEx));
            HVSetReadTelEx = GetHitVoiceFuncton<HVSetReadTelEx>(hModule, nameof(HVSetReadTelEx));
            HVGetReadMDateEx = GetHitVoiceFuncton<HVGetReadMDateEx>(hModule, nameof(HVGetReadMDateEx));
            HVSetReadMDateEx = GetHitVoiceFuncton<HVSetReadMDateEx>(hModule, nameof(HVSetReadMDateEx));
            HVGetReadDayEx = GetHitVoiceFuncton<HVGetReadDayEx>(hModule, nameof(HVGetReadDayEx));
            HVSetReadDayEx = GetHitVoiceFuncton<HVSetReadDayEx>(hModule, nameof(HVSetReadDayEx));
            HVGetReadAlphaEx = GetHitVoiceFuncton<HVGetReadAlphaEx>(hModule, nameof(HVGetReadAlphaEx));
            HVSetReadAlphaEx = GetHitVoiceFuncton<HVSetReadAlphaEx>(hModule, nameof(HVSetReadAlphaEx));
            HVGetReadNumEx = GetHitVoiceFuncton<HVGetReadNumEx>(hModule, nameof(HVGetReadNumEx));
            HVSetReadNumEx = GetHitVoiceFuncton<HVSetReadNumEx>(hModule, nameof(HVSetReadNumEx));
            HVGetReadSignEx = GetHitVoiceFuncton<HVGetReadSignEx>(hModule, nameof(HVGetReadSignEx));
            HVSetReadSignEx = GetHitVoiceFuncton<HVSetReadSignEx>(hModule, nameof(HVSetReadSignEx));
            HVGetDelimiterEx = GetHitVoiceFuncton<HVGetDelimiterEx>(hModule, nameof(HVGetDelimiterEx));
            HVSetDelimiterEx = GetHitVoiceFuncton<HVSetDelimiterEx>(hModule, nameof(HVSetDelimiterEx));
            HVGetNasalEx = GetHitVoiceFuncton<HVGetNasalEx>(hModule, nameof(HVGetNasalEx));
            HVSetNasalEx = GetHitVoiceFuncton<HVSetNasalEx>(hModule, nameof(HVSetNasalEx));
            HVGetCommandEx = GetHitVoiceFuncton<HVGetCommandEx>(hModule, nameof(HVGetCommandEx));
            HVSetCommandEx = GetHitVoiceFuncton<HVSetCommandEx>(hModule, nameof(HVSetCommandEx));
            HVGetFuriganaEx = GetHitVoiceFuncton<HVGetFuriganaEx>(hModule, nameof(HVGetFuriganaEx));
            HVSetFuriganaEx = GetHitVoiceFuncton<HVSetFuriganaEx>(hModule, nameof(HVSetFuriganaEx));
            HVGetFurigana2Ex = GetHitVoiceFuncton<HVGetFurigana2Ex>(hModule, nameof(HVGetFurigana2Ex));
            HVSetFurigana2Ex = GetHitVoiceFuncton<HVSetFurigana2Ex>(hModule, nameof(HVSetFurigana2Ex));
            // The Param lookups close the settings group. HVGetEffectParam is the only delegate
            // here whose output is an sbyte rather than an int.
            HVGetEndPauseParam = GetHitVoiceFuncton<HVGetEndPauseParam>(hModule, nameof(HVGetEndPauseParam));
            HVSetEndPauseParam = GetHitVoiceFuncton<HVSetEndPauseParam>(hModule, nameof(HVSetEndPauseParam));
            HVGetCmdPauseParam = GetHitVoiceFuncton<HVGetCmdPauseParam>(hModule, nameof(HVGetCmdPauseParam));
            HVSetCmdPauseParam = GetHitVoiceFuncton<HVSetCmdPauseParam>(hModule, nameof(HVSetCmdPauseParam));
            HVGetEffectParam = GetHitVoiceFuncton<HVGetEffectParam>(hModule, nameof(HVGetEffectParam));
            HVSetEffectParam = GetHitVoiceFuncton<HVSetEffectParam>(hModule, nameof(HVSetEffectParam));

            // The older dictionary exports are stored in non-nullable properties and play no part
            // in HVDic2Supported. Their absence shows only in the log and as a null property.
            HVDicOpen = GetHitVoiceFuncton<HVDicOpen>(hModule, nameof(HVDicOpen));
            HVDicClose = GetHitVoiceFuncton<HVDicClose>(hModule, nameof(HVDicClose));
            HVDicRegWord = GetHitVoiceFuncton<HVDicRegWord>(hModule, nameof(HVDicRegWord));
            HVDicDelWord = GetHitVoiceFuncton<HVDicDelWord>(hModule, nameof(HVDicDelWord));
            HVDicGetWord = GetHitVoiceFuncton<HVDicGetWord>(hModule, nameof(HVDicGetWord));
            HVDicListWord = GetHitVoiceFuncton<HVDicListWord>(hModule, nameof(HVDicListWord));
            HVDicGetCount = GetHitVoiceFuncton<HVDicGetCount>(hModule, nameof(HVDicGetCount));
            HVDicRegWordEx = GetHitVoiceFuncton<HVDicRegWordEx>(hModule, nameof(HVDicRegWordEx));
            HVDicListWordEx = GetHitVoiceFuncton<HVDicListWordEx>(hModule, nameof(HVDicListWordEx));

            // These five are the only properties declared nullable, so the compiler's nullable
            // analysis warns when one of them is invoked without a null check.
            HVDicRegWord2 = GetHitVoiceFuncton<HVDicRegWord2>(hModule, nameof(HVDicRegWord2));
            HVDicGetWord2 = GetHitVoiceFuncton<HVDicGetWord2>(hModule, nameof(HVDicGetWord2));
            HVDicListWord2 = GetHitVoiceFuncton<HVDicListWord2>(hModule, nameof(HVDicListWord2));
            HVDicRegWordEx2 = GetHitVoiceFuncton<HVDicRegWordEx2>(hModule, nameof(HVDicRegWordEx2));
            HVDicListWordEx2 = GetHitVoiceFuncton<HVDicListWordEx2>(hModule, nameof(HVDicListWordEx2));
            // 1つでも null だったらサポートしていない
            HVDic2Supported = new Delegate?[]
            {
                HVDicRegWord2,
                HVDicGetWord2,
                HVDicListWord2,
                HVDicRegWordEx2,
                HVDicListWordEx2,
            }.All(d => d != null);
            // For example, if HVDicListWordEx2 alone is missing, GetHitVoiceFuncton has already
            // logged "Function: HVDicListWordEx2 not found.", All meets one null and yields false,
            // and this Info entry ends in False. With all five found, the entry ends in True.
            _logger.Info("HVDic2系関数のサポート: {0}", HVDic2Supported);

            // These four come after the 2-series check and are not part of it, so their presence
            // never affects HVDic2Supported.
            HVVersion = GetHitVoiceFuncton<HVVersion>(hModule, nameof(HVVersion));
            HVGetLogFile = GetHitVoiceFuncton<HVGetLogFile>(hModule, nameof(HVGetLogFile));
            HVSetLogFile = GetHitVoiceFuncton<HVSetLogFile>(hModule, nameof(HVSetLogFile));
            HVUpdateUserDic = GetHitVoiceFuncton<HVUpdateUserDic>(hModule, nameof(HVUpdateUserDic));
        }

        /// <summary>
        /// Module handle from NativeMethods.LoadLibrary. It is non-zero from successful
        /// construction until Dispose or finalization sets it back to IntPtr.Zero, and every
        /// delegate below was resolved from it.
        /// </summary>
        IntPtr hModule;

        /// <summary>
        /// True only when all five 2-series lookups returned a delegate. It is computed once in the
        /// constructor and never updated.
        /// </summary>
        public bool HVDic2Supported { get; }

        /// <summary>
        /// Each property is get-only, so it is assigned once in the constructor. It keeps that
        /// delegate, or null for a missing export, for the whole life of the instance, including
        /// after Dispose.
        /// </summary>
        public HVWorkBufSize HVWorkBufSize { get; }

        public HVInitLib HVInitLib { get; }

        public HVTermLib HVTermLib { get; }

        public HVTextPreset HVTextPreset { get; }

        public HVWaveOut HVWaveOut { get; }

        public HVTalk HVTalk { get; }

        public HVWaveFile HVWaveFile { get; }

        public HVSymPreset HVSymPreset { get; }

        public HVTalkSym HVTalkSym { get; }

        public HVWaveFileSym HVWaveFileSym { get; }

        public HVMakeSym HVMakeSym { get; }

        public HVCheckSym HVCheckSym { get; }

        public HVStatus HVStatus { get; }

        public HVAbort HVAbort { get; }

        public HVPause HVPause { get; }

        public HVContinue HVContinue { get; }

        public HVNext HVNext { get; }

        public HVGetKind HVGetKind { get; }

        public HVSetKind HVSetKind { get; }

        public HVGetSpeed HVGetSpeed { get; }

        public HVSetSpeed HVSetSpeed { get; }

        public HVGetPitch HVGetPitch { get; }

        public HVSetPitch HVSetPitch { get; }

        public HVGetVolume HVGetVolume { get; }

        public HVSetVolume HVSetVolume { get; }

        public HVGetFormat HVGetFormat { get; }

        public HVSetFormat HVSetFormat { get; }

        public HVGetEmotion HVGetEmotion { get; }

        public HVSetEmotion HVSetEmotion { get; }

        public HVGetEffect HVGetEffect { get; }

        public HVSetEffect HVSetEffect { get; }

        public HVGetIntonation HVGetIntonation { get; }

        public HVSetIntonation HVSetIntonation { get; }

        public HVGetUnvoice HVGetUnvoice { get; }

        public HVSetUnvoice HVSetUnvoice { get; }

        public HVGetEndPause HVGetEndPause { get; }

        public HVSetEndPause HVSetEndPause { get; }

        public HVGetReadTime HVGetReadTime { get; }

        public HVSetReadTime HVSetReadTime { get; }

        public HVGetReadDate HVGetReadDate { get; }

        public HVSetReadDate HVSetReadDate { get; }

        public HVGetReadTel HVGetReadTel { get; }

        public HVSetReadTel HVSetReadTel { get; }

        public HVGetReadMDate HVGetReadMDate { get; }

        public HVSetReadMDate HVSetReadMDate { get; }

        public HVGetReadDay HVGetReadDay { get; }

        public HVSetReadDay HVSetReadDay { get; }

        public HVGetReadAlpha HVGetReadAlpha { get; }

        public HVSetReadAlpha HVSetReadAlpha { get; }

        public HVGetReadNum HVGetReadNum { get; }

        public HVSetReadNum HVSetReadNum { get; }

        public HVGetReadSign HVGetReadSign { get; }

        public HVSetReadSign HVSetReadSign { get; }

        public HVGetDelimiter HVGetDelimiter { get; }

        public HVSetDelimiter HVSetDelimiter { get; }

        public HVGetNasal HVGetNasal { get; }

        public HVSetNasal HVSetNasal { get; }

        public HVGetCommand HVGetCommand { get; }

        public HVSetCommand HVSetCommand { get; }

        public HVGetFurigana HVGetFurigana { get; }

        public HVSetFurigana HVSetFurigana { get; }

        public HVGetFurigana2 HVGetFurigana2 { get; }

        public HVSetFurigana2 HVSetFurigana2 { get; }

        public HVGetKindEx HVGetKindEx { get; }

        public HVSetKindEx HVSetKindEx { get; }

        public HVGetSpeedEx HVGetSpeedEx { get; }

        public HVSetSpeedEx HVSetSpeedEx { get; }

        public HVGetPitchEx HVGetPitchEx { get; }

        public HVSetPitchEx HVSetPitchEx { get; }

        public HVGetVolumeEx HVGetVolumeEx { get; }

        public HVSetVolumeEx HVSetVolumeEx { get; }

        public HVGetFormatEx HVGetFormatEx { get; }

        public HVSetFormatEx HVSetFormatEx { get; }

        public HVGetEmotionEx HVGetEmotionEx { get; }

        public HVSetEmotionEx HVSetEmotionEx { get; }

        public HVGetEffectEx HVGetEffectEx { get; }

        public HVSetEffectEx HVSetEffectEx { get; }

        public HVGetIntonationEx HVGetIntonationEx { get; }

        public HVSetIntonationEx HVSetIntonationEx { get; }

        public HVGetUnvoiceEx HVGetUnvoiceEx { get; }

        public HVSetUnvoiceEx HVSetUnvoiceEx { get; }

        public HVGetEndPauseEx HVGetEndPauseEx { get; }

        public HVSetEndPauseEx HVSetEndPauseEx { get; }

        public HVGetReadTimeEx HVGetReadTimeEx { get; }

        public HVSetReadTimeEx HVSetReadTimeEx { get; }

        public HVGetReadDateEx HVGetReadDateEx { get; }

        public HVSetReadDateEx HVSetReadDateEx { get; }

        public HVGetReadTelEx HVGetReadTelEx { get; }

        public HVSetReadTelEx HVSetReadTelEx { get; }

        public HVGetReadMDateEx HVGetReadMDateEx { get; }

        public HVSetReadMDateEx HVSetReadMDateEx { get; }

        public HVGetReadDayEx HVGetReadDayEx { get; }

        public HVSetReadDayEx HVSetReadDayEx { get; }

        public HVGetReadAlphaEx HVGetReadAlphaEx { get; }

        public HVSetReadAlphaEx HVSetReadAlphaEx { get; }

        public HVGetReadNumEx HVGetReadNumEx { get; }

        public HVSetReadNumEx HVSetReadNumEx { get; }

        public HVGetReadSignEx HVGetReadSignEx { get; }

        public HVSetReadSignEx HVSetReadSignEx { get; }

        public HVGetDelimiterEx HVGetDelimiterEx { get; }

        public HVSetDelimiterEx HVSetDelimiterEx { get; }

        public HVGetNasalEx HVGetNasalEx { get; }

        public HVSetNasalEx HVSetNasalEx { get; }

        public HVGetCommandEx HVGetCommandEx { get; }

        public HVSetCommandEx HVSetCommandEx { get; }

        public HVGetFuriganaEx HVGetFuriganaEx { get; }

        public HVSetFuriganaEx HVSetFuriganaEx { get; }

        public HVGetFurigana2Ex HVGetFurigana2Ex { get; }

        public HVSetFurigana2Ex HVSetFurigana2Ex { get; }

        public HVGetEndPauseParam HVGetEndPauseParam { get; }

        public HVSetEndPauseParam HVSetEndPauseParam { get; }

        public HVGetCmdPauseParam HVGetCmdPauseParam { get; }

        public HVSetCmdPauseParam HVSetCmdPauseParam { get; }

        public HVGetEffectParam HVGetEffectParam { get; }

        public HVSetEffectParam HVSetEffectParam { get; }


        /// <summary>
        /// Returning the implicitly internal HVDicOpen and HVDicClose types from public properties
        /// compiles because the class itself is internal, so the properties are internal in effect.
        /// </summary>
        public HVDicOpen HVDicOpen { get; }

        public HVDicClose HVDicClose { get; }

        public HVDicRegWord HVDicRegWord { get; }

        public HVDicDelWord HVDicDelWord { get; }

        public HVDicGetWord HVDicGetWord { get; }

        public HVDicListWord HVDicListWord { get; }

        public HVDicGetCount HVDicGetCount { get; }

        public HVDicRegWordEx HVDicRegWordEx { get; }

        public HVDicListWordEx HVDicListWordEx { get; }

        /// <summary>
        /// Declared nullable because these exports may be absent. Callers can test HVDic2Supported
        /// once instead of checking each property.
        /// </summary>
        public HVDicRegWord2? HVDicRegWord2 { get; }
        public HVDicGetWord2? HVDicGetWord2 { get; }
        public HVDicListWord2? HVDicListWord2 { get; }
        public HVDicRegWordEx2? HVDicRegWordEx2 { get; }
        public HVDicListWordEx2? HVDicListWordEx2 { get; }

        public HVVersion HVVersion { get; }

        public HVGetLogFile HVGetLogFile { get; }

        public HVSetLogFile HVSetLogFile { get; }

        public HVUpdateUserDic HVUpdateUserDic { get; }

        #region IDisposable Support
        /// <summary>
        /// Guards Dispose(bool) so the handle reaches FreeLibrary at most once, whether Dispose
        /// runs first, the finalizer runs first, or Dispose is called repeatedly.
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// Both paths release the handle the same way, because the only resource held is the
        /// unmanaged module handle and there is no managed object to dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The delegate properties keep their function pointers after this call, so any
                // call through them, such as HVTermLib, has to happen before Dispose and not after
                // it.
                NativeMethods.FreeLibrary(hModule);
                // Zeroing the field means hModule no longer holds the released handle value.
                hModule = IntPtr.Zero;

                disposedValue = true;
            }
        }



        /// <summary>
        /// Resolves one export into a delegate of type T. When NativeMethods.GetProcAddress yields
        /// IntPtr.Zero it returns null, so a missing function appears as a null property instead of
        /// an exception.
        /// </summary>
        private static T GetHitVoiceFuncton<T>(IntPtr hModule, string functionName)
            where T : Delegate
        {
            // functionName is used exactly as given, so it has to equal the export name, suffixes
            // included.
            var ptr = NativeMethods.GetProcAddress(hModule, functionName);
            if (ptr == IntPtr.Zero)
            {
                // For example, this logs "Function: HVDicRegWord2 not found." when that export is
                // absent.
                staticLogger.Error("Function: {0} not found.", functionName);
                return null;
            }
            // The resulting delegate calls the export with the calling convention from T's
            // UnmanagedFunctionPointer attribute and the marshalling from its MarshalAs
            // attributes.
            return Marshal.GetDelegateForFunctionPointer<T>(ptr);
        }

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization. It
        /// passes false, following the pattern for code that runs on the finalizer thread.
        /// </summary>
        ~HitVoiceV4Dll()
        {
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            // Keeps the finalizer from running later, since the handle is already released and
            // disposedValue would make a second call do nothing anyway.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
