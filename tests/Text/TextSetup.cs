/*
 * Shared setup for the text and translation tests. TestVoices implements both the voice-info and
 * the SAPI-voice interfaces, so TagList() can pass the same object for both to the TagList
 * constructor, together with the empty MSSP and WRT voice sets. TestSplitSettings holds the
 * splitter options and the analyser's package directory in one object, which the tests pass in
 * both roles.
 */
using System.Collections.Generic;
using System.Linq;
using Cydevex.RealNarrators.MorphologicalAnalysis;
using Cydevex.RealNarrators.Tags;
using Cydevex.RealNarrators.TextProcessing.SlideNote;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Hitachi;
using Cydevex.RealNarrators.Voices.Hitachi.Voices;
using Cydevex.RealNarrators.Voices.Ms.Empty;
using Cydevex.RealNarrators.Voices.SAPI;

namespace Cydevex.RealNarrators.Tests.Text
{
    // The voices the tag list is built from: the V4 narrators and one Microsoft voice, as on a
    // Windows machine with the engines installed.
    internal class TestVoices : IHitachiVoiceInfo, ISapiVoices
    {
        public IHitachiConfig Config => null;
        public bool IsV3FileAvailable => false;
        public HitachiVoice[] V3AvailableVoice { get; } = new HitachiVoice[0];
        public bool IsV4FileAvailable => true;
        /// <summary>
        /// Every V4 voice from the built-in list, so VK numbers such as 1000 resolve to HitachiV4
        /// in the splitter tests.
        /// </summary>
        public HitachiVoice[] V4AvailableVoice { get; } = HitachiV4Voices.GetV4Voices().ToArray();
        public IReadOnlyCollection<IVoice> Voices { get; } = new IVoice[]
        {
            new Voices.Ms.MsVoice(EngineType.Sapi, "Haruka", KnownLanguage.日本語),
            new Voices.Ms.MsVoice(EngineType.Sapi, "Zira", KnownLanguage.英語),
        };

        public static TagList TagList()
        {
            var v = new TestVoices();
            return new TagList(v, v, new EmptyMsspVoices(), new EmptyWrtVoices());
        }
    }

    internal class TestSplitSettings : ISplitSettings, IMaAppProvider
    {
        public bool SplitCaption { get; set; }
        /// <summary>
        /// Reading conversion starts on. The default package directory does not exist, so no
        /// analyser tool can be found there unless a test sets its own directory.
        /// </summary>
        public bool EnableYomiConversion { get; set; } = true;
        public bool EnableYomiSpace { get; set; }
        public YomiMode YomiMode { get; set; }
        public YomiFormat YomiFormat { get; set; }
        public string PackageDirectory { get; set; } = "/nonexistent-ma-tool";
    }
}
