/*
 * Checks how RegexTextSplitter2 handles a Translate element. With an AzureTranslator pointed at a
 * local AzureTranslatorServer, the text inside the element is translated while its inline tags
 * keep their places. With SplitNoTranslation, the same note is read in the source language. The
 * translator comes from TranslationSavingTests.Translator.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AzureTranslatorStub;
using Cydevex.RealNarrators.Tests.Translation;
using Cydevex.RealNarrators.TextProcessing;
using Cydevex.RealNarrators.TextProcessing.SlideNote.RegularExpression2;
using Cydevex.RealNarrators.Voices;
using Xunit;
using TranslationSavingTests = Cydevex.RealNarrators.Tests.TranslationSaving.TranslationSavingTests;

namespace Cydevex.RealNarrators.Tests.Text
{
    public class TranslationTests
    {
        /// <summary>
        /// Zira is the English voice in TestVoices, so English is the target of this element.
        /// </summary>
        const string Note = "前<TranslateZira><VS5>こんにちは<SPause1>世界</Translate>後";

        [Fact]
        public async Task TranslateTagIsTranslatedAndItsTagsKept()
        {
            using var server = new AzureTranslatorServer();
            var settings = new TestSplitSettings();
            var splitter = new RegexTextSplitter2(TestVoices.TagList(), TranslationSavingTests.Translator(server), settings, settings, new TestAzureSettings());

            var infos = (await splitter.Split(Note, CancellationToken.None)).MainSequence.Single().ReadingInfos;

            // The server prefixes every piece it translates with (en). VS5 stays in front of its
            // text, and SPause cuts the element into two translated readings with an empty pause
            // reading between them.
            Assert.Equal(new[] { "前", "<VS5>(en)こんにちは", "", "(en)世界", "後" }, infos.Select(x => x.Read));
            Assert.Equal("(en)こんにちは", infos[1].Show);
            var translated = Assert.IsType<TranslatedReadingInfo>(infos[1]);
            // The translated reading keeps the voice named in the opening tag.
            Assert.Equal(("Zira", EngineType.Sapi), (translated.Voice.IdName, translated.Voice.EngineType));
            Assert.IsType<SPauseReadingInfo>(infos[2]);
            // Text outside the element remains an ordinary AutoReadingInfo.
            Assert.IsType<AutoReadingInfo>(infos[4]);
        }

        [Fact]
        public async Task SplitWithoutTranslationReadsTheSourceAsItIs()
        {
            var infos = (await TextSplitterTests.Splitter().SplitNoTranslation(Note, CancellationToken.None)).MainSequence.Single().ReadingInfos;

            Assert.Equal(new[] { "前", "<VS5>こんにちは", "", "世界", "後" }, infos.Select(x => x.Read));
            Assert.DoesNotContain(infos, x => x is TranslatedReadingInfo);
        }
    }
}
