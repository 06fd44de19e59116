/*
 * Declares native interop types for the V3 voice engine: a stdcall delegate for a function that
 * configures three log files with matching log levels, and an enum of the engine's numeric error
 * codes. In that enum zero means success and failures fall into bands by hundreds.
 */
using System.Runtime.InteropServices;
using Encoding = System.Text.Encoding;

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V3
{
    /// <summary>
    /// The attribute lets a native function pointer be wrapped as this delegate. StdCall must match
    /// the native export, or the stack is left unbalanced. Each path goes out as a null-terminated
    /// ANSI string, paired by position with its level: trace, error, then input-text.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    internal delegate HitVoiceV3Result HVSetLogFile(
        [MarshalAs(UnmanagedType.LPStr)]string tracelogpath,
        [MarshalAs(UnmanagedType.LPStr)]string errlogpath,
        [MarshalAs(UnmanagedType.LPStr)]string intextlogpath,
        int traceloglevel,
        int errloglevel,
        int intextloglevel,
        int logswtime);

    // ReSharper disable InconsistentNaming
    public enum HitVoiceV3Error
    {
        /// <summary>
        /// Every member has an explicit value, so an integer code maps onto a member by number.
        /// Codes in the gaps, such as 105 or 106, still convert but have no name.
        /// </summary>
        HVERR_NO = 0, /* 成功 */

        HVERR_PARAM  = 101,    /* パラメータ異常                   */
        HVERR_SOHEN  = 102,    /* 層型ファイルが見つからない       */
        HVERR_DICSYS = 103,    /* システム単語辞書が見つからない   */
        HVERR_DICUSR = 104,    /* ユーザ単語辞書が見つからない	   */
        HVERR_TOOLONG = 107,   /* 入力文字列が長すぎる             */
        HVERR_BUFFULL = 108,   /* 入力バッファがいっぱい           */
        HVERR_FILEIO = 109,    /* ファイル読み書きエラー           */
        HVERR_MEMORY = 110,    /* メモリ確保失敗            		   */
        HVERR_INVALSYM = 111,  /* 指定できない記号が指定された	   */
        HVERR_DURDAT = 112,    /* 音素継続時間データが見つからない */
        HVERR_F0DAT = 113,     /* F0データが見つからない           */
        HVERR_EXTRA_SOHEN = 114,/* 追加層型ファイルが見つからない   */
        HVERR_SOHEN_WAVE = 115,/* 層型ファイルの波形表現が誤り     */     
        HVERR_CONN_DIFF = 116, /* 接続出来ない版                   */
        HVERR_SHAREDMEMORY = 117,/* 共有メモリ用パラメータが不正     */

        /// <summary>
        /// The 2xx band covers engine state and buffer conditions, and the 3xx band covers the LA
        /// and VF API layers.
        /// </summary>
        HVERR_NOTBUFSIZE = 201, 	/* 規定バッファサイズより小さい */
        HVERR_NOTINIT = 202, 		/* 初期化されていない 		 */
        HVERR_NOTTEXT = 203, 		/* テキスト未指定             */
        HVERR_WAVEND = 204, 		/* 音声ファイルの終わり 		 */
        HVERR_BUSY = 205, 			/* 使用中                    */

        HVERR_INITLA = 301,	/* LA-APIの初期化に失敗     */
        HVERR_INITTTS = 302,	/* VF-APIの初期化に失敗     */
        HVERR_LAAPI = 303,	/* hv_LA_API関数の呼び間違い*/
        HVERR_TTSAPI = 304,	/* hv_API関数の呼び間違い   */
        HVERR_GETOPT = 305, 	/* パラメタ参照に失敗       */
        HVERR_SETOPT = 306,	/* パラメタ設定に失敗 		*/

        HVERR_DEVOPEN = 401,	/* 音声カードが正常に開けない       */  
        
        /// <summary>
        /// The 5xx band holds word dictionary errors, covering opening, reading, writing and
        /// registration.
        /// </summary>
        HVERR_DICNOTOPEN = 501,/* 単語辞書を開けない                */ 
        HVERR_READDIC = 502,	/* 単語辞書の読み込みに失敗          */
        HVERR_WRITEDIC = 503,	/* 単語辞書の書き込みに失敗          */
        HVERR_HYOKI = 504,		/* 変換元の文字列が指定されていない  */
        HVERR_YOMI = 505,	/* 変換先の文字列が指定されていない  */ 
        HVERR_ACCENT = 506,	/* アクセント指定誤り				   */
        HVERR_MAXWORD = 507,	/* 単語登録数が上限に達している		*/
        HVERR_EXISTWORD = 508,	/* 既に単語が登録されている			*/
        HVERR_NOTFOUND = 509,	/* 指定した単語は、用例辞書に存在しない */

        HVERR_SYSTEM	= 901,	/* システムエラー						*/
    }
    // ReSharper restore InconsistentNaming
}
