/*
 * Runs notes through RegexTextSplitter2 and checks the split result. That result has a main
 * sequence of slide-start and SAnime items with their reading infos, a sub-sequence of bookmarks,
 * and the file-wide BGM and chapter items. Splitter builds each splitter from TestVoices' tag
 * list, an EmptyTranslator, one TestSplitSettings used in both of its roles, and Azure test
 * settings; TranslationTests reuses it. The caption test writes an executable script into a
 * temporary package directory to drive every reading mode, and the last test shows that a token
 * cancelled beforehand makes Split throw.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Cydevex.RealNarrators.Tests.Translation;
using Cydevex.RealNarrators.TextProcessing;
using Cydevex.RealNarrators.TextProcessing.SlideNote;
using Cydevex.RealNarrators.TextProcessing.SlideNote.RegularExpression2;
using Cydevex.RealNarrators.Translation.Empty;
using Cydevex.RealNarrators.Voices;
using Xunit;

namespace Cydevex.RealNarrators.Tests.Text
{
    public class TextSplitterTests
    {
        /// <summary>
        /// A null argument means default settings: conversion on, no caption splitting, and a
        /// package directory that holds no tool.
        /// </summary>
        internal static ITextSplitter Splitter(TestSplitSettings settings = null)
        {
            settings = settings ?? new TestSplitSettings();
            return new RegexTextSplitter2(TestVoices.TagList(), new EmptyTranslator(), settings, settings, new TestAzureSettings());
        }

        /// <summary>
        /// Each tag here sends its text somewhere different. VK and SPause become reading infos,
        /// SAnime opens a new main item, SBookmark opens a sub item, and Bgm and Chapter fill the
        /// file-wide items.
        /// </summary>
        internal const string Note =
            "はじめに<VK1000>こんにちは<SPause2>世界<SAnime1>\r\nアニメ<SCaption>読み<SC/>表示</SCaption>" +
            "<SBookmark5,1.5>ブックマーク<Bgm3,50,bgm.mp3><Chapter第一章>";

        [Fact]
        public async Task NoteIsSplitIntoTheReadingsAndItemsItsTagsSay()
        {
            var result = await Splitter().Split(Note, CancellationToken.None);

            // The slide start is index -1; the SAnime1 item that follows is index 0.
            Assert.Equal(new[] { -1, 0 }, result.MainSequence.Select(x => x.Index));
            Assert.True(result.MainSequence[0].IsSlideStart);
            Assert.Equal(1, result.MainSequence[1].SAnimeValue);

            var start = result.MainSequence[0].ReadingInfos;
            // A tag starts a new reading. The VK text is its own reading, and SPause yields an
            // empty Read because its value is carried separately.
            Assert.Equal(new[] { "はじめに", "こんにちは", "", "世界" }, start.Select(x => x.Read));
            var vk = Assert.IsType<HitachiReadingInfo>(start[1]);
            Assert.Equal((EngineType.HitachiV4, 1000), (vk.EngineType, vk.VkValue));
            Assert.Equal(TimeSpan.FromSeconds(2), Assert.IsType<SPauseReadingInfo>(start[2]).SPauseValue);

            var anime = result.MainSequence[1].ReadingInfos;
            // With SplitCaption off, the \r\n after SAnime1 is not kept in Read. The caption's
            // reading goes to Read and its shown text to Show.
            Assert.Equal(new[] { ("アニメ", "アニメ"), ("読み", "表示") }, anime.Select(x => (x.Read, x.Show)));

            // The text after the bookmark tag becomes the bookmark's only reading and does not
            // appear in the main sequence.
            var bookmark = Assert.Single(result.SubSequence);
            Assert.Equal((5, TimeSpan.FromSeconds(1.5)), (bookmark.ShapeId, bookmark.Position));
            Assert.Equal("ブックマーク", Assert.Single(bookmark.ReadingInfos).Read);

            // The Bgm tag gives length, volume and file in that order: 3, 50, bgm.mp3.
            Assert.Equal(("bgm.mp3", 50, 3), (result.BgmSplitItem.File, result.BgmSplitItem.Volume, result.BgmSplitItem.Length));
            Assert.Equal("第一章", result.ChapterSplitItem.Name);
        }

        [Fact]
        public async Task TagValuesReachTheReadings()
        {
            // A single note with an SVChange voice, a VA value, a caption mode and two identical
            // bookmarks.
            var result = await Splitter().Split("<SVChangeHaruka>はい<VA3><SCaptionMode0>いいえ<SBookmark7,2.25>a<SBookmark7,2.25>b", CancellationToken.None);

            var infos = result.MainSequence.Single().ReadingInfos;
            var sv = Assert.IsType<SapiReadingInfo>(infos[0]);
            Assert.Equal((EngineType.Sapi, "Haruka", "はい"), (sv.EngineType, sv.SvChangeValue, sv.Read));
            // VA 3 becomes three seconds.
            Assert.Equal(TimeSpan.FromSeconds(3), Assert.IsType<VaReadingInfo>(infos[1]).VaValue);
            // SCaptionMode0 turns the caption off for the readings that follow.
            Assert.False(Assert.IsType<CaptionModeReadingInfo>(infos[2]).ShowCaption);
            // Bookmarks of the same shape and position are one item.
            Assert.Equal(new[] { "a", "b" }, Assert.Single(result.SubSequence).ReadingInfos.Select(x => x.Read));
        }

        [Fact]
        public async Task EmptyNoteAndNoteStartingWithAnAnimation()
        {
            // An empty note yields no items at all and a null BGM, rather than an empty
            // slide-start item.
            var empty = await Splitter().Split("", CancellationToken.None);
            Assert.Empty(empty.MainSequence);
            Assert.Empty(empty.SubSequence);
            Assert.Null(empty.BgmSplitItem);

            // When the note opens with SAnime0 there is no slide-start item at -1; the first item
            // is the animation itself, at index 0.
            var result = await Splitter().Split("<SAnime0>一<SAnime1>二", CancellationToken.None);
            Assert.Equal(new[] { (0, 0, "一"), (1, 1, "二") },
                result.MainSequence.Select(x => (x.Index, x.SAnimeValue, x.ReadingInfos.Single().Read)));
        }

        [Fact]
        public async Task NewLineSplitModeCutsReadingsAtLineEnds()
        {
            // SplitCaption on cuts at a bare \r, keeps the \r in the reading, and sets Split on
            // the reading that ends at the line break.
            var result = await Splitter(new TestSplitSettings { SplitCaption = true }).Split("一行目\r二行目", CancellationToken.None);

            var infos = result.MainSequence.Single().ReadingInfos.Cast<AutoReadingInfo>().ToList();
            Assert.Equal(new[] { ("一行目\r", true), ("二行目", false) }, infos.Select(x => (x.Read, x.Split)));
            // GroupReadingInfos closes a group at each reading marked Split, so each line forms
            // its own group.
            Assert.Equal(new[] { "一行目\r", "二行目" }, infos.GroupReadingInfos().Select(g => g.ConcatRead()));
        }

        [Fact]
        public async Task CaptionsTakeTheReadingOfTheAnalyserInThePackageDirectory()
        {
            // The script named mecab discards stdin and prints the same two morphemes each time,
            // 漢字 read カンジ and です read デス. The Show results below therefore depend only on the yomi
            // settings.
            var dir = Directory.CreateTempSubdirectory("ma").FullName;
            var tool = Path.Combine(dir, "mecab");
            File.WriteAllText(tool, "#!/bin/sh\ncat > /dev/null\nprintf '漢字\\t名詞,一般,*,*,*,*,漢字,カンジ,カンジ\\nです\\t助動詞,*,*,*,*,*,です,デス,デス\\nEOS\\n'\n");
            // The script needs execute permission; File.SetUnixFileMode only works on Unix-like
            // systems.
            File.SetUnixFileMode(tool, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);

            async Task<string> Show(TestSplitSettings s) =>
                (await Splitter(s).Split("漢字です", CancellationToken.None)).MainSequence.Single().ReadingInfos.Single().Show;

            // Default mode and format give the whole reading in hiragana, without spaces.
            Assert.Equal("かんじです", await Show(new TestSplitSettings { PackageDirectory = dir }));
            // Katakana with spacing on puts a space after every morpheme, including the last one.
            Assert.Equal("カンジ デス ", await Show(new TestSplitSettings { PackageDirectory = dir, YomiMode = YomiMode.Katakana, EnableYomiSpace = true }));
            // Auto mode with the Aozora format marks only the kanji word, as ｜base《reading》, and
            // leaves です as written.
            Assert.Equal("｜漢字《かんじ》です", await Show(new TestSplitSettings { PackageDirectory = dir, YomiMode = YomiMode.Auto, YomiFormat = YomiFormat.Aozora }));
            // With conversion off the text is shown unchanged, even though the tool is present.
            Assert.Equal("漢字です", await Show(new TestSplitSettings { PackageDirectory = dir, EnableYomiConversion = false }));
        }

        [Fact]
        public async Task CancelledSplitThrows()
        {
            using var cts = new CancellationTokenSource();
            // The token is cancelled before Split starts, so ThrowsAnyAsync also accepts
            // subclasses such as TaskCanceledException.
            cts.Cancel();
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => Splitter().Split(Note, cts.Token));
        }
    }
}
