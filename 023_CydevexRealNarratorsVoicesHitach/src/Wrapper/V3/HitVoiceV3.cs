/*
 * Loads a native library from a given path and turns each named export into a typed delegate
 * exposed as a read-only property. The constructor resolves every export once through
 * GetHitVoiceFuncton. An export that cannot be found leaves its property null and writes an error
 * log line, so the object is still built when the library is only partly present. HVDic2Supported
 * records whether all five HVDic…2 exports were found. The module handle backs every delegate and
 * is freed at most once, by Dispose or else by the finalizer, after which none of the delegates
 * may be called. HitVoiceV3Result wraps a native 32-bit return code and logs any non-zero code.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Cydevex.RealNarrators.Extensions;

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V3
{
    /// <summary>
    /// Owns a single module handle for its whole life. Every delegate property points into that
    /// module, so the object must stay undisposed for as long as any of those delegates may be
    /// called.
    /// </summary>
    internal class HitVoiceV3Dll: IDisposable
    {
        /// <summary>
        /// Used by the static GetHitVoiceFuncton, which has no instance through which to reach
        /// _logger. Both loggers come from GetCurrentClassLogger, so their output carries the same
        /// class logger name.
        /// </summary>
        private static readonly NLog.ILogger staticLogger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set once the library has been freed, so a later Dispose or the finalizer skips
        /// FreeLibrary instead of calling it again on the same handle.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Module handle from LoadLibrary; it is non-zero from the end of the constructor until
        /// disposal, then reset to IntPtr.Zero. It is not readonly because Dispose clears it.
        /// </summary>
        private  IntPtr hModule;

        /// <summary>
        /// Instance logger, used only for the Info line that reports HVDic2Supported.
        /// </summary>
        private readonly NLog.ILogger _logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Throws only when the module itself cannot be loaded. A missing export does not throw; it
        /// just leaves that property null, so callers must null-check any delegate before invoking
        /// it.
        /// </summary>
        public HitVoiceV3Dll(string dllPath)
        {
            // The returned handle is kept in hModule and is released only by Dispose or the
            // finalizer.
            this.hModule = NativeMethods.LoadLibrary(dllPath);
            // A zero handle means the module could not be loaded. The constructor stops here so
            // that no export lookup runs against an invalid handle.
            if (this.hModule == IntPtr.Zero)
                throw new ArgumentException();

            // 壊れている場合やArchが違う場合はLoadに成功しても関数がロードできないという事があり得る
            // その場合はdisposeは呼ばない。
            this.HVWorkBufSize = GetHitVoiceFuncton<HVWorkBufSize>(hModule, nameof(HVWorkBufSize));
            // Each lookup passes nameof the property, which is spelled like the export. Renaming a
            // property therefore changes which export is looked up, and a name that matches no
            // export only logs an error and leaves the property null.
            this.HVInitLib = GetHitVoiceFuncton<HVInitLib>(hModule, nameof(HVInitLib));
            this.HVTermLib = GetHitVoiceFuncton<HVTermLib>(hModule, nameof(HVTermLib));
            this.HVTextPreset = GetHitVoiceFuncton<HVTextPreset>(hModule, nameof(HVTextPreset));
            this.HVWaveOut = GetHitVoiceFuncton<HVWaveOut>(hModule, nameof(HVWaveOut));
            this.HVTalk = GetHitVoiceFuncton<HVTalk>(hModule, nameof(HVTalk));
            this.HVWaveFile = GetHitVoiceFuncton<HVWaveFile>(hModule, nameof(HVWaveFile));

            // Exports with Sym in their name are resolved as their own group; each can be null
            // independently of the plain text exports above.
            this.HVSymPreset = GetHitVoiceFuncton<HVSymPreset>(hModule, nameof(HVSymPreset));
            this.HVTalkSym = GetHitVoiceFuncton<HVTalkSym>(hModule, nameof(HVTalkSym));
            this.HVWaveFileSym = GetHitVoiceFuncton<HVWaveFileSym>(hModule, nameof(HVWaveFileSym));
            this.HVMakeSym = GetHitVoiceFuncton<HVMakeSym>(hModule, nameof(HVMakeSym));
            this.HVCheckSym = GetHitVoiceFuncton<HVCheckSym>(hModule, nameof(HVCheckSym));

            // Like every lookup here, each of these exports that is missing is logged by name and
            // left null; the others are still resolved.
            this.HVStatus = GetHitVoiceFuncton<HVStatus>(hModule, nameof(HVStatus));
            this.HVAbort = GetHitVoiceFuncton<HVAbort>(hModule, nameof(HVAbort));
            this.HVPause = GetHitVoiceFuncton<HVPause>(hModule, nameof(HVPause));
            this.HVContinue = GetHitVoiceFuncton<HVContinue>(hModule, nameof(HVContinue));
            this.HVNext = GetHitVoiceFuncton<HVNext>(hModule, nameof(HVNext));

            // Get and Set exports are looked up separately, so a library may expose a getter
            // without its setter. Check both before doing a read-modify-write of a setting.
            this.HVGetKind = GetHitVoiceFuncton<HVGetKind>(hModule, nameof(HVGetKind));
            this.HVSetKind = GetHitVoiceFuncton<HVSetKind>(hModule, nameof(HVSetKind));
            this.HVGetSpeed = GetHitVoiceFuncton<HVGetSpeed>(hModule, nameof(HVGetSpeed));
            this.HVSetSpeed = GetHitVoiceFuncton<HVSetSpeed>(hModule, nameof(HVSetSpeed));
            this.HVGetPitch = GetHitVoiceFuncton<HVGetPitch>(hModule, nameof(HVGetPitch));
            this.HVSetPitch = GetHitVoiceFuncton<HVSetPitch>(hModule, nameof(HVSetPitch));
            this.HVGetVolume = GetHitVoiceFuncton<HVGetVolume>(hModule, nameof(HVGetVolume));
            this.HVSetVolume = GetHitVoiceFuncton<HVSetVolume>(hModule, nameof(HVSetVolume));
            this.HVGetFormat = GetHitVoiceFuncton<HVGetFormat>(hModule, nameof(HVGetFormat));
            this.HVSetFormat = GetHitVoiceFuncton<HVSetFormat>(hModule, nameof(HVSetFormat));
            this.HVGetEmotion = GetHitVoiceFuncton<HVGetEmotion>(hModule, nameof(HVGetEmotion));
            this.HVSetEmotion = GetHitVoiceFuncton<HVSetEmotion>(hModule, nameof(HVSetEmotion));
            this.HVGetEffect = GetHitVoiceFuncton<HVGetEffect>(hModule, nameof(HVGetEffect));
            this.HVSetEffect = GetHitVoiceFuncton<HVSetEffect>(hModule, nameof(HVSetEffect));
            this.HVGetIntonation = GetHitVoiceFuncton<HVGetIntonation>(hModule, nameof(HVGetIntonation));
            this.HVSetIntonation = GetHitVoiceFuncton<HVSetIntonation>(hModule, nameof(HVSetIntonation));
            this.HVGetUnvoice = GetHitVoiceFuncton<HVGetUnvoice>(hModule, nameof(HVGetUnvoice));
            this.HVSetUnvoice = GetHitVoiceFuncton<HVSetUnvoice>(hModule, nameof(HVSetUnvoice));
            this.HVGetEndPause = GetHitVoiceFuncton<HVGetEndPause>(hModule, nameof(HVGetEndPause));
            this.HVSetEndPause = GetHitVoiceFuncton<HVSetEndPause>(hModule, nameof(HVSetEndPause));
            this.HVGetReadTime = GetHitVoiceFuncton<HVGetReadTime>(hModule, nameof(HVGetReadTime));
            this.HVSetReadTime = GetHitVoiceFuncton<HVSetReadTime>(hModule, nameof(HVSetReadTime));
            this.HVGetReadDate = GetHitVoiceFuncton<HVGetReadDate>(hModule, nameof(HVGetReadDate));
            this.HVSetReadDate = GetHitVoiceFuncton<HVSetReadDate>(hModule, nameof(HVSetReadDate));
            this.HVGetReadTel = GetHitVoiceFuncton<HVGetReadTel>(hModule, nameof(HVGetReadTel));
            this.HVSetReadTel = GetHitVoiceFuncton<HVSetReadTel>(hModule, nameof(HVSetReadTel));
            this.HVGetReadMDate = GetHitVoiceFuncton<HVGetReadMDate>(hModule, nameof(HVGetReadMDate));
            this.HVSetReadMDate = GetHitVoiceFuncton<HVSetReadMDate>(hModule, nameof(HVSetReadMDate));
            this.HVGetReadDay = GetHitVoiceFuncton<HVGetReadDay>(hModule, nameof(HVGetReadDay));
            this.HVSetReadDay = GetHitVoiceFuncton<HVSetReadDay>(hModule, nameof(HVSetReadDay));
            this.HVGetReadAlpha = GetHitVoiceFuncton<HVGetReadAlpha>(hModule, nameof(HVGetReadAlpha));
            this.HVSetReadAlpha = GetHitVoiceFuncton<HVSetReadAlpha>(hModule, nameof(HVSetReadAlpha));
            this.HVGetReadNum = GetHitVoiceFuncton<HVGetReadNum>(hModule, nameof(HVGetReadNum));
            this.HVSetReadNum = GetHitVoiceFuncton<HVSetReadNum>(hModule, nameof(HVSetReadNum));
            this.HVGetReadSign = GetHitVoiceFuncton<HVGetReadSign>(hModule, nameof(HVGetReadSign));
            this.HVSetReadSign = GetHitVoiceFuncton<HVSetReadSign>(hModule, nameof(HVSetReadSign));
            this.HVGetDelimiter = GetHitVoiceFuncton<HVGetDelimiter>(hModule, nameof(HVGetDelimiter));
            this.HVSetDelimiter = GetHitVoiceFuncton<HVSetDelimiter>(hModule, nameof(HVSetDelimiter));
            this.HVGetFilter = GetHitVoiceFuncton<HVGetFilter>(hModule, nameof(HVGetFilter));
            this.HVSetFilter = GetHitVoiceFuncton<HVSetFilter>(hModule, nameof(HVSetFilter));
            this.HVGetNasal = GetHitVoiceFuncton<HVGetNasal>(hModule, nameof(HVGetNasal));
            this.HVSetNasal = GetHitVoiceFuncton<HVSetNasal>(hModule, nameof(HVSetNasal));
            this.HVGetCommand = GetHitVoiceFuncton<HVGetCommand>(hModule, nameof(HVGetCommand));
            this.HVSetCommand = GetHitVoiceFuncton<HVSetCommand>(hModule, nameof(HVSetCommand));
            this.HVGetFurigana = GetHitVoiceFuncton<HVGetFurigana>(hModule, nameof(HVGetFurigana));
            this.HVSetFurigana = GetHitVoiceFuncton<HVSetFurigana>(hModule, nameof(HVSetFurigana));
            this.HVGetFurigana2 = GetHitVoiceFuncton<HVGetFurigana2>(hModule, nameof(HVGetFurigana2));
            this.HVSetFurigana2 = GetHitVoiceFuncton<HVSetFurigana2>(hModule, nameof(HVSetFurigana2));

            // The Ex variants have their own delegate types and exports. Finding HVGetKind says
            // nothing about HVGetKindEx, so a caller choosing between a plain form and an Ex form
            // must test which one is non-null.
            this.HVGetKindEx = GetHitVoiceFuncton<HVGetKindEx>(hModule, nameof(HVGetKindEx));
            this.HVSetKindEx = GetHitVoiceFuncton<HVSetKindEx>(hModule, nameof(HVSetKindEx));
            this.HVGetSpeedEx = GetHitVoiceFuncton<HVGetSpeedEx>(hModule, nameof(HVGetSpeedEx));
            this.HVSetSpeedEx = GetHitVoiceFuncton<HVSetSpeedEx>(hModule, nameof(HVSetSpeedEx));
            this.HVGetPitchEx = GetHitVoiceFuncton<HVGetPitchEx>(hModule, nameof(HVGetPitchEx));
            this.HVSetPitchEx = GetHitVoiceFuncton<HVSetPitchEx>(hModule, nameof(HVSetPitchEx));
            this.HVGetVolumeEx = GetHitVoiceFuncton<HVGetVolumeEx>(hModule, nameof(HVGetVolumeEx));
            this.HVSetVolumeEx = GetHitVoiceFuncton<HVSetVolumeEx>(hModule, nameof(HVSetVolumeEx));
            this.HVGetFormatEx = GetHitVoiceFuncton<HVGetFormatEx>(hModule, nameof(HVGetFormatEx));
            this.HVSetFormatEx = GetHitVoiceFuncton<HVSetFormatEx>(hModule, nameof(HVSetFormatEx));
            this.HVGetEmotionEx = GetHitVoiceFuncton<HVGetEmotionEx>(hModule, nameof(HVGetEmotionEx));
            this.HVSetEmotionEx = GetHitVoiceFuncton<HVSetEmotionEx>(hModule, nameof(HVSetEmotionEx));
            this.HVGetEffectEx = GetHitVoiceFuncton<HVGetEffectEx>(hModule, nameof(HVGetEffectEx));
            this.HVSetEffectEx = GetHitVoiceFuncton<HVSetEffectEx>(hModule, nameof(HVSetEffectEx));
            this.HVGetIntonationEx = GetHitVoiceFuncton<HVGetIntonationEx>(hModule, nameof(HVGetIntonationEx));
            this.HVSetIntonationEx = GetHitVoiceFuncton<HVSetIntonationEx>(hModule, nameof(HVSetIntonationEx));
            this.HVGetUnvoiceEx = GetHitVoiceFuncton<HVGetUnvoiceEx>(hModule, nameof(HVGetUnvoiceEx));
            this.HVSetUnvoiceEx = GetHitVoiceFuncton<HVSetUnvoiceEx>(hModule, nameof(HVSetUnvoiceEx));
            this.HVGetEndPauseEx = GetHitVoiceFuncton<HVGetEndPauseEx>(hModule, nameof(HVGetEndPauseEx));
            this.HVSetEndPauseEx = GetHitVoiceFuncton<HVSetEndPauseEx>(hModule, nameof(HVSetEndPauseEx));
            this.HVGetReadTimeEx = GetHitVoiceFuncton<HVGetReadTimeEx>(hModule, nameof(HVGetReadTimeEx));
            this.HVSetReadTimeEx = GetHitVoiceFuncton<HVSetReadTimeEx>(hModule, nameof(HVSetReadTimeEx));
            this.HVGetReadDateEx = GetHitVoiceFuncton<HVGetReadDateEx>(hModule, nameof(HVGetReadDateEx));
            this.HVSetReadDateEx = GetHitVoiceFuncton<HVSetReadDateEx>(hModule, nameof(HVSetReadDateEx));
            this.HVGetReadTelEx = GetHitVoiceFuncton<HVGetReadTelEx>(hModule, nameof(HVGetReadTelEx));
            this.HVSetReadTelEx = GetHitVoiceFuncton<HVSetReadTelEx>(hModule, nameof(HVSetReadTelEx));
            this.HVGetReadMDateEx = GetHitVoiceFuncton<HVGetReadMDateEx>(hModule, nameof(HVGetReadMDateEx));
            this.HVSetReadMDateEx = GetHitVoiceFuncton<HVSetReadMDateEx>(hModule, nameof(HVSetReadMDateEx));
            this.HVGetReadDayEx = GetHitVoiceFuncton<HVGetReadDayEx>(hModule, nameof(HVGetReadDayEx));
            this.HVSetReadDayEx = GetHitVoiceFuncton<HVSetReadDayEx>(hModule, nameof(HVSetReadDayEx));
            this.HVGetReadAlphaEx = GetHitVoiceFuncton<HVGetReadAlphaEx>(hModule, nameof(HVGetReadAlphaEx));
            this.HVSetReadAlphaEx = GetHitVoiceFuncton<HVSetReadAlphaEx>(hModule, nameof(HVSetReadAlphaEx));
            this.HVGetReadNumEx = GetHitVoiceFuncton<HVGetReadNumEx>(hModule, nameof(HVGetReadNumEx));
            this.HVSetReadNumEx = GetHitVoiceFuncton<HVSetReadNumEx>(hModule, nameof(HVSetReadNumEx));
            this.HVGetReadSignEx = GetHitVoiceFuncton<HVGetReadSignEx>(hModule, nameof(HVGetReadSignEx));
            this.HVSetReadSignEx = GetHitVoiceFuncton<HVSetReadSignEx>(hModule, nameof(HVSetReadSignEx));
            this.HVGetDelimiterEx = GetHitVoiceFuncton<HVGetDelimiterEx>(hModule, nameof(HVGetDelimiterEx));
            this.HVSetDelimiterEx = GetHitVoiceFuncton<HVSetDelimiterEx>(hModule, nameof(HVSetDelimiterEx));
            this.HVGetFilterEx = GetHitVoiceFuncton<HVGetFilterEx>(hModule, nameof(HVGetFilterEx));
            this.HVSetFilterEx = GetHitVoiceFuncton<HVSetFilterEx>(hModule, nameof(HVSetFilterEx));
            this.HVGetNasalEx = GetHitVoiceFuncton<HVGetNasalEx>(hModule, nameof(HVGetNasalEx));
            this.HVSetNasalEx = GetHitVoiceFuncton<HVSetNasalEx>(hModule, nameof(HVSetNasalEx));
            this.HVGetCommandEx = GetHitVoiceFuncton<HVGetCommandEx>(hModule, nameof(HVGetCommandEx));
            this.HVSetCommandEx = GetHitVoiceFuncton<HVSetCommandEx>(hModule, nameof(HVSetCommandEx));
            this.HVGetFuriganaEx = GetHitVoiceFuncton<HVGetFuriganaEx>(hModule, nameof(HVGetFuriganaEx));
            this.HVSetFuriganaEx = GetHitVoiceFuncton<HVSetFuriganaEx>(hModule, nameof(HVSetFuriganaEx));
            this.HVGetFurigana2Ex = GetHitVoiceFuncton<HVGetFurigana2Ex>(hModule, nameof(HVGetFurigana2Ex));
            this.HVSetFurigana2Ex = GetHitVoiceFuncton<HVSetFurigana2Ex>(hModule, nameof(HVSetFurigana2Ex));
            // The Param exports follow the same rule; each is independent of the EndPause and
            // Effect exports with similar names.
            this.HVGetEndPauseParam = GetHitVoiceFuncton<HVGetEndPauseParam>(hModule, nameof(HVGetEndPauseParam));
            this.HVSetEndPauseParam = GetHitVoiceFuncton<HVSetEndPauseParam>(hModule, nameof(HVSetEndPauseParam));
            this.HVGetCmdPauseParam = GetHitVoiceFuncton<HVGetCmdPauseParam>(hModule, nameof(HVGetCmdPauseParam));
            this.HVSetCmdPauseParam = GetHitVoiceFuncton<HVSetCmdPauseParam>(hModule, nameof(HVSetCmdPauseParam));
            this.HVGetEffectParam = GetHitVoiceFuncton<HVGetEffectParam>(hModule, nameof(HVGetEffectParam));
            this.HVSetEffectParam = GetHitVoiceFuncton<HVSetEffectParam>(hModule, nameof(HVSetEffectParam));

            // These dictionary exports are resolved one by one. Unlike the HVDic…2 group below, no
            // summary flag covers them, so each must be null-checked on its own.
            this.HVDicOpen = GetHitVoiceFuncton<HVDicOpen>(hModule, nameof(HVDicOpen));
            this.HVDicClose = GetHitVoiceFuncton<HVDicClose>(hModule, nameof(HVDicClose));
            this.HVDicRegWord = GetHitVoiceFuncton<HVDicRegWord>(hModule, nameof(HVDicRegWord));
            this.HVDicDelWord = GetHitVoiceFuncton<HVDicDelWord>(hModule, nameof(HVDicDelWord));
            this.HVDicGetWord = GetHitVoiceFuncton<HVDicGetWord>(hModule, nameof(HVDicGetWord));
            this.HVDicListWord = GetHitVoiceFuncton<HVDicListWord>(hModule, nameof(HVDicListWord));
            this.HVDicGetCount = GetHitVoiceFuncton<HVDicGetCount>(hModule, nameof(HVDicGetCount));
            this.HVDicRegWordEx = GetHitVoiceFuncton<HVDicRegWordEx>(hModule, nameof(HVDicRegWordEx));
            this.HVDicListWordEx = GetHitVoiceFuncton<HVDicListWordEx>(hModule, nameof(HVDicListWordEx));

            // HVD2系
            this.HVDicRegWord2 = GetHitVoiceFuncton<HVDicRegWord2>(hModule, nameof(HVDicRegWord2));
            this.HVDicGetWord2 = GetHitVoiceFuncton<HVDicGetWord2>(hModule, nameof(HVDicGetWord2));
            this.HVDicListWord2 = GetHitVoiceFuncton<HVDicListWord2>(hModule, nameof(HVDicListWord2));
            this.HVDicRegWordEx2 = GetHitVoiceFuncton<HVDicRegWordEx2>(hModule, nameof(HVDicRegWordEx2));
            this.HVDicListWordEx2 = GetHitVoiceFuncton<HVDicListWordEx2>(hModule, nameof(HVDicListWordEx2));
            // True only when all five exports just assigned were found. The array is built from
            // those properties, and All returns false at the first null. Example: if only
            // HVDicListWordEx2 is missing, the flag is false even though the other four delegates
            // are usable.
            this.HVDic2Supported = new Delegate[]
            {
                HVDicRegWord2,
                HVDicGetWord2,
                HVDicListWord2,
                HVDicRegWordEx2,
                HVDicListWordEx2}.All(d => d != null);
            // Logged at Info on every construction, so the log shows which dictionary path a given
            // library supports. The individual missing names have already been logged at Error by
            // GetHitVoiceFuncton.
            this._logger.Info("HVDic2系関数のサポート: {0}", HVDic2Supported);
            // Version
            this.HVVersion = GetHitVoiceFuncton<HVVersion>(hModule, nameof(HVVersion));
            // These exports, and HVVersion just above, are resolved after HVDic2Supported is
            // computed and play no part in it. Each may be null like the rest.
            this.HVGetLogFile = GetHitVoiceFuncton<HVGetLogFile>(hModule, nameof(HVGetLogFile));
            this.HVSetLogFile = GetHitVoiceFuncton<HVSetLogFile>(hModule, nameof(HVSetLogFile));
            this.HVUpdateUserDic = GetHitVoiceFuncton<HVUpdateUserDic>(hModule, nameof(HVUpdateUserDic));
        }

        /// <summary>
        /// Fixed at construction from the five HVDic…2 lookups and never changed later. A true
        /// value means none of those five properties is null.
        /// </summary>
        public bool HVDic2Supported { get; }

        /// <summary>
        /// Every delegate property is get-only and assigned once in the constructor; a null value
        /// means the export was not found. The delegates are valid only while the module is loaded,
        /// so none may be invoked after Dispose.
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
        public HVGetFilter HVGetFilter { get; }
        public HVSetFilter HVSetFilter { get; }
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
        public HVGetFilterEx HVGetFilterEx { get; }
        public HVSetFilterEx HVSetFilterEx { get; }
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
        public HVDicOpen HVDicOpen { get; }
        public HVDicClose HVDicClose { get; }
        public HVDicRegWord HVDicRegWord { get; }
        public HVDicDelWord HVDicDelWord { get; }
        public HVDicGetWord HVDicGetWord { get; }
        public HVDicListWord HVDicListWord { get; }
        public HVDicGetCount HVDicGetCount { get; }
        public HVDicRegWordEx HVDicRegWordEx { get; }
        public HVDicListWordEx HVDicListWordEx { get; }
        public HVDicRegWord2 HVDicRegWord2 { get; }
        public HVDicGetWord2 HVDicGetWord2 { get; }
        public HVDicListWord2 HVDicListWord2 { get; }
        public HVDicRegWordEx2 HVDicRegWordEx2 { get; }
        public HVDicListWordEx2 HVDicListWordEx2 { get; }
        public HVVersion HVVersion { get; }
        public HVGetLogFile HVGetLogFile { get; }
        public HVSetLogFile HVSetLogFile { get; }
        public HVUpdateUserDic HVUpdateUserDic { get; }

        /// <summary>
        /// Releases the module. A second call does nothing because of disposedValue. Delegates read
        /// from the properties earlier still point into the freed module, so every call through
        /// them must finish before this runs.
        /// </summary>
        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            // The library has already been freed here, so the finalizer has nothing left to do and
            // is taken off the finalization queue.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing flag is not consulted. The only resource is the native handle, which is
        /// released the same way from Dispose and from the finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Guards against a second FreeLibrary, for example when Dispose is called twice. That
            // second call would drop an extra reference on the module.
            if (!this.disposedValue)
            {
                NativeMethods.FreeLibrary(this.hModule);
                // Clearing the handle after freeing it keeps a stale value from being used by
                // anything that reads hModule later.
                this.hModule = IntPtr.Zero;
                this.disposedValue = true;
            }
        }

        /// <summary>
        /// DLLから関数をロードしてdelegateを取り出す。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="hModule"></param>
        /// <param name="functionName"></param>
        /// <returns></returns>
        static T GetHitVoiceFuncton<T>(IntPtr hModule, string functionName) where T: Delegate
        {
            // Looks up the export by its exact name in the module; a zero address means the module
            // has no export with that name.
            var ptr = NativeMethods.GetProcAddress(hModule, functionName);
            if (ptr == IntPtr.Zero)
            {
                // A missing export is not fatal. It is logged at Error with its name and null is
                // returned, which leaves the caller's property null.
                staticLogger.Error("Function: {0} not found.", functionName);
                return null;
            }

            // Wraps the native address in a delegate of type T. The signature and calling
            // convention used for every call come entirely from T's declaration, and a T that does
            // not match the export is not detected here; it only shows up when the delegate is
            // invoked.
            return Marshal.GetDelegateForFunctionPointer<T>(ptr);
        }

        // 'Dispose(bool disposing)' にアンマネージ リソースを解放するコードが含まれる場合にのみ、ファイナライザーをオーバーライドします。
        ~HitVoiceV3Dll()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: false);
        }
    }

    /// <summary>
    /// 戻り値
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1, Size = 4)]
    public readonly struct HitVoiceV3Result
    {
        /// <summary>
        /// Raw 32-bit value returned by the engine. ThrowIfError treats zero as success and every
        /// other value as an error code. The struct's sequential layout and fixed 4-byte size let
        /// it be marshalled exactly like an Int32 return value.
        /// </summary>
        public readonly Int32 code;
        
        /// <summary>
        /// A non-zero code is logged at Error level and then raised as an InvalidOperationException
        /// carrying the same text, so the caller stops after a failure. CallerMemberName fills name with the
        /// calling member, so a failing call inside a method named Speak logs "Error on Speak".
        /// </summary>
        public void ThrowIfError([System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            // Zero means success, and nothing is logged.
            if (this.code == 0)
                return;
            // When AsV3Error returns null, the null-conditional chain yields null and the ?? turns
            // the error part into an empty string; otherwise it shows the HitVoiceV3Error value's
            // ToString text. Example: code 7 with a null AsV3Error logs "Error on X. code: 7,
            // error: ".
            var message = $"Error on {name}. code: {this.code}, error: {this.AsV3Error()?.Pipe(x=>x.ToString()) ?? ""}";
            NLog.LogManager.GetCurrentClassLogger().Error(message);
            throw new InvalidOperationException(message);
        }
        /// <summary>
        /// Returns the code as a HitVoiceV3Error, or null when SafeCast yields no value.
        /// ThrowIfError uses it only for the log text; the code field itself is unchanged.
        /// </summary>
        public HitVoiceV3Error? AsV3Error()
        {
            return this.code.SafeCast<HitVoiceV3Error>();
        }
    }
}
