/*
 * Loads a native speech library from a given path and turns its exported functions into managed
 * delegates, which it exposes as read-only properties. The constructor first loads the module and
 * stores its handle. It then looks up every export by name through one generic helper, so any
 * missing export stops construction with an ArgumentException. Callers invoke the properties
 * directly, and the class imposes no call order between the engine functions. Disposal, explicit
 * or through the finalizer, clears every delegate property and releases the module handle at most
 * once per instance, guarded by a flag.
 */
using System;
using System.Runtime.InteropServices;
using Cydevex.RealNarrators.Utilities;

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper
{
    /// <summary>
    /// Owns one loaded module handle for its whole lifetime; every delegate property points into
    /// that module, so the properties are usable only between construction and disposal.
    /// </summary>
    internal class HitVoiceDll
        : IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Handle returned by NativeMethods.LoadLibrary; it is nonzero after a successful
        /// constructor and set back to IntPtr.Zero once the module is released.
        /// </summary>
        private IntPtr hModule;
        /// <summary>
        /// Set after the first cleanup, so later Dispose calls, including the one from the
        /// finalizer, skip releasing the module again.
        /// </summary>
        private bool disposedValue;

        #endregion
        #region Constructors

        /// <summary>
        /// The two steps must run in this order, because the lookups in InitHitVoiceFunctions read
        /// hModule, which InitWin32 sets. A bad path or a missing export throws ArgumentException
        /// out of the constructor, so the caller never receives a half-initialised instance.
        /// </summary>
        public HitVoiceDll(string dllPath)
        {
            // hModule must hold a valid handle before any export lookup runs.
            this.InitWin32(dllPath);
            this.InitHitVoiceFunctions();
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Each delegate property is assigned once in InitHitVoiceFunctions and has a private
        /// setter, so callers can invoke it but not replace it; after disposal every one of them
        /// reads null.
        /// </summary>
        public HVCheckSym HVCheckSym { get; private set; }

        public HVDicClose HVDicClose { get; private set; }

        public HVDicDelWord HVDicDelWord { get; private set; }

        public HVDicGetCount HVDicGetCount { get; private set; }

        public HVDicListWord HVDicListWord { get; private set; }

        public HVDicListWordEx HVDicListWordEx { get; private set; }

        public HVDicOpen HVDicOpen { get; private set; }

        public HVDicRegWord HVDicRegWord { get; private set; }

        public HVDicRegWordEx HVDicRegWordEx { get; private set; }

        public HVGetEffect HVGetEffect { get; private set; }

        public HVGetEmotion HVGetEmotion { get; private set; }

        public HVGetEndPause HVGetEndPause { get; private set; }

        public HVGetFilter HVGetFilter { get; private set; }

        public HVGetFormat HVGetFormat { get; private set; }

        public HVGetIntonation HVGetIntonation { get; private set; }

        public HVGetKind HVGetKind { get; private set; }

        public HVGetNasal HVGetNasal { get; private set; }

        public HVGetPitch HVGetPitch { get; private set; }

        public HVGetReadAlpha HVGetReadAlpha { get; private set; }

        public HVGetReadSign HVGetReadSign { get; private set; }

        public HVGetSpeed HVGetSpeed { get; private set; }

        public HVGetUnvoice HVGetUnvoice { get; private set; }

        public HVGetVolume HVGetVolume { get; private set; }

        public HVInitLib HVInitLib { get; private set; }

        public HVMakeSym HVMakeSym { get; private set; }

        public HVSetEffect HVSetEffect { get; private set; }

        public HVSetEmotion HVSetEmotion { get; private set; }

        public HVSetEndPause HVSetEndPause { get; private set; }

        public HVSetFilter HVSetFilter { get; private set; }

        public HVSetFormat HVSetFormat { get; private set; }

        public HVSetIntonation HVSetIntonation { get; private set; }

        public HVSetKind HVSetKind { get; private set; }

        public HVSetNasal HVSetNasal { get; private set; }

        public HVSetPitch HVSetPitch { get; private set; }

        public HVSetReadAlpha HVSetReadAlpha { get; private set; }

        public HVSetReadSign HVSetReadSign { get; private set; }

        public HVSetSpeed HVSetSpeed { get; private set; }

        public HVSetUnvoice HVSetUnvoice { get; private set; }

        public HVSetVolume HVSetVolume { get; private set; }

        public HVGetDelimiter HVGetDelimiter { get; private set; }

        public HVSetDelimiter HVSetDelimiter { get; private set; }

        public HVSymPreset HVSymPreset { get; private set; }

        public HVTalk HVTalk { get; private set; }

        public HVTalkSym HVTalkSym { get; private set; }

        public HVTermLib HVTermLib { get; private set; }

        public HVTextPreset HVTextPreset { get; private set; }

        public HVUpdateUserDic HVUpdateUserDic { get; private set; }

        public HVVersion HVVersion { get; private set; }

        public HVWaveOut HVWaveOut { get; private set; }

        public HVWorkBufSize HVWorkBufSize { get; private set; }

        #endregion
        #region Private Methods

        /// <summary>
        /// Cleanup runs through Dispose(bool), and then finalization is suppressed because the
        /// module has already been released.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing argument is never read, so the finalizer path performs exactly the same
        /// cleanup as an explicit Dispose; the flag check makes any second call do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Clearing the delegates before the module is freed means that reading these
                // properties afterwards yields null rather than a delegate into unloaded code.
                this.HVWorkBufSize = null;
                this.HVInitLib = null;
                this.HVTermLib = null;
                this.HVTalk = null;
                this.HVTalkSym = null;
                this.HVMakeSym = null;
                this.HVCheckSym = null;
                this.HVTextPreset = null;
                this.HVSymPreset = null;
                this.HVWaveOut = null;
                this.HVDicOpen = null;
                this.HVDicClose = null;
                this.HVDicGetCount = null;
                this.HVDicDelWord = null;
                this.HVDicRegWord = null;
                this.HVDicListWord = null;
                this.HVDicListWordEx = null;
                this.HVDicRegWordEx = null;
                this.HVUpdateUserDic = null;
                this.HVGetFormat = null;
                this.HVSetFormat = null;
                this.HVGetKind = null;
                this.HVSetKind = null;
                this.HVGetSpeed = null;
                this.HVSetSpeed = null;
                this.HVGetVolume = null;
                this.HVSetVolume = null;
                this.HVGetIntonation = null;
                this.HVSetIntonation = null;
                this.HVGetPitch = null;
                this.HVSetPitch = null;
                this.HVGetFilter = null;
                this.HVSetFilter = null;
                this.HVGetEffect = null;
                this.HVSetEffect = null;
                this.HVGetEmotion = null;
                this.HVSetEmotion = null;
                this.HVGetEndPause = null;
                this.HVSetEndPause = null;
                this.HVGetUnvoice = null;
                this.HVSetUnvoice = null;
                this.HVGetNasal = null;
                this.HVSetNasal = null;
                this.HVGetReadSign = null;
                this.HVSetReadSign = null;
                this.HVGetReadAlpha = null;
                this.HVSetReadAlpha = null;
                this.HVGetDelimiter = null;
                this.HVSetDelimiter = null;
                this.HVVersion = null;

                // Releases the handle obtained in InitWin32; this runs only after all the
                // delegates have been cleared.
                NativeMethods.FreeLibrary(this.hModule);
                // Zeroing the handle leaves no stale module handle stored in the instance after
                // the release.
                this.hModule = IntPtr.Zero;

                // Set last, after the module has been freed, so it marks a finished cleanup.
                this.disposedValue = true;
            }
        }

        #endregion
        #region Private Partial-Methods
        // DllImportを使ってHitVoiceのDLLを操作するのはナンセンス。マネージ型でないと使いづらい。
        private T GetHitVoiceFunction<T>(string functionName)
        {
            // Looks up the export named functionName in the loaded module; the name must match the
            // exported symbol exactly, and InitHitVoiceFunctions passes each delegate type's own
            // name as that text.
            var addr = NativeMethods.GetProcAddress(this.hModule, functionName);
            // A zero address means the export was not found. The exception carries no message or
            // parameter name, so the caller learns only that some lookup failed.
            if (addr == IntPtr.Zero)
            {
                throw new ArgumentException();
            }

            // Wraps the raw address in a delegate of type T. T has to be a delegate type whose
            // signature matches the native function, since the address itself carries no signature
            // information.
            return Marshal.GetDelegateForFunctionPointer<T>(addr);
        }

        /// <summary>
        /// Resolves all fifty exports in one pass; the first missing name throws and leaves the
        /// remaining properties unassigned. The assignment order here matches the nulling order in
        /// Dispose(bool), which keeps the two lists easy to compare when an export is added or
        /// removed.
        /// </summary>
        private void InitHitVoiceFunctions()
        {
            // Each line pairs a delegate type with the export of the same name, so adding a
            // function means adding a delegate type, a property, a line here and a matching null
            // assignment in Dispose(bool).
            this.HVWorkBufSize = this.GetHitVoiceFunction<HVWorkBufSize>("HVWorkBufSize");
            this.HVInitLib = this.GetHitVoiceFunction<HVInitLib>("HVInitLib");
            this.HVTermLib = this.GetHitVoiceFunction<HVTermLib>("HVTermLib");
            this.HVTalk = this.GetHitVoiceFunction<HVTalk>("HVTalk");
            this.HVTalkSym = this.GetHitVoiceFunction<HVTalkSym>("HVTalkSym");
            this.HVMakeSym = this.GetHitVoiceFunction<HVMakeSym>("HVMakeSym");
            this.HVCheckSym = this.GetHitVoiceFunction<HVCheckSym>("HVCheckSym");
            this.HVTextPreset = this.GetHitVoiceFunction<HVTextPreset>("HVTextPreset");
            this.HVSymPreset = this.GetHitVoiceFunction<HVSymPreset>("HVSymPreset");
            this.HVWaveOut = this.GetHitVoiceFunction<HVWaveOut>("HVWaveOut");
            this.HVDicOpen = this.GetHitVoiceFunction<HVDicOpen>("HVDicOpen");
            this.HVDicClose = this.GetHitVoiceFunction<HVDicClose>("HVDicClose");
            this.HVDicGetCount = this.GetHitVoiceFunction<HVDicGetCount>("HVDicGetCount");
            this.HVDicDelWord = this.GetHitVoiceFunction<HVDicDelWord>("HVDicDelWord");
            this.HVDicRegWord = this.GetHitVoiceFunction<HVDicRegWord>("HVDicRegWord");
            this.HVDicListWord = this.GetHitVoiceFunction<HVDicListWord>("HVDicListWord");
            this.HVDicListWordEx = this.GetHitVoiceFunction<HVDicListWordEx>("HVDicListWordEx");
            this.HVDicRegWordEx = this.GetHitVoiceFunction<HVDicRegWordEx>("HVDicRegWordEx");
            this.HVUpdateUserDic = this.GetHitVoiceFunction<HVUpdateUserDic>("HVUpdateUserDic");
            this.HVGetFormat = this.GetHitVoiceFunction<HVGetFormat>("HVGetFormat");
            this.HVSetFormat = this.GetHitVoiceFunction<HVSetFormat>("HVSetFormat");
            this.HVGetKind = this.GetHitVoiceFunction<HVGetKind>("HVGetKind");
            this.HVSetKind = this.GetHitVoiceFunction<HVSetKind>("HVSetKind");
            this.HVGetSpeed = this.GetHitVoiceFunction<HVGetSpeed>("HVGetSpeed");
            this.HVSetSpeed = this.GetHitVoiceFunction<HVSetSpeed>("HVSetSpeed");
            this.HVGetVolume = this.GetHitVoiceFunction<HVGetVolume>("HVGetVolume");
            this.HVSetVolume = this.GetHitVoiceFunction<HVSetVolume>("HVSetVolume");
            this.HVGetIntonation = this.GetHitVoiceFunction<HVGetIntonation>("HVGetIntonation");
            this.HVSetIntonation = this.GetHitVoiceFunction<HVSetIntonation>("HVSetIntonation");
            this.HVGetPitch = this.GetHitVoiceFunction<HVGetPitch>("HVGetPitch");
            this.HVSetPitch = this.GetHitVoiceFunction<HVSetPitch>("HVSetPitch");
            this.HVGetFilter = this.GetHitVoiceFunction<HVGetFilter>("HVGetFilter");
            this.HVSetFilter = this.GetHitVoiceFunction<HVSetFilter>("HVSetFilter");
            this.HVGetEffect = this.GetHitVoiceFunction<HVGetEffect>("HVGetEffect");
            this.HVSetEffect = this.GetHitVoiceFunction<HVSetEffect>("HVSetEffect");
            this.HVGetEmotion = this.GetHitVoiceFunction<HVGetEmotion>("HVGetEmotion");
            this.HVSetEmotion = this.GetHitVoiceFunction<HVSetEmotion>("HVSetEmotion");
            this.HVGetEndPause = this.GetHitVoiceFunction<HVGetEndPause>("HVGetEndPause");
            this.HVSetEndPause = this.GetHitVoiceFunction<HVSetEndPause>("HVSetEndPause");
            this.HVGetUnvoice = this.GetHitVoiceFunction<HVGetUnvoice>("HVGetUnvoice");
            this.HVSetUnvoice = this.GetHitVoiceFunction<HVSetUnvoice>("HVSetUnvoice");
            this.HVGetNasal = this.GetHitVoiceFunction<HVGetNasal>("HVGetNasal");
            this.HVSetNasal = this.GetHitVoiceFunction<HVSetNasal>("HVSetNasal");
            this.HVGetReadSign = this.GetHitVoiceFunction<HVGetReadSign>("HVGetReadSign");
            this.HVSetReadSign = this.GetHitVoiceFunction<HVSetReadSign>("HVSetReadSign");
            this.HVGetReadAlpha = this.GetHitVoiceFunction<HVGetReadAlpha>("HVGetReadAlpha");
            this.HVSetReadAlpha = this.GetHitVoiceFunction<HVSetReadAlpha>("HVSetReadAlpha");
            this.HVGetDelimiter = this.GetHitVoiceFunction<HVGetDelimiter>("HVGetDelimiter");
            this.HVSetDelimiter = this.GetHitVoiceFunction<HVSetDelimiter>("HVSetDelimiter");
            this.HVVersion = this.GetHitVoiceFunction<HVVersion>("HVVersion");
        }

        /// <summary>
        /// Loads the module at dllPath and keeps its handle for the instance's lifetime, until
        /// Dispose(bool) frees it.
        /// </summary>
        private void InitWin32(string dllPath)
        {
            this.hModule = NativeMethods.LoadLibrary(dllPath);
            // A zero handle means the load failed. An ArgumentException without a message is
            // thrown, and the constructor stops before any export lookup.
            if (this.hModule == IntPtr.Zero)
            {
                throw new ArgumentException();
            }
        }

        #endregion
        #region Destructors

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization, and then
        /// frees the module on the finalizer thread. It also runs for an instance whose constructor
        /// threw after the module loaded, which is how that module still gets released.
        /// </summary>
        ~HitVoiceDll()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            this.Dispose(disposing: false);
        }

        #endregion
    }
}
