/*
 * The Hitachi engine layer over the engine stand-in: synthesis length by text and speed, the
 * dictionary pushed to the engine on HitachiDicUpdated, and the sign, delimiter and Shift_JIS rules
 * the engine settings rest on.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Cydevex.RealNarrators.IO;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi.Sign;
using Cydevex.RealNarrators.Voices.Hitachi.StandIn;
using Cydevex.RealNarrators.Voices.Hitachi.Wrapper.Utilities;
using NLog;
using Xunit;

namespace Cydevex.RealNarrators.Tests.Hitachi
{
    public class HitachiTests : IDisposable
    {
        /// <summary>
        /// One object serves both configs: HitachiVoiceInfo reads the directory from it and
        /// DictionaryService reads the database file name.
        /// </summary>
        private class Config : IHitachiConfig, IDictionaryConfig
        {
            public FileSourceType HitachiFileSource => default;
            public string HitachiDirectory { get; set; }
            public string V3DllPath => "v3.dll";
            public string V3DataPath => "v3";
            public string V4DllPath => "v4.dll";
            public string V4DataPath => "v4";
            public string FileName { get; set; }
            public bool SimpleEnabled => true;
            public bool MuteEnabled => true;
            public bool HitachiEnabled => true;
            public bool HitachiSymEnabled => true;
        }

        /// <summary>
        /// Holds synthesis settings; tests set only the fields they vary and leave the rest at
        /// their initial values.
        /// </summary>
        private class Setting : IHitachiSetting
        {
            public int HitachiVolume { get; set; }
            public int HitachiPitch { get; set; }
            public int HitachiSpeed { get; set; }
            public int HitachiIntonation { get; set; }
            public HitachiEffect HitachiEffect { get; set; }
            public HitachiEmotion HitachiEmotion { get; set; }
            public int HitachiEndPause { get; set; }
            public bool HitachiFilter { get; set; }
            public int HitachiKind { get; set; }
            public bool HitachiNasal { get; set; }
            public bool HitachiUnvoice { get; set; }
            public float HitachiFast { get; set; } = 1;
            public string HitachiReadSign { get; set; } = "";
            public bool HitachiReadTime { get; set; }
            public bool HitachiReadDate { get; set; }
            public bool HitachiReadTel { get; set; }
            public bool HitachiReadMDate { get; set; }
            public bool HitachiReadDay { get; set; }
            public HitachiReadAlpha HitachiReadAlpha { get; set; }
            public HitachiReadNum HitachiReadNum { get; set; }
            public HitachiDelimiters HitachiDelimiter { get; set; }
        }

        // 020's generator and 007's rewriter are not in this build: one text source, no rewrite.
        private class Sources : IHitachiSourceGenerater, IHitachiSettingRewriter
        {
            public System.Collections.Generic.IEnumerable<IHitachiSource> Get(string text) => new[] { new HitachiTextSource(text, text) };
            public System.Collections.Generic.IEnumerable<IHitachiSource> GetSym(string sym) => new[] { new HitachiSymSource(sym, sym) };
            public IHitachiSetting Rewrite(string text, IHitachiSetting context) => context;
        }

        private readonly string _dir = Directory.CreateTempSubdirectory("hitachi").FullName;
        /// <summary>
        /// The engine is kept in a field so tests can read back what the synth pushed into it; its
        /// sample rate is taken from HitVoiceSynth so both agree.
        /// </summary>
        private readonly HitVoiceStandIn _engine = new HitVoiceStandIn(HitVoiceSynth.SampleRate);

        public void Dispose()
        {
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            Directory.Delete(_dir, true);
        }

        private HitVoiceSynth NewSynth(IHitachiDictionaryProvider provider)
        {
            var config = new Config { HitachiDirectory = _dir };
            // Two Sources instances fill both the source generator and the setting rewriter
            // parameters, so text reaches the engine as one source with the setting unchanged.
            return new HitVoiceSynth(new HitachiVoiceInfo(config), provider, new Sources(), new Sources(), _engine);
        }

        [Fact]
        public async Task SynthesizedLengthFollowsTextAndSpeed()
        {
            var service = new DictionaryService(new Config { FileName = Path.Combine(_dir, "d.db") }, LogManager.GetCurrentClassLogger());
            var synth = NewSynth(service);

            // Returns the byte length of the synthesized wave stream for a text at a given
            // HitachiSpeed, so lengths can be compared.
            async Task<long> Length(string text, int speed) => (await synth.SynthesizeText(text, new Setting { HitachiSpeed = speed })).WaveStream.Length;

            var shortText = await Length("こんにちは", 5);
            var longText = await Length("こんにちは、今日は良い天気です", 5);
            var fast = await Length("こんにちは、今日は良い天気です", 9);
            Assert.True(shortText > 0);
            // A longer text must give more audio at the same speed, and raising HitachiSpeed from
            // 5 to 9 must shorten the same text.
            Assert.True(longText > shortText);
            Assert.True(fast < longText);
            Assert.Equal(0, fast % 2);
        }

        [Fact]
        public void DictionarySaveReachesTheEngine()
        {
            var service = new DictionaryService(new Config { FileName = Path.Combine(_dir, "d.db") }, LogManager.GetCurrentClassLogger());
            // The synth is only constructed and never called again; building it is enough for
            // later dictionary saves to be copied into _engine.
            NewSynth(service);
            using (var ctx = service.CreateContext())
            {
                ctx.Upsert(new HitachiEntry { Word = "東京", Reading = "とーきょー" });
                ctx.Upsert(new HitachiEntry { Word = "弊社", Reading = "へーしゃ" });
                ctx.SaveChanges();
            }
            // Removing 東京 in a second save must also reach the engine, so the engine's list
            // follows the whole saved dictionary, not only additions.
            using (var ctx = service.CreateContext())
            {
                ctx.Remove(ctx.Find<HitachiEntry>("東京"));
                ctx.SaveChanges();
            }

            using (var dic = _engine.OpenDictionary())
            {
                // Entries are listed as word,reading; only 弊社 may remain.
                Assert.Equal(new[] { "弊社,へーしゃ" }, dic.ListWordsEx().Select(x => $"{x.Word},{x.Reading}"));
            }
        }

        [Fact]
        public void SignReadingRoundTripsThroughTheSettingString()
        {
            // A sign string lists the signs to be read, here ！ of group G0 and → of group G5, and
            // GetString gives back the same characters.
            var sign = new HitachiSign("！→");
            Assert.Equal("！→", sign.GetString());
            Assert.Equal(new[] { SignGroupe.G0, SignGroupe.G5 }, sign.Signs.Where(x => x.Read).Select(x => x.Groupe));
            // Default selects every sign, so GetString then returns all of SignA's characters
            // concatenated in order.
            sign.Default();
            Assert.Equal(string.Concat(HitachiSign.SignA.SelectMany(x => x)), sign.GetString());
            // The first entry of the group list offered for choice is the All group.
            Assert.Equal(SignGroupe.All, SignGroupeExtension.GetList()[0].SignGroupe);
        }

        [Fact]
        public void EngineCodesOfSignsAndDelimiters()
        {
            // GetSJisCharCode gives a character's Shift_JIS code as one number: two bytes for
            // full-width ！, one byte for ASCII A.
            Assert.Equal(0x8149, "！".GetSJisCharCode());
            Assert.Equal(0x41, "A".GetSJisCharCode());
            // Every sign has its own two-byte code (the engine takes sign settings by code).
            var codes = HitachiSign.SignA.SelectMany(x => x).Select(Helper.GetSJisCharCode).ToList();
            // The range check rejects any single-byte code, and comparing the distinct count with
            // the full count catches two signs sharing a code.
            Assert.All(codes, c => Assert.InRange(c, 0x8140, 0xFCFC));
            Assert.Equal(codes.Count, codes.Distinct().Count());

            var all = Enumerable.Range(0, 8).Select(HitachiDelimitersHelper.IndexToHitachiDelimiters).ToList();
            Assert.Equal(HitachiDelimiters.Period, all[0]);
            Assert.Equal(HitachiDelimiters.NewLine, all[7]);
            // ORing all eight flags must give 255, so no bit of the low byte is left without a
            // delimiter.
            Assert.Equal(255, (int)all.Aggregate((a, b) => a | b));
        }
    }
}
