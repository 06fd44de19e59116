/*
 * Wraps a native text-to-speech library in a context object. The constructor asks the DLL how
 * large a work buffer it needs for the data folder, thread count and maximum string length. It
 * allocates that buffer with Marshal.AllocCoTaskMem, initializes the library with it and then
 * builds one thread context per thread. Each voice and reading setting is a property that calls a
 * DLL getter or setter directly, with no caching, and any error code becomes an exception tagged
 * with the property name. Callers take an idle thread context from GetThreadContext or
 * GetThreadContextAsync, open dictionary sessions through OpenDictionary, and call Dispose to
 * terminate the library, free the buffer and unload the DLL, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using NLog;
using Cydevex.RealNarrators.Voices.Hitachi.Sign;
using Cydevex.RealNarrators.Voices.Hitachi.Wrapper.Types;
using Cydevex.RealNarrators.Voices.Hitachi.Wrapper.Utilities;

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V3
{
    public class HitVoiceV3Context : IHitVoiceContext, IHitVoiceConfigOperation, IHitVoiceDictionaryOperation
    {
        /// <summary>
        /// Kept only so OpenDictionary can hand the same folder to each dictionary session.
        /// </summary>
        private readonly string _dataFolderPath;
        private readonly HitVoiceV3Dll _dll;

        /// <summary>
        /// Native work buffer owned by this instance; the library uses it from HVInitLib until
        /// HVTermLib, so it is freed only in Dispose.
        /// </summary>
        private readonly IntPtr _buffer;
        /// <summary>
        /// Defaults to a single thread context and a maximum string length of 512.
        /// </summary>
        public HitVoiceV3Context(string dllPath, string dataFolderPath) : this(dllPath, dataFolderPath, 1, 512)
        {
        }

        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public HitVoiceV3Context(string dllPath, string dataFolderPath, int threadCount,int maxStrLength)
        {
            _dataFolderPath = dataFolderPath;
            _dll = new HitVoiceV3Dll(dllPath);
            try
            {
                // The required size depends on all three arguments; ThrowIfError throws before any
                // memory is allocated if the DLL reports an error.
                _dll.HVWorkBufSize(dataFolderPath, threadCount, maxStrLength, out var bufferSize).ThrowIfError();
                _buffer = Marshal.AllocCoTaskMem(bufferSize);
                _dll.HVInitLib(_buffer).ThrowIfError();
            }
            catch
            {
                // If the size query or the allocation failed, _buffer is still IntPtr.Zero and
                // there is nothing to free; only a buffer that was actually allocated is released
                // before the DLL is unloaded.
                if (_buffer != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(_buffer);
                }
                _dll.Dispose();
                // Rethrows the original exception with its stack intact after cleanup, so no
                // half-initialized context escapes.
                throw;
            }
            // Thread contexts are built only after HVInitLib succeeds; there is one per requested
            // thread, each sharing the DLL wrapper and taking its zero-based index.
            ThreadContexts = Enumerable.Range(0, threadCount)
                .Select(x => new HitVoiceV3ThreadContext(_dll,x, 2097152)).ToList();
        }
        public void Dispose()
        {
            // The library is terminated before its work buffer is freed and before the wrapper is
            // disposed, since HVTermLib goes through the wrapper and may still touch the buffer.
            _dll.HVTermLib();
            Marshal.FreeCoTaskMem(_buffer);
            _dll.Dispose();
        }

        /// <summary>
        /// Like every scalar setting below, this reads and writes the DLL on each access, so a
        /// value set here is visible to every thread context that shares the library.
        /// </summary>
        public int Kind { get
            {
                _dll.HVGetKind(out var v).ThrowIfError(nameof(Kind));
                return v;
            }
            set { _dll.HVSetKind(value).ThrowIfError(nameof(Kind)); }
        }
        public int Speed
        {
            get
            {
                _dll.HVGetSpeed(out var v).ThrowIfError(nameof(Speed));
                return v;
            }
            set { _dll.HVSetSpeed(value).ThrowIfError(nameof(Speed)); }
        }
        public int Pitch
        {
            get
            {
                _dll.HVGetPitch(out var v).ThrowIfError(nameof(Pitch));
                return v;
            }
            set { _dll.HVSetPitch(value).ThrowIfError(nameof(Pitch)); }
        }
        public int Volume
        {
            get
            {
                _dll.HVGetVolume(out var v).ThrowIfError(nameof(Volume));
                return v;
            }
            set { _dll.HVSetVolume(value).ThrowIfError(nameof(Volume)); }
        }
        public int Format
        {
            get
            {
                _dll.HVGetFormat(out var v).ThrowIfError(nameof(Format));
                return v;
            }
            set { _dll.HVSetFormat(value).ThrowIfError(nameof(Format)); }
        }
        public HitachiEmotion Emotion
        {
            get
            {
                _dll.HVGetEmotion(out var v).ThrowIfError(nameof(Emotion));
                return v;
            }
            set { _dll.HVSetEmotion(value).ThrowIfError(nameof(Emotion)); }
        }
        public HitachiEffect Effect
        {
            get
            {
                _dll.HVGetEffect(out var v).ThrowIfError(nameof(Effect));
                return v;
            }
            set { _dll.HVSetEffect(value).ThrowIfError(nameof(Effect)); }
        }
        public int Intonation
        {
            get
            {
                _dll.HVGetIntonation(out var v).ThrowIfError(nameof(Intonation));
                return v;
            }
            set { _dll.HVSetIntonation(value).ThrowIfError(nameof(Intonation)); }
        }
        public bool Unvoice
        {
            get
            {
                _dll.HVGetUnvoice(out var v).ThrowIfError(nameof(Unvoice));
                return v;
            }
            set { _dll.HVSetUnvoice(value).ThrowIfError(nameof(Unvoice)); }
        }

        public int EndPause
        {
            get
            {
                _dll.HVGetEndPause(out var v).ThrowIfError(nameof(EndPause));
                return v;
            }
            set { _dll.HVSetEndPause(value).ThrowIfError(nameof(EndPause)); }
        }

        public bool ReadTime
        {
            get
            {
                _dll.HVGetReadTime(out var v).ThrowIfError(nameof(ReadTime));
                return v;
            }
            set { _dll.HVSetReadTime(value).ThrowIfError(nameof(ReadTime)); }
        }

        public bool ReadDate
        {
            get { _dll.HVGetReadDate(out var v).ThrowIfError(nameof(ReadDate));
                return v;
            }
            set { _dll.HVSetReadDate(value).ThrowIfError(nameof(ReadDate)); }
        }
        public bool ReadTel
        {
            get
            {
                _dll.HVGetReadTel(out var v).ThrowIfError(nameof(ReadTel));
                return v;
            }
            set { _dll.HVSetReadTel(value).ThrowIfError(nameof(ReadTel)); }
        }
        public bool ReadMDate
        {
            get
            {
                _dll.HVGetReadMDate(out var v).ThrowIfError(nameof(ReadMDate));
                return v;
            }
            set { _dll.HVSetReadMDate(value).ThrowIfError(nameof(ReadMDate)); }
        }
        public bool ReadDay
        {
            get
            {
                _dll.HVGetReadDay(out var v).ThrowIfError(nameof(ReadDay));
                return v;
            }
            set { _dll.HVSetReadDay(value).ThrowIfError(nameof(ReadDay)); }
        }

        public HitachiReadAlpha ReadAlpha
        {
            get
            {
                _dll.HVGetReadAlpha(out var v).ThrowIfError(nameof(ReadAlpha));
                return v;
            }
            set { _dll.HVSetReadAlpha(value).ThrowIfError(nameof(ReadAlpha)); }
        }
        public HitachiReadNum ReadNum
        {
            get { _dll.HVGetReadNum(out var v).ThrowIfError(nameof(ReadNum)); return v; }
            set { _dll.HVSetReadNum(value).ThrowIfError(nameof(ReadNum)); }
        }

        public string ReadSign
        {
            get
            {
                // Builds the string from the signs currently enabled: it checks each sign in
                // HitachiSign.SignA by its Shift-JIS code and keeps those the DLL reports as 1.
                var sb = new StringBuilder();
                foreach (var s in HitachiSign.SignA.SelectMany(s=>s))
                {
                    int code = s.GetSJisCharCode();
                    _dll.HVGetReadSign(code, out var t).ThrowIfError(nameof(ReadSign));
                    if (t == 1)
                    {
                        sb.Append(s);
                    }
                }

                return sb.ToString();
            }
            set
            {
                // An empty string is allowed and switches every known sign off.
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                // Every known sign is written, either 1 or 0, so the result replaces the old set
                // entirely; for example, a value holding two of the signs leaves exactly those two
                // enabled, and characters outside SignA are ignored.
                foreach (var s in HitachiSign.SignA.SelectMany(s=>s))
                {
                    int code = s.GetSJisCharCode();
                    if (value.Contains(s))
                    {
                        _dll.HVSetReadSign(code, 1);
                    }
                    else
                    {

                        _dll.HVSetReadSign(code,0);
                    }
                }
            }
        }

        public HitachiDelimiters Delimiter
        {
            get
            {
                HitachiDelimiters result = HitachiDelimiters.None;
                // The DLL exposes delimiters as eight indexed switches; each one set to a non-zero
                // value adds its mapped flag to the combined result.
                for (int i = 0; i < 8; i++)
                {
                    _dll.HVGetDelimiter(i, out var v).ThrowIfError(nameof(Delimiter));
                    var h = HitachiDelimitersHelper.IndexToHitachiDelimiters(i);
                    if (v != 0)
                    {
                        result |= h;
                    }
                }
                return result;
            }
            set
            {
                
                for (int i = 0; i < 8; i++)
                {
                    var h = HitachiDelimitersHelper.IndexToHitachiDelimiters(i);

                    // All eight indices are written, so any flag missing from value is switched
                    // off rather than left as it was.
                    int tf = value.HasFlag(h) ? 1 : 0;
                    _dll.HVSetDelimiter(i, tf).ThrowIfError(nameof(Delimiter));
                }
            }
        }

        public bool Filter
        {
            get { _dll.HVGetFilter(out var v).ThrowIfError(nameof(Filter));
                return v;
            }
            set { _dll.HVSetFilter(value).ThrowIfError(nameof(Filter)); }
        }
        public bool Nasal
        {
            get { _dll.HVGetNasal(out var v).ThrowIfError(nameof(Nasal));
                return v;
            }
            set { _dll.HVSetNasal(value).ThrowIfError(nameof(Nasal)); }
        }
        public int Command
        {
            get { _dll.HVGetCommand(out var v).ThrowIfError(nameof(Command));
                return v;
            }
            set { _dll.HVSetCommand(value).ThrowIfError(nameof(Command)); }
        }
        public int Furigana
        {
            get { _dll.HVGetFurigana(out var v).ThrowIfError(nameof(Furigana));
                return v;
            }
            set { _dll.HVSetFurigana(value).ThrowIfError(nameof(Furigana)); }
        }
        
        public int Furigana2 {
            get { _dll.HVGetFurigana2(out var v).ThrowIfError(nameof(Furigana2)); 
                return v;
            }
            set { _dll.HVSetFurigana2(value).ThrowIfError(nameof(Furigana2)); }
        }

        public TimeSpan[] EndPauseParam
        {
            get
            {
                // Reads ten slots, indices 0 to 9, each held by the DLL in milliseconds.
                var list = new TimeSpan[10];
                for (int i = 0; i <=9; i++)
                {
                    _dll.HVGetEndPauseParam(i, out var param).ThrowIfError(nameof(EndPauseParam));
                    list[i] = TimeSpan.FromMilliseconds(param);
                }

                return list;
            }
            set
            {
                // Only the first ten entries are used, and a shorter array leaves the remaining
                // slots unchanged.
                for (int i = 0; i < Math.Min(value.Length,10); i++)
                {
                    // Rounds to whole milliseconds and clamps to 0 to 20000; for example, 1.5 s
                    // becomes 1500, 30 s becomes 20000 and a negative span becomes 0.
                    int t = Convert.ToInt32(value[i].TotalMilliseconds);
                    t = Math.Max(t, 0);
                    t = Math.Min(t, 20000);
                    _dll.HVSetEndPauseParam(i, t).ThrowIfError(nameof(EndPauseParam));
                }
            }

        }
        public TimeSpan[] CmdPauseParam
        {
            get
            {
                var list = new TimeSpan[10];
                for (int i = 0; i <= 9; i++)
                {
                    _dll.HVGetCmdPauseParam(i, out var param).ThrowIfError(nameof(CmdPauseParam));
                    list[i] = TimeSpan.FromMilliseconds(param);
                }

                return list;
            }
            set
            {
                // Same ten-slot, 0 to 20000 ms clamping as EndPauseParam.
                for (int i = 0; i < Math.Min(value.Length, 10); i++)
                {
                    int t = Convert.ToInt32(value[i].TotalMilliseconds);
                    t = Math.Max(t, 0);
                    t = Math.Min(t, 20000);
                    _dll.HVSetCmdPauseParam(i, t).ThrowIfError(nameof(CmdPauseParam));
                }
            }
        }



        public (TimeSpan, int)[] EffectParam
        {
            get
            {
                var effects = new (TimeSpan,int)[2];
                // The DLL numbers the two effect slots 1 and 2; they are stored at array positions
                // 0 and 1.
                for (int i = 1; i <= 2; i++)
                {
                    _dll.HVGetEffectParam(i, out var pause, out var width).ThrowIfError(nameof(EffectParam));
                    effects[i-1]=(TimeSpan.FromMilliseconds(pause), width);
                }

                return effects;
            }
            set
            {
                // Array positions 0 and 1 go back to DLL slots 1 and 2; pause is rounded to whole
                // milliseconds and neither value is clamped.
                for (int i = 0; i < 2; i++)
                {
                    var pause = Convert.ToInt32(value[i].Item1.TotalMilliseconds);
                    var width = value[i].Item2;
                    _dll.HVSetEffectParam(i + 1, pause, width).ThrowIfError(nameof(EffectParam));
                }
            }
        }

        public IReadOnlyList<IHitVoiceThreadContext> ThreadContexts { get; }
        /// <summary>
        /// Spins without delay on the calling thread until some context reports it is not busy, and
        /// returns the first such context in index order.
        /// </summary>
        public IHitVoiceThreadContext GetThreadContext()
        {
            IHitVoiceThreadContext context;
            do
            {
                context = ThreadContexts.FirstOrDefault(x => !x.IsBusy);
            } while (context == null);

            return context;
        }
        public async Task<IHitVoiceThreadContext> GetThreadContextAsync()
        {
            IHitVoiceThreadContext context;
            do
            {
                context = ThreadContexts.FirstOrDefault(x => !x.IsBusy);
                if (context != null)
                {
                    break;
                }
                // Polls every 50 ms without blocking a thread until a context becomes free.
                await Task.Delay(50);
            } while (context == null);

            return context;
        }
        /// <summary>
        /// Each returned session must be disposed before another can be opened, because the session
        /// class allows only one at a time per process.
        /// </summary>
        public IHitVoiceDictionaryOperationContext OpenDictionary()
        {
            return new HitVoiceV3DictionaryOperationContext(_dll, _dataFolderPath);
        }
    }
}
