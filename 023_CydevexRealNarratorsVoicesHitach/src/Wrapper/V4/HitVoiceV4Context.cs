/*
 * Wraps a native speech engine reached through a HitVoiceV4Dll object and exposes its settings and
 * user dictionary as .NET members. HitVoiceV4Context asks the engine how big a work buffer it
 * needs, allocates that buffer, initialises the library into it and then builds a fixed pool of
 * thread contexts that all share the same DLL object. Each voice property forwards to a matching
 * get or set call on that DLL, and a few of them convert between the engine's encoding and the
 * values this class exposes. HitVoiceV4DictionaryOperationContext uses the same DLL object to open
 * the user dictionary when it is constructed, and closes and reloads it when it is disposed. A
 * process-wide semaphore allows only one dictionary context at a time.
 */
using NLog;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi.Sign;
using Cydevex.RealNarrators.Voices.Hitachi.Wrapper.Types;
using Cydevex.RealNarrators.Voices.Hitachi.Wrapper.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V4
{
    /// <summary>
    /// Owns the DLL object and the unmanaged work buffer for its whole lifetime. Most properties
    /// follow one pattern: the getter reads an out value and passes the result to ThrowIfError, and
    /// the setter sends the value unchanged. Range checks are left to the engine unless a property
    /// says otherwise.
    /// </summary>
    public class HitVoiceV4Context : IDisposable, IHitVoiceContext, IHitVoiceConfigOperation, IHitVoiceDictionaryOperation
    {
        /// <summary>
        /// Kept only so OpenDictionary can pass the same folder to each dictionary context.
        /// </summary>
        private readonly string _dataFolderPath;

        private readonly HitVoiceV4Dll _dll;

        /// <summary>
        /// Allocated with AllocCoTaskMem in the constructor, handed to HVInitLib, and freed in
        /// Dispose only after HVTermLib has run.
        /// </summary>
        private readonly IntPtr _buffer;

        /// <summary>
        /// <see cref="HitVoiceV4Context"/> のインスタンスを作成します。
        /// </summary>
        /// <remarks>
        /// コンテキストの作成中の状態では、他のコンテキストを開始できません。
        /// コンテキストを破棄する前に、他のコンテキストを作成できません。
        /// </remarks>
        /// <param name="dllPath">synth3.dllのパス。</param>
        /// <param name="dataFolderPath">synth3.datファイルを含むフォルダーのパス。</param>
        public HitVoiceV4Context(string dllPath, string dataFolderPath) : this(dllPath, dataFolderPath, 1, 512) { }


        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// <see cref="HitVoiceV4Context"/> のインスタンスを作成します。
        /// </summary>
        /// <remarks>
        /// コンテキストの作成中の状態では、他のコンテキストを開始できません。
        /// コンテキストを破棄する前に、他のコンテキストを作成できません。
        /// </remarks>
        /// <param name="dllPath">synth3.dllのパス。</param>
        /// <param name="dataFolderPath">synth3.datファイルを含むフォルダーのパス。</param>
        /// <param name="threadCount">作成するスレッドの数。</param>
        /// <param name="maxStrLength">発声対象の文字列の長さの制限。</param>
        public HitVoiceV4Context(string dllPath, string dataFolderPath, int threadCount, int maxStrLength)
        {
            _dataFolderPath = dataFolderPath;
            _dll = new HitVoiceV4Dll(dllPath);

            try
            {
                // The engine reports the buffer size it needs for the given thread count and
                // maximum string length. The short constructor supplies 1 thread and 512
                // characters.
                var hr = _dll.HVWorkBufSize(dataFolderPath, threadCount, maxStrLength, out int bufferSize);
                hr.ThrowIfError();

                _buffer = Marshal.AllocCoTaskMem(bufferSize);

                // Initialises the library inside the buffer that was just allocated, so the buffer
                // must stay alive until HVTermLib is called.
                _dll.HVInitLib(_buffer).ThrowIfError();
            }
            catch
            {
                // If HVWorkBufSize fails, the buffer was never allocated and the field is still
                // IntPtr.Zero, so it is freed only when it was actually set.
                if (_buffer != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(_buffer);
                }
                // Disposes the DLL and rethrows, so a failed constructor does not leave the buffer
                // or the library handle behind.
                _dll.Dispose();
                throw;
            }

            // Builds one thread context for each index from 0 to threadCount - 1, all sharing this
            // DLL object. This runs only after initialisation has succeeded.
            ThreadContexts = Enumerable.Range(0, threadCount).Select(x => new HitVoiceV4ThreadContext(_dll, x, 2097152)).ToList();
        }

        /// <summary>
        /// <see cref="HitVoiceV4Context"/> クラス オブジェクトのインスタンスを破棄する
        /// </summary>
        /// <remarks>このクラスは、アンマネージ リソースを確保するので using を使用して破棄する必要がある</remarks>
        public void Dispose()
        {
            // Terminates the library before the memory it was initialised in is freed, and before
            // the DLL object itself is disposed.
            _dll.HVTermLib();

            Marshal.FreeCoTaskMem(_buffer);
            _dll.Dispose();
        }

        /// <summary>
        /// 声の種類を取得もしくは最設定します。
        /// </summary>
        public int Kind
        {
            get
            {
                var hr = _dll.HVGetKind(out int value);
                hr.ThrowIfError();
                // The engine encodes two kinds as 0 and 1, and this property exposes them as 1000
                // and 2000. Any other engine value passes through unchanged. For example, an
                // engine value of 1 reads as 2000, and an engine value of 3 reads as 3.
                return value == 0 ? 1000 : value == 1 ? 2000 : value;
            }
            set
            {
                // This is the inverse of the getter's mapping. Setting 2000 sends 1 to the engine
                // and setting 1000 sends 0; any other value, such as 5, is sent as it is.
                if (value == 1000)
                {
                    value = 0;
                }
                else if (value == 2000)
                {
                    value = 1;
                }

                _dll.HVSetKind(value).ThrowIfError();
            }
        }

        /// <summary>
        /// 話速を取得もしくは設定します。
        /// </summary>
        /// <remarks>
        /// 200\100%, 400\200%...
        /// </remarks>
        public int Speed
        {
            get
            {
                var hr = _dll.HVGetSpeed(out int val);
                hr.ThrowIfError();
                return val;
            }
            set
            {
                _dll.HVSetSpeed(value).ThrowIfError();
            }
        }

        /// <summary>
        /// ピッチを 1半音のステップで調整する場合、100から200の値を指定し、
        /// 半音の50%までの細かなステップで調整する場合、50から99の値を指定します。
        /// </summary>
        public int Pitch
        {
            get
            {
                var hr = _dll.HVGetPitch(out int val);
                hr.ThrowIfError();
                return val;
            }
            set
            {
                _dll.HVSetPitch(value).ThrowIfError();
            }
        }

        /// <summary>
        /// 音量を取得もしくは設定します。
        /// </summary>
        public int Volume
        {
            get
            {
                var hr = _dll.HVGetVolume(out int val);
                hr.ThrowIfError();
                return val;
            }
            set
            {
                _dll.HVSetVolume(value).ThrowIfError();
            }
        }

        /// <summary>
        /// type of sampling rate
        /// </summary>
        public int Format
        {
            get
            {
                var hr = _dll.HVGetFormat(out int val);
                hr.ThrowIfError();
                return val;
            }
            set
            {
                _dll.HVSetFormat(value).ThrowIfError();
            }
        }

        /// <summary>
        /// 発声スタイルを取得もしくは設定します。
        /// </summary>
        public HitachiEmotion Emotion
        {
            get
            {
                var hr = _dll.HVGetEmotion(out HitachiEmotion val);
                hr.ThrowIfError();
                return val;
            }
            set
            {
                _dll.HVSetEmotion(value).ThrowIfError();
            }
        }

        /// <summary>
        /// 音声効果を利用するかどうかを取得もしくは設定します。
        /// </summary>
        public HitachiEffect Effect
        {
            get
            {
                var hr = _dll.HVGetEffect(out HitachiEffect val);
                hr.ThrowIfError();
                return val;
            }
            set
            {
                _dll.HVSetEffect(value).ThrowIfError();
            }
        }

        /// <summary>
        /// 抑揚を取得もしくは設定します。 
        /// </summary>
        public int Intonation
        {
            get
            {
                var hr = _dll.HVGetIntonation(out int val);
                hr.ThrowIfError();
                return val;
            }
            set
            {
                _dll.HVSetIntonation(value).ThrowIfError();
            }
        }

        /// <summary>
        /// 無声化を行うかどうかを取得もしくは設定します。
        /// </summary>
        public bool Unvoice
        {
            get {
                var hr = _dll.HVGetUnvoice(out bool val);
                hr.ThrowIfError();
                return val;
            }
            set
            {
                _dll.HVSetUnvoice(value).ThrowIfError();
            }
        }

        /// <summary>
        /// 文末ポーズの値を取得もしくは設定します。 
        /// </summary>
        public int EndPause
        {
            get
            {
                var hr = _dll.HVGetEndPause(out int val);
                hr.ThrowIfError();
                return val;
            }
            set
            {
                _dll.HVSetEndPause(value).ThrowIfError();
            }
        }

        /// <summary>
        /// 時刻の読み方を取得もしくは設定します。
        /// </summary>
        public bool ReadTime
        {
            get
            {
                var hr = _dll.HVGetReadTime(out bool val);
                hr.ThrowIfError();
                return val;
            }
            set
            {
                _dll.HVSetReadTime(value).ThrowIfError();
            }
        }

        /// <summary>
        /// 日付の読み方を取得もしくは設定します。
        /// </summary>
        public bool ReadDate
        {
            get
            {
                var hr = _dll.HVGetReadDate(out bool val);
                hr.ThrowIfError();
                return val;
            }
            set
            {
                _dll.HVSetReadDate(value).ThrowIfError();
            }
        }

        /// <summary>
        /// 電話番号の読み方を取得もしくは設定します。
        /// </summary>
        public bool ReadTel
        {
            get
            {
                var hr = _dll.HVGetReadTel(out bool val);
                hr.ThrowIfError();
                return val;
            }
            set
            {
                _dll.HVSetReadTel(value).ThrowIfError();
            }
        }

        /// <summary>
        /// 00月01日～31日までの日付を読むかどうかを取得もしくは設定します。
        /// </summary>
        public bool ReadMDate
        {
            get
            {
                var hr = _dll.HVGetReadMDate(out bool val);
                hr.ThrowIfError();
                return val;
            }
            set
            {
                _dll.HVSetReadMDate(value).ThrowIfError();
            }
        }

        /// <summary>
        /// 00日01日～31日までの日付を読むかどうかを取得もしくは設定します
        /// </summary>
        public bool ReadDay
        {
            get
            {
                var hr = _dll.HVGetReadDay(out bool val);
                hr.ThrowIfError();
                return val;
            }
            set
            {
                _dll.HVSetReadDay(value).ThrowIfError();
            }
        }

        /// <summary>
        /// 英字の読み方を取得もしくは設定します。
        /// </summary>
        public HitachiReadAlpha ReadAlpha
        {
            get
            {
                var hr = _dll.HVGetReadAlpha(out HitachiReadAlpha val);
                hr.ThrowIfError();
                return val;
            }
            set
            {
                _dll.HVSetReadAlpha(value).ThrowIfError();
            }
        }

        /// <summary>
        /// 数字の読み方を取得もしくは設定します。
        /// </summary>
        public HitachiReadNum ReadNum
        {
            get
            {
                var hr = _dll.HVGetReadNum(out HitachiReadNum val);
                hr.ThrowIfError();
                return val;
            }
            set
            {
                _dll.HVSetReadNum(value).ThrowIfError();
            }
        }

        /// <summary>
        /// 発声の必要の有無を取得もしくは設定します。
        /// </summary>
        public string ReadSign
        {
            get
            {
                var sb = new StringBuilder();
                // Walks every sign string in the flattened HitachiSign.SignA groups. Each one is
                // converted to its Shift_JIS character code and queried, and only the signs
                // reporting 1 are appended. The result is the enabled signs joined together in
                // SignA order; two enabled signs give a two-sign string.
                foreach (var str in HitachiSign.SignA.SelectMany(s => s))
                {
                    var sjis = str.GetSJisCharCode();
                    var hr = _dll.HVGetReadSign(sjis, out int val);
                    hr.ThrowIfError();
                    if (val == 1)
                    {
                        sb.Append(str);
                    }
                }

                return sb.ToString();
            }
            set
            {
                // Rejects null before any sign is changed, so the engine is never left partly
                // updated by a null value.
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                foreach (var str in HitachiSign.SignA.SelectMany(s => s))
                {
                    var sjis = str.GetSJisCharCode();
                    // Contains is a substring test against the whole value. Every sign in SignA is
                    // written either 1 or 0, so any sign missing from value is switched off, not
                    // left as it was.
                    if (value.Contains(str))
                    {
                        _dll.HVSetReadSign(sjis, 1);
                    }
                    else
                    {
                        _dll.HVSetReadSign(sjis, 0);
                    }
                }
            }
        }

        /// <summary>
        /// 文分割記号及び分割動作を取得もしくは設定します。
        /// </summary>
        public HitachiDelimiters Delimiter
        {
            get
            {
                var hDelimiters = HitachiDelimiters.None;
                // Reads delimiter slots 0 through 7 and maps each index to a flag with
                // IndexToHitachiDelimiters. Every slot with a nonzero value adds its flag, so if
                // slots 0 and 2 are nonzero the result is those two flags ORed together.
                for (int i = 0; i < 8; i++)
                {
                    var hr = _dll.HVGetDelimiter(i, out int val);
                    hr.ThrowIfError();

                    var dl = HitachiDelimitersHelper.IndexToHitachiDelimiters(i);
                    if (val != 0)
                    {
                        hDelimiters |= dl;
                    }
                }
                return hDelimiters;
            }
            set
            {
                for (int i = 0; i < 8; i++)
                {
                    var dl = HitachiDelimitersHelper.IndexToHitachiDelimiters(i);
                    // Writes all eight slots, so any delimiter not present in value is turned off.
                    // Flags that do not map to one of the eight indices have no effect.
                    var val = value.HasFlag(dl) ? 1 : 0;

                    _dll.HVSetDelimiter(i, val).ThrowIfError();
                }
            }
        }

        /// <summary>
        /// 出力される音声を、ろ波器等を通して生成された、
        /// 電話向けの音声とするかどうかを取得もしくは設定します。
        /// </summary>
        /// <remarks>
        /// V4 エンジンにはフィルターの設定がないため、常に false です。
        /// </remarks>
        public bool Filter
        {
            get
            {
                // The getter always returns false and the setter ignores its value, so this
                // property never reaches the engine.
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// 鼻濁音を使用するかどうかを取得もしくは設定します。
        /// </summary>
        public bool Nasal
        {
            get
            {
                var hr = _dll.HVGetNasal(out bool val);
                hr.ThrowIfError();
                return val;
            }
            set
            {
                _dll.HVSetNasal(value).ThrowIfError();
            }
        }

        /// <summary>
        /// 発声中の制御コマンドが検知された際の動作を取得もしくは設定します。
        /// </summary>
        public int Command
        {
            get
            {
                var hr = _dll.HVGetCommand(out int val);
                hr.ThrowIfError();
                return val;
            }
            set
            {
                _dll.HVSetCommand(value).ThrowIfError();
            }
        }

        /// <summary>
        /// コマンドによる発声時の振り仮名（ルビ）の先行動作を取得もしくは設定します。
        /// </summary>
        public int Furigana
        {
            get
            {
                var hr = _dll.HVGetFurigana(out int val);
                hr.ThrowIfError();
                return val;
            }
            set
            {
                _dll.HVSetFurigana(value).ThrowIfError();
            }
        }

        public int Furigana2
        {
            get
            {
                var hr = _dll.HVGetFurigana2(out int val);
                hr.ThrowIfError();
                return val;
            }
            set
            {
                _dll.HVSetFurigana2(value).ThrowIfError();
            }
        }

        public TimeSpan[] EndPauseParam
        {
            get
            {
                // The engine keeps ten pause slots, 0 to 9, in milliseconds. Each slot becomes one
                // TimeSpan element, so the returned array always has length 10.
                var pauses = new TimeSpan[10];
                for (int i = 0; i <= 9; i++)
                {
                    var hr = _dll.HVGetEndPauseParam(i, out int val);
                    hr.ThrowIfError();
                    pauses[i] = TimeSpan.FromMilliseconds(val);
                }
                return pauses;
            }
            set
            {
                // Only the first min(Length, 10) entries are written: a shorter array leaves the
                // remaining slots unchanged, and any entries past index 9 are ignored.
                // Convert.ToInt32 rounds the milliseconds to an int, and the result is then
                // clamped to 0..20000. For example, 25 s becomes 25000 and then 20000, while -1.5
                // s becomes -1500 and then 0.
                for (int i = 0; i < Math.Min(value.Length, 10); i++)
                {
                    var milli = Convert.ToInt32(value[i].TotalMilliseconds);
                    milli = Math.Max(milli, 0);
                    milli = Math.Min(milli, 20000);

                    _dll.HVSetEndPauseParam(i, milli).ThrowIfError();
                }
            }
        }

        public TimeSpan[] CmdPauseParam
        {
            get
            {
                var pauses = new TimeSpan[10];
                for (int i = 0; i <= 9; i++)
                {
                    var hr = _dll.HVGetCmdPauseParam(i, out int val);
                    hr.ThrowIfError();
                    pauses[i] = TimeSpan.FromMilliseconds(val);
                }
                return pauses;
            }
            set
            {
                // Follows the same slot count, rounding and 0..20000 clamp as EndPauseParam, but
                // writes the command pause slots instead.
                for (int i = 0; i < Math.Min(value.Length, 10); i++)
                {
                    var milli = Convert.ToInt32(value[i].TotalMilliseconds);
                    milli = Math.Max(milli, 0);
                    milli = Math.Min(milli, 20000);

                    _dll.HVSetCmdPauseParam(i, milli).ThrowIfError();
                }
            }
        }

        /// <remarks>
        /// 範囲は `Item1` が 7秒 (7000ms), `Item2` が 30倍。
        /// </remarks>
        public (TimeSpan, int)[] EffectParam
        {
            get 
            {
                var effectPause = new (TimeSpan, int)[2];
                // The engine numbers the two effect entries 1 and 2, and they are stored in array
                // slots 0 and 1.
                for (int i = 1; i <= 2; i++)
                {
                    var hr = _dll.HVGetEffectParam(i, out var pause, out var val);
                    hr.ThrowIfError();
                    effectPause[i-1] = (TimeSpan.FromMilliseconds(pause), val);
                }
                return effectPause;
            }
            set
            {
                // Expects at least two entries; a shorter array throws IndexOutOfRangeException
                // partway through, after slot 1 has already been written if the array has one
                // entry. Unlike the pause arrays, no clamping is done here. For example, value[0]
                // = (1.5 s, 3) sends index 1 with 1500 and 3.
                for (int i = 0; i < 2; i++)
                {
                    var milli = Convert.ToInt32(value[i].Item1.TotalMilliseconds);
                    var val = value[i].Item2;

                    _dll.HVSetEffectParam(i + 1, milli, val).ThrowIfError();
                }
            }
        }

        /// <summary>
        /// 低レイヤーでのスレッド コンテキストへのアクセスを提供します。
        /// </summary>
        public IReadOnlyList<IHitVoiceThreadContext> ThreadContexts { get; }

        public IHitVoiceThreadContext GetThreadContext()
        {
            // 忙しく待機する（スピンループ）..
            IHitVoiceThreadContext threadContext;
            do
            {
                // Re-scans the list with no delay, blocking the calling thread until some context
                // reports it is not busy. FirstOrDefault picks the lowest-index free one. The loop
                // never returns null and has no timeout.
                threadContext = ThreadContexts.FirstOrDefault(x => !x.IsBusy);
            }
            while (threadContext == null);

            return threadContext;
        }

        public async Task<IHitVoiceThreadContext> GetThreadContextAsync()
        {
            IHitVoiceThreadContext threadContext;
            do
            {
                // Uses the same lowest-index scan as GetThreadContext, but waits 50 ms between
                // scans so the calling thread is not held. There is no timeout or cancellation, so
                // it waits until a context becomes free.
                threadContext = ThreadContexts.FirstOrDefault(x => !x.IsBusy);
                if (threadContext is not null)
                {
                    break;
                }

                await Task.Delay(50);
            }
            while (true);

            return threadContext;
        }

        /// <summary>
        /// 辞書の操作を行うためのコンテキストを開きます。
        /// </summary>
        /// <remarks>
        /// 同時に1つだけ開けます。
        /// </remarks>
        /// <returns>辞書の操作を行うためのコンテキスト。</returns>
        public IHitVoiceDictionaryOperationContext OpenDictionary() => new HitVoiceV4DictionaryOperationContext(_dll, _dataFolderPath);
    }

    /// <summary>
    /// Holds the dictionary open from construction until Dispose. Its members call the shared DLL
    /// directly and rely on the dictionary being open while they run.
    /// </summary>
    class HitVoiceV4DictionaryOperationContext : IHitVoiceDictionaryOperationContext, IDisposable
    {
        /// <summary>
        /// Static with a count of 1, so the limit applies to every dictionary context in the
        /// process, not just to one HitVoiceV4Context.
        /// </summary>
        private static readonly SemaphoreSlim SemaphoreSlim = new(1, 1);
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        private readonly HitVoiceV4Dll _dll;
        private readonly string _dataFolderPath;

        public HitVoiceV4DictionaryOperationContext(HitVoiceV4Dll hitVoiceV4Dll, string dataFolderPath)
        {
            // Wait(0) does not block. A second open while another dictionary context is still
            // undisposed throws InvalidOperationException immediately.
            if (!SemaphoreSlim.Wait(0))
            {
                throw new InvalidOperationException($"複数の{GetType().Name}を同時に作成することはできません。");
            }

            _dll = hitVoiceV4Dll;
            _dataFolderPath = dataFolderPath;

            try
            {
                // Creates the user dictionary file if needed before opening it. If either step
                // throws, the catch releases the semaphore so that a later open can still succeed.
                HitVoiceUserDicFile.CreateIfNotExists(_dataFolderPath);
                _dll.HVDicOpen(_dataFolderPath).ThrowIfError();
            }
            catch
            {
                SemaphoreSlim.Release();
                throw;
            }
        }

        public void Dispose()
        {
            try
            {
                // The close, the existence check and the reload run in this order, and the finally
                // block releases the semaphore even if one of them throws. A missing dictionary
                // file is only logged, and HVUpdateUserDic still runs afterwards.
                _dll.HVDicClose(1).ThrowIfError();

                // 辞書ファイルなし : 辞書ファイルのパスを指定しなかった場合、またはユーザー辞書をサポートしていない場合。
                // 辞書ファイルの不正 : user_synth3.dicファイルの内容が壊れている場合。
                // i ＝ 0以外の場合、ファイルにアクセス出来ない、ファイルが破損しています。ファイル作成出来ないなど想定外な
                // ことが起こっている可能性が高いです。（例）正しいパスが指定されていない、保存先に書き込み権限がないなど

                if (!HitVoiceUserDicFile.Exists(_dataFolderPath))
                {
                    _logger.Error($"{_dataFolderPath} フォルダ内に辞書ファイルが見つかりません。不正な項目により、辞書ファイルが破損している可能性があります。");
                }

                _dll.HVUpdateUserDic().ThrowIfError();
            }
            finally
            {
                SemaphoreSlim.Release();
            }
        }

        /// <summary>
        /// 辞書に単語を登録します。 
        /// </summary>
        /// <param name="dictionaryWord">登録する語句。</param>
        public void RegWord(DictionaryWord dictionaryWord)
        {
            HitVoiceV4Result hr = _dll.HVDicRegWord(dictionaryWord.Hyoki, dictionaryWord.Yomi, dictionaryWord.AccMae, dictionaryWord.AccAto);
            // An already-registered word counts as success: it is logged at debug level and the
            // method returns normally. Every other result goes through ThrowIfError.
            if (hr.AsV4Error() == HitVoiceV4Error.HVERR_EXISTWORD) // 登録済み
            {
                _logger.Debug("{0} はすでに登録されています。", dictionaryWord.Hyoki);
            }
            else
            {
                hr.ThrowIfError();
            }
        }

        /// <summary>
        /// 指定した語句に対する読み、アクセント情報を取得します。
        /// </summary>
        /// <param name="hyoki">取得したい語句。</param>
        /// <returns>語句。</returns>
        public DictionaryWord GetWord(string hyoki)
        {
            // The builder's capacity of 64 is the output buffer for the reading. Kanagaki is set
            // to null because this call does not return it.
            var sb = new StringBuilder(64);
            var hr = _dll.HVDicGetWord(hyoki, sb, out int accMae, out int accAto);
            hr.ThrowIfError();
            return new DictionaryWord
            {
                Hyoki = hyoki,
                Yomi = sb.ToString(),
                AccMae = accMae,
                AccAto = accAto,
                Kanagaki = null
            };
        }

        /// <summary>
        /// 辞書の単語を表示します。
        /// </summary>
        /// <param name="recNo">何番目の登録情報かを示すレコード番号を指定します。</param>
        /// <returns>語句。</returns>
        public DictionaryWord ListWord(int recNo)
        {
            // These capacities are the output buffers the DLL writes into: 32 for the written form
            // and 64 for the reading.
            var sbHyoki = new StringBuilder(32);
            var sbYomi = new StringBuilder(64);
            var hr = _dll.HVDicListWord(recNo, sbHyoki, sbYomi, out int accMae, out int accAto);
            hr.ThrowIfError();
            return new DictionaryWord
            {
                Hyoki = sbHyoki.ToString(),
                Yomi = sbYomi.ToString(),
                AccMae = accMae,
                AccAto = accAto,
                Kanagaki = null
            };
        }

        /// <summary>
        /// 指定した語句の登録情報を削除します。
        /// </summary>
        /// <param name="hyoki">削除したい語句。 </param>
        public void DeleteWord(string hyoki)
        {
            var hr = _dll.HVDicDelWord(hyoki);
            // Deleting a word that is not registered only logs at debug level, so calling this
            // twice for the same word does not throw.
            if (hr.AsV4Error() == HitVoiceV4Error.HVERR_NOTFOUND) // 指定した語句は辞書情報 データに存在しない場合
            {
                _logger.Debug("{0} は登録されていません。", hyoki);
            }
            else
            {
                hr.ThrowIfError();
            }
        }

        /// <summary>
        /// 辞書の登録語句数を取得します。
        /// </summary>
        /// <returns></returns>
        public int CountWords()
        {
            var hr = _dll.HVDicGetCount(out int val);
            hr.ThrowIfError();
            return val;
        }

        /// <summary>
        /// 中国語向けの辞書に語句を登録します。
        /// </summary>
        /// <param name="dictionaryWord"></param>
        public void RegWordEx(HitachiEntry dictionaryWord)
        {
            var opt = dictionaryWord.WordOption;
            // The part of speech is converted to an int with ToInt, and the WordOption object is
            // passed as it is. An existing word is handled the same way as in RegWord.
            HitVoiceV4Result hr = _dll.HVDicRegWordEx(dictionaryWord.Word, dictionaryWord.Reading, dictionaryWord.Hinshi.ToInt(), opt);
            if (hr.AsV4Error() == HitVoiceV4Error.HVERR_EXISTWORD) // 登録済み
            {
                _logger.Debug("{0} はすでに登録されています。", dictionaryWord.Word);
            }
            else
            {
                hr.ThrowIfError();
            }
        }

        /// <summary>
        /// 中国語向けの辞書に登録されている単語情報を取得します。 
        /// </summary>
        /// <param name="recNo"></param>
        /// <returns></returns>
        public HitachiEntry ListWordEx(int recNo)
        {
            var sbKanji = new StringBuilder(32);
            var sbKana = new StringBuilder(64);
            // A fresh WordOption is passed for the DLL call to fill in, and the returned
            // part-of-speech int is converted back with ToHitVoiceHinshi.
            var opt = new WordOption();
            var hr = _dll.HVDicListWordEx(recNo, sbKanji, sbKana, out int hinshi, opt);
            hr.ThrowIfError();
            return new HitachiEntry
            {
                Word = sbKanji.ToString(),
                Reading = sbKana.ToString(),
                Hinshi = hinshi.ToHitVoiceHinshi(),
                WordOption = opt,
            };
        }

        /// <summary>
        /// 辞書に単語を登録します。
        /// </summary>
        public void RegWord2(DictionaryWord dictionaryWord)
        {
            // When the second-generation calls are unavailable this falls back to RegWord and
            // drops Kanagaki. On the supported path, a null Kanagaki is sent as 0.
            if (!_dll.HVDic2Supported)
            {
                RegWord(dictionaryWord);
                return;
            }

            HitVoiceV4Result hr = _dll.HVDicRegWord2(dictionaryWord.Hyoki, dictionaryWord.Yomi, dictionaryWord.AccMae, dictionaryWord.AccAto, dictionaryWord.Kanagaki.GetValueOrDefault());
            if (hr.AsV4Error() == HitVoiceV4Error.HVERR_EXISTWORD) // 登録済み
            {
                _logger.Debug("{0} はすでに登録されています。", dictionaryWord.Hyoki);
            }
            else
            {
                hr.ThrowIfError();
            }
        }

        /// <summary>
        /// 指定した語句に対する読み、アクセント、カナ表記のふりがなの情報を取得します。
        /// </summary>
        /// <param name="hyoki">取得したい語句。</param>
        /// <returns>語句</returns>
        public DictionaryWord GetWord2(string hyoki)
        {
            // On the fallback path the returned Kanagaki is null; on the supported path it is
            // whatever value the DLL reported.
            if (!_dll.HVDic2Supported)
            {
                return GetWord(hyoki);
            }

            var sb = new StringBuilder(64);
            var hr = _dll.HVDicGetWord2(hyoki, sb, out int accMae, out int accAto, out int kanagaki);
            hr.ThrowIfError();
            return new DictionaryWord
            {
                Hyoki = hyoki,
                Yomi = sb.ToString(),
                AccMae = accMae,
                AccAto = accAto,
                Kanagaki = kanagaki
            };
        }

        /// <summary>
        /// 辞書の単語を表示します。
        /// </summary>
        /// <param name="recNo">何番目の登録情報かを示すレコード番号を指定します。</param>
        /// <returns>語句。</returns>
        public DictionaryWord ListWord2(int recNo)
        {
            // The fallback returns a word with Kanagaki set to null, and uses the same 32 and 64
            // buffer sizes as ListWord.
            if (!_dll.HVDic2Supported)
            {
                return ListWord(recNo);
            }

            var sbHyoki = new StringBuilder(32);
            var sbYomi = new StringBuilder(64);
            var hr = _dll.HVDicListWord2(recNo, sbHyoki, sbYomi, out int accMae, out int accAto, out int kanagaki);
            hr.ThrowIfError();
            return new DictionaryWord
            {
                Hyoki = sbHyoki.ToString(),
                Yomi = sbYomi.ToString(),
                AccMae = accMae,
                AccAto = accAto,
                Kanagaki = kanagaki
            };
        }


        /// <summary>
        /// 中国語向けの辞書に語句を登録します。 
        /// </summary>
        /// <param name="dictionaryWord"></param>
        /// <param name="kanagaki"></param>
        public void RegWordEx2(HitachiEntry dictionaryWord, int kanagaki)
        {
            // The fallback calls RegWordEx, so the kanagaki argument is ignored.
            if (!_dll.HVDic2Supported)
            {
                this.RegWordEx(dictionaryWord);
                return;
            }
            var opt = dictionaryWord.WordOption;
            var hr = _dll.HVDicRegWordEx2(dictionaryWord.Word, dictionaryWord.Reading, dictionaryWord.Hinshi.ToInt(), opt, kanagaki);
            if (hr.AsV4Error() == HitVoiceV4Error.HVERR_EXISTWORD) // 登録済み
            {
                _logger.Debug("{0} はすでに登録されています。", dictionaryWord.Word);
            }
            else
            {
                hr.ThrowIfError();
            }
        }

        /// <summary>
        /// 中国語向けの辞書に登録されている単語情報を取得します。
        /// </summary>
        /// <param name="recNo"></param>
        /// <param name="kanagaki"></param>
        /// <returns></returns>
        public HitachiEntry ListWordEx2(int recNo, out int kanagaki)
        {
            if (!_dll.HVDic2Supported)
            {
                // The out parameter must be assigned on every path, so the fallback reports 0
                // before delegating to ListWordEx.
                kanagaki = 0;
                return this.ListWordEx(recNo);
            }

            var sbKanji = new StringBuilder(32);
            var sbKana = new StringBuilder(64);
            var opt = new WordOption();
            // kanagaki is returned only through the out parameter; the HitachiEntry built below
            // does not carry it.
            var hr = _dll.HVDicListWordEx2(recNo, sbKanji, sbKana, out int hinshi, opt, out kanagaki);
            hr.ThrowIfError();

            return new HitachiEntry
            {
                Word = sbKanji.ToString(),
                Reading = sbKana.ToString(),
                Hinshi = hinshi.ToHitVoiceHinshi(),
                WordOption = opt,
            };
        }

        /// <summary>
        /// This is a lazy iterator. CountWords runs on the first MoveNext, not when the method is
        /// called, and record numbers 0 to count - 1 are then read one at a time. The sequence must
        /// be enumerated before this context is disposed, and the count is not read again if the
        /// dictionary changes during enumeration.
        /// </summary>
        public IEnumerable<HitachiEntry> ListWordsEx()
        {
            int count = this.CountWords();
            for (int i = 0; i < count; i++)
            {
                yield return this.ListWordEx(i);
            }
        }
    }
}
