using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper
{
    /// <summary>hvlib.h
    /// </summary>
    /// <param name="pause">ポーズ</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV,HVERR_*</returns>
    public delegate int HVSetEndPause(int pause);

    /// <summary>hvlib.h
    ///  スレッド指定用
    /// </summary>
    /// <param name="pause">ポーズ</param>
    /// <param name="threadno">スレッド番号</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetEndPauseEx(int pause, int threadno);
    

    /// <summary>hvlib.h
    ///  文末ポーズの変更
    /// </summary>
    /// <param name="pause">ポーズ</param>
    /// <param name="param">文章の終わりを示す文字の設定 (=HVSetPoints(無効))</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetEndPauseParam(int pause, int param);
    
    /// <summary>hvlib.h
    ///  波形をなまらせます。
    /// </summary>
    /// <param name="filter">波形をなまらせる回数</param>
    /// <returns>正常終了　HVERR_OK　エラー　</returns>
    public delegate int HVSetFilter(int filter);

    /// <summary>hvlib.h
    ///  波形をなまらせます。
    ///  スレッド指定用
    /// </summary>
    /// <param name="filter">波形をなまらせる回数</param>
    /// <param name="threadno">スレッド番号</param>
    /// <returns>正常終了　HVERR_OK　エラー　</returns>
    public delegate int HVSetFilterEx(int filter, int threadno);

    /// <summary>hvlib.h
    ///  HVSetFormatのみ使用できる。
    /// </summary>
    /// <param name="formatid">出力フォーマット</param>
    /// <returns>正常終了　HVERR_OK　エラー　</returns>
    public delegate int HVSetFormat(int formatid);

    /// <summary>hvlib.h
    ///  HVSetFormatのみ使用できる。
    ///  スレッド指定用
    /// </summary>
    /// <param name="formatid">出力フォーマット</param>
    /// <param name="threadno">スレッド番号</param>
    /// <returns>正常終了　HVERR_OK　エラー　</returns>
    public delegate int HVSetFormatEx(int formatid, int threadno);

    /// <summary>hvlib.h
    /// </summary>
    /// <param name="furigana">ふりがなへの変換の有無</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV,HVERR_*</returns>
    public delegate int HVSetFurigana(int furigana);

    /// <summary>hvlib.h
    /// </summary>
    /// <param name="furigana">ふりがなへの変換の有無</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV,HVERR_*</returns>
    public delegate int HVSetFurigana2(int furigana);

    /// <summary>hvlib.h
    ///  スレッド指定用
    /// </summary>
    /// <param name="furigana">ふりがなへの変換の有無</param>
    /// <param name="threadno">スレッド番号</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV,HVERR_*</returns>
    public delegate int HVSetFurigana2Ex(int furigana, int threadno);
    
    /// <summary>hvlib.h
    ///  スレッド指定用
    /// </summary>
    /// <param name="furigana">ふりがなへの変換の有無</param>
    /// <param name="threadno">スレッド番号</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV,HVERR_*</returns>
    public delegate int HVSetFuriganaEx(int furigana, int threadno);

    /// <summary>hvlib.h
    /// </summary>
    /// <param name="into">抑揚</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetIntonation(int into);

    /// <summary>hvlib.h
    ///  スレッド指定用
    /// </summary>
    /// <param name="into">抑揚</param>
    /// <param name="threadno">スレッド番号</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetIntonationEx(int into, int threadno);
    
    /// <summary>hvlib.h
    /// </summary>
    /// <param name="kind">声質の指定</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetKind(int kind);

    /// <summary>hvlib.h
    ///  スレッド指定用
    /// </summary>
    /// <param name="kind">声質の指定</param>
    /// <param name="threadno">スレッド番号</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetKindEx(int kind, int threadno);

    /// <summary>hvlib.h
    /// パス名は、コードページが日本語(Shift-JIS)の文字列を指定してください。
    /// </summary>
    /// <param name="tracelogpath">トレースログファイルパス名</param>
    /// <param name="errlogpath">異常終了検出のログファイルパス名</param>
    /// <param name="intextlogpath">合成音声付加情報のログファイルパス名</param>
    /// <param name="traceloglevel">トレースログメッセージレベル</param>
    /// <param name="errloglevel">異常終了検出ログメッセージレベル</param>
    /// <param name="intextloglevel">合成音声付加情報ログメッセージレベル</param>
    /// <param name="logswtime">トレースログ採取開始時刻</param>
    public delegate int HVSetLogFile(
        [MarshalAs(UnmanagedType.LPStr)]string tracelogpath,
        [MarshalAs(UnmanagedType.LPStr)]string errlogpath,
        [MarshalAs(UnmanagedType.LPStr)]string intextlogpath,
        int traceloglevel,
        int errloglevel,
        int intextloglevel,
        int logswtime);

    /// <summary>hvlib.h
    /// </summary>
    /// <param name="nasal">鼻濁音</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetNasal(int nasal);

    /// <summary>hvlib.h
    ///  スレッド指定用
    /// </summary>
    /// <param name="nasal">鼻濁音</param>
    /// <param name="threadno">スレッド番号</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetNasalEx(int nasal, int threadno);
    
    /// <summary>hvlib.h
    /// </summary>
    /// <param name="pitch">声の高さ</param>
    /// <returns>正常終了　HVERR_OK　エラー　</returns>
    public delegate int HVSetPitch(int pitch);

    /// <summary>hvlib.h
    ///  スレッド指定用
    /// </summary>
    /// <param name="pitch">声の高さ</param>
    /// <param name="threadno">スレッド番号</param>
    /// <returns>正常終了　HVERR_OK　エラー</returns>
    public delegate int HVSetPitchEx(int pitch, int threadno);
    
    /// <summary>hvlib.h
    ///  数字読みのみ
    /// </summary>
    /// <param name="type">読み情報の種別</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetReadAlpha(int type);

    /// <summary>hvlib.h
    ///  数字読みのみ
    ///  スレッド指定用
    /// </summary>
    /// <param name="type">読み情報の種別</param>
    /// <param name="threadno">スレッド番号</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetReadAlphaEx(int type, int threadno);
    
    /// <summary>hvlib.h
    /// </summary>
    /// <param name="type">日付数詞の読み情報</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetReadDate(int type);

    /// <summary>hvlib.h
    ///  スレッド指定用
    /// </summary>
    /// <param name="type">日付数詞の読み情報</param>
    /// <param name="threadno">スレッド番号</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetReadDateEx(int type, int threadno);
    
    /// <summary>hvlib.h
    /// </summary>
    /// <param name="type">曜日の読み情報</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetReadDay(int type);

    /// <summary>hvlib.h
    ///  スレッド指定用
    /// </summary>
    /// <param name="type">曜日の読み情報</param>
    /// <param name="threadno">スレッド番号</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetReadDayEx(int type, int threadno);
    
    /// <summary>hvlib.h
    /// </summary>
    /// <param name="type">月日の読み情報</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetReadMDate(int type);

    /// <summary>hvlib.h
    ///  スレッド指定用
    /// </summary>
    /// <param name="type">月日の読み情報</param>
    /// <param name="threadno">スレッド番号</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetReadMDateEx(int type, int threadno);
    
    /// <summary>hvlib.h
    /// </summary>
    /// <param name="type">数字の読み情報</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetReadNum(int type);

    /// <summary>hvlib.h
    ///  スレッド指定用
    /// </summary>
    /// <param name="type">数字の読み情報</param>
    /// <param name="threadno">スレッド番号</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetReadNumEx(int type, int threadno);
    
    /// <summary>hvlib.h
    /// </summary>
    /// <param name="kind">数式記号 (第1パラメータ)</param>
    /// <param name="type">記号の読み情報</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_*</returns>
    public delegate int HVSetReadSign(int kind, int type);

    /// <summary>hvlib.h
    ///  スレッド指定用
    /// </summary>
    /// <param name="kind">数式記号 (第1パラメータ)</param>
    /// <param name="type">記号の読み情報</param>
    /// <param name="threadno">スレッド番号</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_*</returns>
    public delegate int HVSetReadSignEx(int kind, int type, int threadno);
    
    /// <summary>hvlib.h
    /// </summary>
    /// <param name="type">電話番号の読み情報</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetReadTel(int type);

    /// <summary>hvlib.h
    ///  スレッド指定用
    /// </summary>
    /// <param name="type">電話番号の読み情報</param>
    /// <param name="threadno">スレッド番号</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetReadTelEx(int type, int threadno);
    
    /// <summary>hvlib.h
    /// </summary>
    /// <param name="type">時刻の読み情報</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetReadTime(int type);

    /// <summary>hvlib.h
    ///  スレッド指定用
    /// </summary>
    /// <param name="type">時刻の読み情報</param>
    /// <param name="threadno">スレッド番号</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetReadTimeEx(int type, int threadno);
    
    /// <summary>hvlib.h
    /// </summary>
    /// <param name="speed">発声速度</param>
    /// <returns>正常終了　HVERR_OK　エラー　</returns>
    public delegate int HVSetSpeed(int speed);

    /// <summary>hvlib.h
    ///  スレッド指定用
    /// </summary>
    /// <param name="speed">発声速度</param>
    /// <param name="threadno">スレッド番号</param>
    /// <returns>正常終了　HVERR_OK　エラー　</returns>
    public delegate int HVSetSpeedEx(int speed, int threadno);
    
    /// <summary>hvlib.h
    /// </summary>
    /// <param name="type">無声化</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetUnvoice(int type);

    /// <summary>hvlib.h
    ///  スレッド指定用
    /// </summary>
    /// <param name="type">無声化</param>
    /// <param name="threadno">スレッド番号</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV</returns>
    public delegate int HVSetUnvoiceEx(int type, int threadno);
    
    /// <summary>hvlib.h
    /// </summary>
    /// <param name="volume">音量</param>
    /// <returns>正常終了　HVERR_OK　エラー　</returns>
    public delegate int HVSetVolume(int volume);

    /// <summary>hvlib.h
    ///  スレッド指定用
    /// </summary>
    /// <param name="volume">音量</param>
    /// <param name="threadno">スレッド番号</param>
    /// <returns>正常終了　HVERR_OK　エラー　</returns>
    public delegate int HVSetVolumeEx(int volume, int threadno);
    
    /// <summary>hvlib.h
    /// </summary>
    /// <param name="threadno">スレッド番号</param>
    /// <param name="endflag">処理状態</param>
    /// <param name="endcode">エラーコード</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_THREAD,HVERR_NOTDEFINE</returns>
    public delegate int HVStatus(int threadno, ref int endflag, ref int endcode);
    
    /// <summary>hvlib.h
    /// </summary>
    /// <param name="threadno">スレッド番号</param>
    /// <param name="symbol">読み記号列</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_TRANS,HVERR_SYMBOLさらにトレースログ(HVSetLogFile)参照</returns>
    public delegate int HVSymPreset(
        int threadno,
        [MarshalAs(UnmanagedType.LPStr)]string symbol);

    /// <summary>hvlib.h
    /// </summary>
    /// <param name="threadno">スレッド番号</param>
    /// <param name="str">文字列のアドレス</param>
    /// <param name="mode">音声出力の動作モード</param>
    /// <returns>正 常終了　HVERR_OK　エラー　HVERR_*</returns>
    public delegate int HVTalk(
        int threadno, 
        [MarshalAs(UnmanagedType.LPStr)]string str, 
        int mode);

    /// <summary>hvlib.h
    /// </summary>
    /// <param name="threadno">スレッド番号</param>
    /// <param name="symbol">読み記号列</param>
    /// <param name="mode">音声出力の動作モード</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_*</returns>
    public delegate int HVTalkSym(
        int threadno, 
        [MarshalAs(UnmanagedType.LPStr)]string symbol, 
        int mode);
    
    /// <summary>hvlib.h
    /// </summary>
    public delegate void HVTermLib();

    /// <summary>hvlib.h
    /// </summary>
    /// <param name="threadno">スレッド番号</param>
    /// <param name="str">文字列のアドレス</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_TRANS,HVERR_SYMBOL さらにトレースログ(HVSetLogFile)参照</returns>
    public delegate int HVTextPreset(
        int threadno,
        [MarshalAs(UnmanagedType.LPStr)]string str);

    /// <summary>hvlib.h
    /// </summary>
    /// <returns>正常終了　HVERR_OK　エラー　</returns>
    public delegate int HVUpdateUserDic();

    /// <summary>hvlib.h
    /// </summary>
    /// <param name="version">バージョン情報</param>
    public delegate int HVVersion(StringBuilder version);

    /// <summary>hvlib.h
    /// </summary>
    /// <param name="threadno">スレッド番号</param>
    /// <param name="str">文字列のアドレス</param>
    /// <param name="filename">ファイルパス名</param>
    /// <param name="mode">音声出力の動作モード</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_ICONV,HVERR_*</returns>
    public delegate int HVWaveFile(
        int threadno,
        [MarshalAs(UnmanagedType.LPStr)]string str,
        [MarshalAs(UnmanagedType.LPStr)]string filename,
        int mode);

    /// <summary>hvlib.h
    /// </summary>
    /// <param name="threadno">スレッド番号</param>
    /// <param name="symbol">読み記号列</param>
    /// <param name="filename">ファイル名</param>
    /// <param name="mode">音声出力の動作モード</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_*</returns>
    public delegate int HVWaveFileSym(
        int threadno,
        [MarshalAs(UnmanagedType.LPStr)]string symbol,
        [MarshalAs(UnmanagedType.LPStr)]string filename,
        int mode);

    /// <summary>hvlib.h
    /// </summary>
    /// <param name="threadno">スレッド番号</param>
    /// <param name="wavbuf">波形データ格納バッファのアドレス</param>
    /// <param name="bufsize">波形データ格納バッファのサイズ</param>
    /// <param name="wavsize">格納サイズ</param>
    /// <param name="endflag">終了フラグ</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_SMALLBUF,HVERR_PATH,HVERR_THREAD,HVERR_*</returns>
    public delegate int HVWaveOut(
        int threadno,
        IntPtr/*char**/ wavbuf,
        int bufsize,
        ref int wavsize,
        ref int endflag);

    /// <summary>hvlib.h
    /// </summary>
    /// <param name="datpath">ライブラリ辞書を格納しているディレクトリ名</param>
    /// <param name="threadnum">最大スレッド数</param>
    /// <param name="strmax">変換対象文字列の最大バイト数</param>
    /// <param name="workbufsize">ワーク領域サイズ</param>
    /// <returns>正常終了　HVERR_OK　エラー　HVERR_PATH,HVERR_BUFSIZE,HVERR_HEAP,HVERR_TRANS,HVERR_SYMBOL,HVERR_WORKFILE</returns>
    public delegate int HVWorkBufSize(
        [MarshalAs(UnmanagedType.LPStr)]string datpath,
        int threadnum,
        int strmax,
        ref int workbufsize);
}
