/*
 * Stand-in for the Hitachi speech engine (a native Windows DLL that cannot run here), behind the
 * engine seam IHitVoiceContext/IHitVoiceThreadContext that HitVoiceSynth synthesizes through.
 * It keeps the settings it is given, has one thread context (itself), and "speaks" silence: raw
 * 16-bit mono PCM whose length follows the text and the engine speed value (0..9, 0 the fastest),
 * never empty for a non-empty text. MakeSym returns the text as its symbol string. The user
 * dictionary is held in memory. Tests and runs here hand it to HitVoiceSynth in place of the
 * DLL-backed contexts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi.Wrapper.Types;
using NAudio.Wave;

namespace Cydevex.RealNarrators.Voices.Hitachi.StandIn
{
    public class HitVoiceStandIn : IHitVoiceContext, IHitVoiceThreadContext
    {
        private readonly int _sampleRate;
        private readonly List<Word> _words = new List<Word>();

        public HitVoiceStandIn(int sampleRate)
        {
            _sampleRate = sampleRate;
            ThreadContexts = new IHitVoiceThreadContext[] { this };
        }

        public void Dispose()
        {
        }

        // Settings (context and per thread share one set).
        public int Kind { get; set; }
        public int Speed { get; set; }
        public int Pitch { get; set; }
        public int Volume { get; set; }
        public int Format { get; set; }
        public HitachiEmotion Emotion { get; set; }
        public HitachiEffect Effect { get; set; }
        public int Intonation { get; set; }
        public bool Unvoice { get; set; }
        public int EndPause { get; set; }
        public bool ReadTime { get; set; }
        public bool ReadDate { get; set; }
        public bool ReadTel { get; set; }
        public bool ReadMDate { get; set; }
        public bool ReadDay { get; set; }
        public HitachiReadAlpha ReadAlpha { get; set; }
        public HitachiReadNum ReadNum { get; set; }
        public string ReadSign { get; set; }
        public HitachiDelimiters Delimiter { get; set; }
        public bool Filter { get; set; }
        public bool Nasal { get; set; }
        public int Command { get; set; }
        public int Furigana { get; set; }
        public int Furigana2 { get; set; }
        public TimeSpan[] EndPauseParam { get; set; } = new TimeSpan[10];
        public TimeSpan[] CmdPauseParam { get; set; } = new TimeSpan[10];
        public (TimeSpan, int)[] EffectParam { get; set; } = new (TimeSpan, int)[2];

        public int KindEx { get => Kind; set => Kind = value; }
        public int SpeedEx { get => Speed; set => Speed = value; }
        public int PitchEx { get => Pitch; set => Pitch = value; }
        public int VolumeEx { get => Volume; set => Volume = value; }
        public int FormatEx { get => Format; set => Format = value; }
        public HitachiEmotion EmotionEx { get => Emotion; set => Emotion = value; }
        public HitachiEffect EffectEx { get => Effect; set => Effect = value; }
        public int IntonationEx { get => Intonation; set => Intonation = value; }
        public bool UnvoiceEx { get => Unvoice; set => Unvoice = value; }
        public int EndPauseEx { get => EndPause; set => EndPause = value; }
        public bool ReadTimeEx { get => ReadTime; set => ReadTime = value; }
        public bool ReadDateEx { get => ReadDate; set => ReadDate = value; }
        public bool ReadTelEx { get => ReadTel; set => ReadTel = value; }
        public bool ReadMDateEx { get => ReadMDate; set => ReadMDate = value; }
        public bool ReadDayEx { get => ReadDay; set => ReadDay = value; }
        public HitachiReadAlpha ReadAlphaEx { get => ReadAlpha; set => ReadAlpha = value; }
        public HitachiReadNum ReadNumEx { get => ReadNum; set => ReadNum = value; }
        public string ReadSignEx { get => ReadSign; set => ReadSign = value; }
        public HitachiDelimiters DelimiterEx { get => Delimiter; set => Delimiter = value; }
        public bool FilterEx { get => Filter; set => Filter = value; }
        public bool NasalEx { get => Nasal; set => Nasal = value; }
        public int CommandEx { get => Command; set => Command = value; }
        public int FuriganaEx { get => Furigana; set => Furigana = value; }
        public int Furigana2Ex { get => Furigana2; set => Furigana2 = value; }

        // Threads: this object is the only one and is never busy.
        public IReadOnlyList<IHitVoiceThreadContext> ThreadContexts { get; }

        public bool IsBusy => false;

        public IHitVoiceThreadContext GetThreadContext() => this;

        public Task<IHitVoiceThreadContext> GetThreadContextAsync() => Task.FromResult<IHitVoiceThreadContext>(this);

        // Audio.
        /// <summary>
        /// Silence of (50 + 10 * Speed) ms a character.
        /// </summary>
        private byte[] Silence(string text)
        {
            var samples = _sampleRate * (50 + 10 * Math.Clamp(Speed, 0, 9)) / 1000 * Math.Max(1, text.Length);
            return new byte[samples * 2];
        }

        public IObservable<byte[]> WaveOut(string text)
        {
            return string.IsNullOrEmpty(text) ? Observable.Empty<byte[]>() : Observable.Return(Silence(text));
        }

        public IObservable<byte[]> WaveOutSym(string sym) => WaveOut(sym);

        public Task Talk(string text, CancellationToken token) => Task.CompletedTask;

        public Task TalkSym(string sym, CancellationToken token) => Task.CompletedTask;

        public Task WaveFile(string text, string waveFile, CancellationToken token)
        {
            using (var writer = new WaveFileWriter(waveFile, new WaveFormat(_sampleRate, 16, 1)))
            {
                var data = Silence(text);
                writer.Write(data, 0, data.Length);
            }
            return Task.CompletedTask;
        }

        public Task WaveFileSym(string sym, string waveFile, CancellationToken token) => WaveFile(sym, waveFile, token);

        public void Pause()
        {
        }

        public void Continue()
        {
        }

        public void Next()
        {
        }

        public string MakeSym(string text) => text;

        public bool CheckSym(string sym) => !string.IsNullOrEmpty(sym);

        // The user dictionary.
        public IHitVoiceDictionaryOperationContext OpenDictionary() => new DictionaryContext(_words);

        private class Word
        {
            public string Hyoki;
            public string Yomi;
            public int AccMae;
            public int AccAto;
            public HitVoiceHinshi Hinshi;
            public WordOption Option;
            public int Kanagaki;

            public DictionaryWord ToDictionaryWord(int? kanagaki) => new DictionaryWord
            {
                Hyoki = Hyoki, Yomi = Yomi, AccMae = AccMae, AccAto = AccAto, Kanagaki = kanagaki
            };

            public HitachiEntry ToEntry() => new HitachiEntry
            {
                Word = Hyoki, Reading = Yomi, Hinshi = Hinshi, WordOption = Option ?? new WordOption()
            };
        }

        /// <summary>
        /// A word already registered is kept, as the engine refuses it; a missing one reads as null.
        /// </summary>
        private class DictionaryContext : IHitVoiceDictionaryOperationContext
        {
            private readonly List<Word> _words;

            public DictionaryContext(List<Word> words)
            {
                _words = words;
            }

            public void Dispose()
            {
            }

            private void Add(Word word)
            {
                if (_words.All(x => x.Hyoki != word.Hyoki))
                {
                    _words.Add(word);
                }
            }

            private Word Find(string hyoki) => _words.FirstOrDefault(x => x.Hyoki == hyoki);

            private Word At(int recNo) => recNo >= 0 && recNo < _words.Count ? _words[recNo] : null;

            public void RegWord(DictionaryWord w) => RegWord2(w);

            public void RegWord2(DictionaryWord w) => Add(new Word
            {
                Hyoki = w.Hyoki, Yomi = w.Yomi, AccMae = w.AccMae, AccAto = w.AccAto, Kanagaki = w.Kanagaki ?? 0
            });

            public DictionaryWord GetWord(string hyoki) => Find(hyoki)?.ToDictionaryWord(null);

            public DictionaryWord GetWord2(string hyoki) => Find(hyoki) is Word x ? x.ToDictionaryWord(x.Kanagaki) : null;

            public DictionaryWord ListWord(int recNo) => At(recNo)?.ToDictionaryWord(null);

            public DictionaryWord ListWord2(int recNo) => At(recNo) is Word x ? x.ToDictionaryWord(x.Kanagaki) : null;

            public void DeleteWord(string hyoki) => _words.RemoveAll(x => x.Hyoki == hyoki);

            public int CountWords() => _words.Count;

            public void RegWordEx(HitachiEntry e) => RegWordEx2(e, 0);

            public void RegWordEx2(HitachiEntry e, int kanagaki) => Add(new Word
            {
                Hyoki = e.Word, Yomi = e.Reading, Hinshi = e.Hinshi, Option = e.WordOption, Kanagaki = kanagaki
            });

            public HitachiEntry ListWordEx(int recNo) => At(recNo)?.ToEntry();

            public HitachiEntry ListWordEx2(int recNo, out int kanagaki)
            {
                var word = At(recNo);
                kanagaki = word?.Kanagaki ?? 0;
                return word?.ToEntry();
            }

            public IEnumerable<HitachiEntry> ListWordsEx() => _words.Select(x => x.ToEntry()).ToList();
        }
    }
}
