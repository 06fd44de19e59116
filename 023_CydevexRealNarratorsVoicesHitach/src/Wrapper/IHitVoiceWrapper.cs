/*
 * Declares a disposable speech-synthesis wrapper: user-dictionary open, edit, list and close,
 * voice and reading settings returning int status codes, text or symbol synthesis returning result
 * objects, and Reset.
 */
using Cydevex.RealNarrators.Audio;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;
using System;
using System.Collections.Generic;

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper
{
	/// <summary>
	/// Common result shape: the raw error code plus a HasError flag.
	/// </summary>
	public interface IHitvoiceResult
	{
		int ErrorCode { get; }

		bool HasError { get; }
	}

	public interface IHitVoiceWrapper : IDisposable
	{
		int DicClose( bool update );

		int DicDelWord( string word );

		HitVoiceDicGetCountResult DicGetCount();

		HitVoiceDicListWordResult DicListWord( int recno );

		HitVoiceDicListWordExResult DicListWordEx( int recno );

		int DicOpen();

		int DicRegWord( string word, string reading, int accmae, int accato );

		/// <param name="wo">単語の情報</param>
		int DicRegWordEx( string word, string reading, int hinshi, WordOption wo );

		HitVoiceGetReadSignResult GetReadSign( string kind );

		HitVoiceGetReadSignResult GetReadSign( int kind );

		HitVoiceSynthResult GetTextWave( string text );

		HitVoiceSynthResult GetTextWaveRetry( string text );

		HitVoiceSynthResult GetSymWave( string text );

		HitVoiceSynthResult GetSymWaveRetry( string text );

		string MakeSym( string str );

		int SetEffect( int effect );

		int SetEmotion( int emotion );

		int SetEndPause( int endpause );

		int SetFilter( int filter );

		/// <summary>
		/// Takes no format id, so the implementation picks the output format itself.
		/// </summary>
		int SetFormat();

		int SetIntonation( int intonation );

		int SetKind( int kind );

		int SetNasal( int nasal );

		int SetPitch( int pitch );

		int SetReadAlpha( int type );

		int SetReadSign( string kind, int type );

		int SetReadSign( int kind, int type );

		int SetReadSigns( int kind );

		int SetSpeed( int speed );

		int SetUnvoice( int unvoice );

		int SetVolume( int volume );

		DelimiterSetting GetDelimiter();

		int SetDelimiter( DelimiterSetting delim );

		int SymPreset( string sym );

		int TextPreset( string text );

		int UpdateUserDic();

		/// <summary>
		/// bufsize is the capacity asked for the returned wave data.
		/// </summary>
		HitVoiceWaveOutResult WaveOut( int bufsize );

		/// <summary>
		/// Yields entries of the same extended type that DicListWordEx returns for one record
		/// number.
		/// </summary>
		IEnumerable<HitVoiceDicListWordExResult> ReadDict();

		void Reset();
	}
}
