/*
 * Wires a VoiceService the way the program does, with the Hitachi synth driven by HitVoiceStandIn,
 * and checks what it makes of single readings. Service() takes the settings provider, the
 * Microsoft synth and the dictionary from VoiceSettingsTests.Provider, so the Hitachi synth and
 * its source generator share that one dictionary. One test synthesises every reading of a split
 * note in turn and carries the settings forward after each reading. The other test checks which
 * kinds of reading give sound.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Cydevex.RealNarrators.IO;
using Cydevex.RealNarrators.Playback;
using Cydevex.RealNarrators.Tests.Text;
using Cydevex.RealNarrators.TextProcessing;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Hitachi;
using Cydevex.RealNarrators.Voices.Hitachi.StandIn;
using Cydevex.RealNarrators.Voices.Null;
using NAudio.Wave;
using NLog;
using Xunit;

namespace Cydevex.RealNarrators.Tests.Playback
{
    public class VoiceServiceTests
    {
        /// <summary>
        /// Hitachi config with fixed relative engine paths; each instance creates its own temp
        /// "hitachi" folder when it is constructed.
        /// </summary>
        private class Config : IHitachiConfig
        {
            public FileSourceType HitachiFileSource => default;
            public string HitachiDirectory { get; } = Directory.CreateTempSubdirectory("hitachi").FullName;
            public string V3DllPath => "v3.dll";
            public string V3DataPath => "v3";
            public string V4DllPath => "v4.dll";
            public string V4DataPath => "v4";
        }

        // The voice service as the program joins it, with the engine stand-in where the Hitachi
        // engine would be.
        internal static (VoiceService, PlayingSettingsProvider) Service()
        {
            var tagList = TestVoices.TagList();
            var (provider, ms, dictionary) = VoiceSettingsTests.Provider();
            var hitachi = new HitVoiceSynth(new HitachiVoiceInfo(new Config()), dictionary, new HitachiSourceGenerator(tagList, dictionary),
                new VoiceSettingRewriter(tagList, LogManager.GetCurrentClassLogger()), new HitVoiceStandIn(HitVoiceSynth.SampleRate));
            // NullVoiceSynth fills the third engine slot; the Hitachi synth and the Microsoft
            // synth are the first two.
            return (new VoiceService(hitachi, ms, new NullVoiceSynth()), provider);
        }

        [Fact]
        public async Task EachReadingOfANoteIsSynthesisedToWaveData()
        {
            var (service, provider) = Service();
            var split = await TextSplitterTests.Splitter().Split(TextSplitterTests.Note, CancellationToken.None);
            var dir = Directory.CreateTempSubdirectory("voice").FullName;

            var settings = provider.Current();
            var times = new List<(IReadingInfo info, TimeSpan time)>();
            // Main-sequence readings come first and sub-sequence ones after them, and the file
            // names count up across both.
            foreach (var info in split.MainSequence.SelectMany(x => x.ReadingInfos).Concat(split.SubSequence.SelectMany(x => x.ReadingInfos)))
            {
                var wav = Path.Combine(dir, times.Count + ".wav");
                VoiceService.Dump(await service.Synth(info, settings), wav);
                using (var reader = new WaveFileReader(wav))
                {
                    times.Add((info, reader.TotalTime));
                }
                // Settings advance after each reading, so the inline tags of one reading apply to
                // every reading after it; swapping this line with the Synth call would apply them
                // one reading late.
                settings = provider.Update(settings, info);
            }

            // The split note TextSplitterTests.Note gives seven readings across both sequences.
            Assert.Equal(7, times.Count);
            Assert.All(times.Where(x => x.info.Read.Length > 0), x => Assert.True(x.time > TimeSpan.Zero, x.info.Read));
            // The one pause reading becomes exactly two seconds of sound.
            Assert.Equal(TimeSpan.FromSeconds(2), times.Single(x => x.info is SPauseReadingInfo).time);
        }

        [Fact]
        public async Task TheReadingsVoiceChoosesTheEngine()
        {
            var (service, provider) = Service();
            var ms = provider.Current().OverrideMsSetting(EngineType.Sapi, "Zira");
            var seg = new StringSegment("x");

            // The settings name the SAPI voice Zira, yet a Hitachi reading still gives sound, so
            // the reading's own engine decides over the settings.
            var hitachi = await service.Synth(new HitachiReadingInfo(seg, "はい", "はい", EngineType.HitachiV4, 2000), ms);
            Assert.True(hitachi.WaveStream.Length > 0);
            // An auto reading under HitAi settings gives an empty stream, and so does a
            // caption-mode reading under the SAPI settings.
            Assert.Equal(0, (await service.Synth(new AutoReadingInfo(seg, "はい", "はい"), ms.OverrideMsSetting(EngineType.HitAi, ""))).WaveStream.Length);
            Assert.Equal(0, (await service.Synth(new CaptionModeReadingInfo(seg, "", "", 1), ms)).WaveStream.Length);
            Assert.True((await service.SynthSym("シンボル", provider.Current())).WaveStream.Length > 0);
        }
    }
}
