/*
 * Declares the contracts for driving the Hitachi speech engine through a shared context and
 * per-thread contexts. A caller sets defaults and reaches dictionaries through IHitVoiceContext,
 * then gets an IHitVoiceThreadContext, directly or by awaiting. That thread context speaks text,
 * yields audio bytes, writes wave files or builds sym strings. Thread contexts carry their own
 * Ex-suffixed copies of the settings. Dictionary work happens inside a disposable context that
 * OpenDictionary returns.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Cydevex.RealNarrators.Audio;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.Types
{
    public interface IHitVoiceAudioOperation
    {
        /// <summary>
        /// Audio arrives as a sequence of byte chunks pushed to observers, not as one finished
        /// buffer.
        /// </summary>
        IObservable<byte[]> WaveOut(string text);
        /// <summary>
        /// Each Sym variant takes a sym string in place of plain text, the same string type that
        /// MakeSym returns and CheckSym accepts.
        /// </summary>
        IObservable<byte[]> WaveOutSym(string sym);
        Task Talk(string text, CancellationToken token);
        Task TalkSym(string sym, CancellationToken token);
        Task WaveFile(string text, string waveFile, CancellationToken token);
        Task WaveFileSym(string sym, string waveFile, CancellationToken token);
        void Pause();
        void Continue();
        void Next();
    }

    public interface IHitVoiceConfigOperation
    {
        int Kind { get; set; }

        int Speed { get; set; }

        int Pitch { get; set; }

        int Volume { get; set; }

        int Format { get; set; }

        HitachiEmotion Emotion { get; set; }

        HitachiEffect Effect { get; set; }

        int Intonation { get; set; }

        bool Unvoice { get; set; }

        int EndPause { get; set; }

        bool ReadTime { get; set; }

        bool ReadDate { get; set; }

        bool ReadTel { get; set; }

        bool ReadMDate { get; set; }

        bool ReadDay { get; set; }

        HitachiReadAlpha ReadAlpha { get; set; }

        HitachiReadNum ReadNum { get; set; }

        string ReadSign { get; set; }

        HitachiDelimiters Delimiter { get; set; }

        bool Filter { get; set; }

        bool Nasal { get; set; }

        int Command { get; set; }

        int Furigana { get; set; }

        int Furigana2 { get; set; }

        /// <summary>
        /// The pause settings are arrays of durations, and EffectParam pairs each duration with an
        /// integer.
        /// </summary>
        TimeSpan [] EndPauseParam { get; set; }
        TimeSpan[] CmdPauseParam { get; set; }
        (TimeSpan, int) [] EffectParam { get; set; }
    }

    public interface IHitVoiceSymbolOperation
    {
        string MakeSym(string text);

        bool CheckSym(string sym);
    }

    public interface IHitVoiceContext : IHitVoiceConfigOperation, IHitVoiceDictionaryOperation
    {
        /// <summary>
        /// Exposes the thread contexts as a read-only list, so callers cannot add or remove entries
        /// through it.
        /// </summary>
        IReadOnlyList<IHitVoiceThreadContext> ThreadContexts { get; }

        IHitVoiceThreadContext GetThreadContext();

        Task<IHitVoiceThreadContext> GetThreadContextAsync();
    }

    public interface IHitVoiceThreadContext : IHitVoiceAudioOperation, IHitVoiceSettingOperation, IHitVoiceSymbolOperation
    {
        /// <summary>
        /// Only a getter is exposed, so the busy state is set by the implementation, not by the
        /// caller.
        /// </summary>
        bool IsBusy { get; }        
    }

    public interface IHitVoiceSettingOperation
    {
        /// <summary>
        /// Each member mirrors an IHitVoiceConfigOperation property under an Ex suffix, but the
        /// three array parameters have no counterpart here.
        /// </summary>
        int KindEx { get; set; }

        int SpeedEx { get; set; }

        int PitchEx { get; set; }

        int VolumeEx { get; set; }

        int FormatEx { get; set; }

        HitachiEmotion EmotionEx { get; set; }

        HitachiEffect EffectEx { get; set; }

        int IntonationEx { get; set; }

        bool UnvoiceEx { get; set; }

        int EndPauseEx { get; set; }

        bool ReadTimeEx { get; set; }

        bool ReadDateEx { get; set; }

        bool ReadTelEx { get; set; }

        bool ReadMDateEx { get; set; }

        bool ReadDayEx { get; set; }

        HitachiReadAlpha ReadAlphaEx { get; set; }

        HitachiReadNum ReadNumEx { get; set; }

        string ReadSignEx { get; set; }
        HitachiDelimiters DelimiterEx { get; set; }

        bool FilterEx { get; set; }

        bool NasalEx { get; set; }

        int CommandEx { get; set; }

        int FuriganaEx { get; set; }

        int Furigana2Ex { get; set; }
    }

    public interface IHitVoiceDictionaryOperation
    {
        IHitVoiceDictionaryOperationContext OpenDictionary();
    }

    /// <summary>
    /// Implementations are IDisposable, so each context from OpenDictionary should be disposed once
    /// its word operations are done.
    /// </summary>
    public interface IHitVoiceDictionaryOperationContext : IDisposable
    {
        void RegWord(DictionaryWord dictionaryWord);
        DictionaryWord GetWord(string hyoki);
        DictionaryWord ListWord(int recNo);
        void DeleteWord(string hyoki);
        int CountWords();
        void RegWordEx(HitachiEntry dictionaryWord);
        HitachiEntry ListWordEx(int recNo);
        void RegWord2(DictionaryWord dictionaryWord);
        DictionaryWord GetWord2(string hyoki);
        DictionaryWord ListWord2(int recNo);
        void RegWordEx2(HitachiEntry dictionaryWord, int kanagaki);
        /// <summary>
        /// The kanagaki value comes back through an out parameter, matching the argument that
        /// RegWordEx2 takes.
        /// </summary>
        HitachiEntry ListWordEx2(int recNo, out int kanagaki);
        /// <summary>
        /// Unlike ListWordEx, this takes no record number and yields the entries as one sequence.
        /// </summary>
        IEnumerable<HitachiEntry> ListWordsEx();
    }
}
