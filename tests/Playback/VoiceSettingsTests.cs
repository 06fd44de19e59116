/*
 * Checks how narration settings change as readings and their inline tags come in. TestMsSettings
 * serves both as the Microsoft voice settings and as the dictionary config. Each instance has a
 * random database name, so every test gets its own dictionary file. Provider() builds a
 * PlayingSettingsProvider that starts from TestMsSettings.Start() in both of its first two
 * arguments, with a Microsoft synth made of the SAPI synth and two empty synths; VoiceServiceTests
 * reuses this wiring.
 */
using System.IO;
using System.Linq;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.Tests.Text;
using Cydevex.RealNarrators.TextProcessing;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Ms;
using Cydevex.RealNarrators.Voices.Ms.Empty;
using Cydevex.RealNarrators.Voices.SAPI;
using NLog;
using Xunit;

namespace Cydevex.RealNarrators.Tests.Playback
{
    internal class TestMsSettings : IMsVoiceSettings, IDictionaryConfig
    {
        public string MsName { get; set; } = "Haruka";
        public int MsSpeed { get; set; }
        public int MsVolume { get; set; } = 100;
        public float MsFast { get; set; } = 1;
        public bool MsHighCutFilter { get; set; }
        /// <summary>
        /// A new random name per instance keeps the dictionary databases of separate tests apart.
        /// </summary>
        public string FileName { get; set; } = Path.GetRandomFileName() + ".db";
        public bool SimpleEnabled => true;
        public bool MuteEnabled => true;
        public bool HitachiEnabled => true;
        public bool HitachiSymEnabled => true;

        // Narration settings: Hitachi V4 narrator 1000 at speed 5 (Current() copies no engine: Hitachi).
        public static PlayingSettings Start() => new PlayingSettings(new TestMsSettings())
        {
            EngineType = EngineType.HitachiV4, HitachiKind = 1000, HitachiSpeed = 5, HitachiVolume = 5, HitachiFast = 1,
        };
    }

    public class VoiceSettingsTests
    {
        static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        internal static (PlayingSettingsProvider, MsVoiceSynthes, DictionaryService) Provider()
        {
            var tagList = TestVoices.TagList();
            var dictionary = new DictionaryService(new TestMsSettings(), Logger);
            var ms = new MsVoiceSynthes(new SapiVoiceSynth(new TestVoices()), new EmptyMsspVoiceSynth(), new EmptyWrtVoiceSynth(),
                new MsVoiceSplitter(tagList, dictionary));
            var start = TestMsSettings.Start();
            return (new PlayingSettingsProvider(start, start, new VoiceSettingRewriter(tagList, Logger), ms, Logger), ms, dictionary);
        }

        [Fact]
        public void InlineTagsRewriteHitachiAndMicrosoftSettings()
        {
            var (provider, _, _) = Provider();
            var seg = new StringSegment("x");

            // <VS7> sets the Hitachi speed to 7 and <VV3> the volume to 3; the narrator stays 1000
            // from Start, and the engine comes back as plain Hitachi.
            var hitachi = provider.Update(provider.Current(), new AutoReadingInfo(seg, "<VS7>はい<VV3>", "はい"));
            Assert.Equal((EngineType.Hitachi, 1000, 7, 3), (hitachi.EngineType, hitachi.HitachiKind, hitachi.HitachiSpeed, hitachi.HitachiVolume));

            // Starting from the previous result, the reading's narrator 2000 replaces 1000, <VP2>
            // sets the pitch to 2, and the speed of 7 carries over.
            var vk = provider.Update(hitachi, new HitachiReadingInfo(seg, "<VP2>いいえ", "いいえ", EngineType.HitachiV4, 2000));
            Assert.Equal((EngineType.Hitachi, 2000, 2, 7), (vk.EngineType, vk.HitachiKind, vk.HitachiPitch, vk.HitachiSpeed));

            // A SAPI reading switches to Zira, with <SVS5> giving speed 5 and <SVV80> volume 80;
            // the Hitachi narrator 2000 from before is kept alongside.
            var ms = provider.Update(vk, new SapiReadingInfo(seg, "<SVS5>hello<SVV80>", "hello", EngineType.Sapi, "Zira"));
            Assert.Equal((EngineType.Sapi, "Zira", 5, 80), (ms.EngineType, ms.MsName, ms.MsSpeed, ms.MsVolume));
            Assert.Equal(2000, ms.HitachiKind);
        }

        [Fact]
        public void LastVoiceTagOfATextChoosesTheEngine()
        {
            var rewriter = new VoiceSettingRewriter(TestVoices.TagList(), Logger);
            // A copy of the start settings moved to the V3 engine with narrator 3, so any engine
            // change below shows up against it.
            var v3 = new PlayingSettings(TestMsSettings.Start()) { EngineType = EngineType.HitachiV3, HitachiKind = 3 };

            // Tags are applied left to right: the Zira change sets the Microsoft name first, then
            // <VK2000> switches to V4 narrator 2000, so the last tag picks the engine while the
            // name stays set.
            var toV4 = rewriter.Rewrite("<SVChangeZira>a<VK2000>b", v3);
            Assert.Equal((EngineType.HitachiV4, 2000, "Zira"), (toV4.EngineType, toV4.HitachiKind, toV4.MsName));
            // In the reversed order the SAPI change comes last and wins.
            Assert.Equal(EngineType.Sapi, rewriter.Rewrite("<VK2000>a<SVChangeZira>b", v3).EngineType);
            Assert.Equal(EngineType.HitachiV3, rewriter.Rewrite("no tags", v3).EngineType);
            // Null settings in give null out, whatever tags the text holds.
            Assert.Null(rewriter.Rewrite("<VS1>", (IVoiceSettings)null));
        }

        [Fact]
        public void LanguageChoosesAVoiceOfThatLanguage()
        {
            var (provider, _, _) = Provider();

            // English picks the SAPI voice Zira and Japanese picks Hitachi; an optional tag text
            // is applied on top, here giving speed 7.
            var en = provider.Current(KnownLanguage.英語);
            Assert.Equal((EngineType.Sapi, "Zira"), (en.EngineType, en.MsName));
            Assert.Equal(EngineType.Hitachi, provider.Current(KnownLanguage.日本語).EngineType);
            Assert.Equal(7, provider.Current(KnownLanguage.日本語, "<VS7>").HitachiSpeed);
        }
    }
}
