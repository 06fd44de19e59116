/*
 * Implements IHitVoiceWrapper with no engine behind it: every int-returning method returns 0,
 * every result object has ErrorCode 0, synthesis yields empty byte arrays, ReadDict yields no
 * records, and no state is kept. HitVoiceDicEdit.ALL leaves instances of it out of opening and
 * closing, while its direct calls there stay harmless because OR with 0 keeps the other engine's
 * code, for example 5 | 0 is 5.
 */
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper
{
    internal class NullHitVoiceWrapper : IHitVoiceWrapper
    {
        public void Dispose()
        {
        }

        public int DicClose(bool update)
        {
            return 0;
        }

        public int DicDelWord(string word)
        {
            return 0;
        }

        public HitVoiceDicGetCountResult DicGetCount()
        {
            return new HitVoiceDicGetCountResult();
        }

        /// <summary>
        /// Word and Reading stay null while HasError is false, so callers that check only HasError
        /// get null strings.
        /// </summary>
        public HitVoiceDicListWordResult DicListWord(int recno)
        {
            return new HitVoiceDicListWordResult();
        }

        public HitVoiceDicListWordExResult DicListWordEx(int recno)
        {
            return new HitVoiceDicListWordExResult();
        }

        public int DicOpen()
        {
            return 0;
        }

        public int DicRegWord(string word, string reading, int accmae, int accato)
        {
            return 0;
        }

        public int DicRegWordEx(string word, string reading, int hinshi, WordOption wo)
        {
            return 0;
        }

        public HitVoiceGetReadSignResult GetReadSign(string kind) => new HitVoiceGetReadSignResult();

        public HitVoiceGetReadSignResult GetReadSign(int kind) => new HitVoiceGetReadSignResult();

        /// <summary>
        /// An empty array rather than null, so callers can read Length without a null check.
        /// </summary>
        public HitVoiceSynthResult GetTextWave(string text) => new HitVoiceSynthResult(0, new byte[0]);

        public HitVoiceSynthResult GetTextWaveRetry(string text) => new HitVoiceSynthResult(0, new byte[0]);

        public HitVoiceSynthResult GetSymWave(string text) => new HitVoiceSynthResult(0, new byte[0]);

        public HitVoiceSynthResult GetSymWaveRetry(string text) => new HitVoiceSynthResult(0, new byte[0]);

        public string MakeSym(string str) => "";

        public int SetEffect(int effect) => 0;

        public int SetEmotion(int emotion) => 0;

        public int SetEndPause(int endpause) => 0;

        public int SetFilter(int filter) => 0;

        public int SetFormat() => 0;

        public int SetIntonation(int intonation) => 0;

        public int SetKind(int kind) => 0;

        public int SetNasal(int nasal) => 0;

        public int SetPitch(int pitch) => 0;

        public int SetReadAlpha(int type) => 0;

        public int SetReadSign(string kind, int type) => 0;

        public int SetReadSign(int kind, int type) => 0;

        public int SetReadSigns(int kind) => 0;

        public int SetSpeed(int speed) => 0;

        public int SetUnvoice(int unvoice) => 0;

        public int SetVolume(int volume) => 0;

        public DelimiterSetting GetDelimiter() => new DelimiterSetting();

        public int SetDelimiter(DelimiterSetting delim) => 0;

        public int SymPreset(string sym) => 0;

        public int TextPreset(string text) => 0;

        public int UpdateUserDic() => 0;

        /// <summary>
        /// Reports a zero-size buffer with the end flag already set, so a caller reading until
        /// EndFlag stops after one call.
        /// </summary>
        public HitVoiceWaveOutResult WaveOut(int bufsize) => new HitVoiceWaveOutResult(0, new byte[0], 0, true);

        /// <summary>
        /// Empty, so HitVoiceDicEdit.ClearEntries deletes nothing on this side and GetEntries takes
        /// records only from the other engine.
        /// </summary>
        public IEnumerable<HitVoiceDicListWordExResult> ReadDict() => Enumerable.Empty<HitVoiceDicListWordExResult>();

        public void Reset()
        {
        }
    }
}
