/*
 * The inline tags: deleting every tag kind from a note, and the values and pieces the tags give
 * the splitters and the setting rewriter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cydevex.RealNarrators.Tags;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Hitachi;
using Cydevex.RealNarrators.Voices.Ms;
using Cydevex.RealNarrators.Voices.Ms.Empty;
using Cydevex.RealNarrators.Voices.SAPI;
using Xunit;

namespace Cydevex.RealNarrators.Tests.Tags
{
    /// <summary>
    /// The tests build a TagList from four voice sources: an engine info whose only voice has id
    /// 1000 on the V4 engine, a SAPI list with one Japanese voice, and empty MSSP and WRT lists.
    /// Against these sources they check that every tag kind is deleted from a note, that tag values
    /// and positions are read correctly, and that notes are split into pieces at tags. The voice
    /// lookups in TagValues and SplitPieces resolve only through these sources.
    /// </summary>
    public class TagTests
    {
        /// <summary>
        /// V3 is reported unavailable and V4 available, so id 1000 resolves only through the V4
        /// voice list; Config is null.
        /// </summary>
        private class HitachiInfo : IHitachiVoiceInfo
        {
            public IHitachiConfig Config => null;
            public bool IsV3FileAvailable => false;
            public HitachiVoice[] V3AvailableVoice { get; } = Array.Empty<HitachiVoice>();
            public bool IsV4FileAvailable => true;
            public HitachiVoice[] V4AvailableVoice { get; } = { new HitachiVoice(1000, EngineType.HitachiV4, "f", "あい") };
        }

        private class Sapi : ISapiVoices
        {
            public IReadOnlyCollection<IVoice> Voices { get; } = new IVoice[] { new MsVoice(EngineType.Sapi, "Haruka", KnownLanguage.日本語) };
        }

        private static TagList NewTagList()
        {
            return new TagList(new HitachiInfo(), new Sapi(), new EmptyMsspVoices(), new EmptyWrtVoices());
        }

        [Fact]
        public void DeleteAllTagsRemovesEveryKindAndKeepsText()
        {
            // Chapter, Bgm, voice-setting, pause, caption, bookmark and translate tags are mixed
            // between single characters of the text.
            var note = "<Chapter序章><Bgm3,50,a.mp3>はじめ<VK1000>に<VS3><VP4><VV5><VE1><VF2><VI6><VU1><VL7><VN0>、" +
                       "<SVChangeHaruka><SVS-3><SVV80>こ<SPause2>れ<VA1>は<SCaptionMode1><SAnime1>" +
                       "<SCaption>ひだり<SC/>左</SCaption>の<SBookmark12,3.5>図<TranslateHaruka>です</Translate>。";
            // From the caption, the text before SC/ is kept and the text after it is dropped; text
            // inside the Translate tag is kept, and Chapter and Bgm leave nothing.
            Assert.Equal("はじめに、これはひだりの図です。", NewTagList().DeleteAllTags(note));
        }

        [Fact]
        public void TagValues()
        {
            var tags = NewTagList();
            const string text = "a<VS2>b<VS7>c";
            Assert.Equal(2, tags.TagVS.GetFirstValue(text));
            Assert.Equal(7, tags.TagVS.GetLastValue(text));
            // A VS value of 10 gives null rather than a number.
            Assert.Null(tags.TagVS.GetFirstValue("<VS10>"));
            Assert.Equal(-3, tags.TagSVS.GetFirstValue("<SVS-3>"));
            // The result is -1 when the tag is absent; otherwise it is the index of the last tag's
            // '<', which is 1 in "x<VK1000>".
            Assert.Equal(-1, tags.TagVK.GetLastPosition(text));
            Assert.Equal(1, tags.TagVK.GetLastPosition("x<VK1000>"));

            Assert.Equal(EngineType.HitachiV4, tags.TagVK.GetEngine(1000));
            // An id that appears in no voice list gives null.
            Assert.Null(tags.TagVK.GetVoice(5));
            Assert.Equal("Haruka", tags.TagSVChange.GetLastVoice("<SVChangeHaruka>x"));
            Assert.Equal(EngineType.Sapi, tags.TagSVChange.GetEngine("Haruka"));

            // An SPause value of 12 converts to 12 seconds.
            Assert.Equal(TimeSpan.FromSeconds(12), tags.TagSPause.ValueToTimeSpan(tags.TagSPause.GetFirstValue("<SPause12>").Value));
            Assert.Equal(12, tags.TagSBookmark.GetShapeId("<SBookmark12,3.25>"));
            Assert.Equal(TimeSpan.FromSeconds(3.25), tags.TagSBookmark.GetPosition("<SBookmark12,3.25>"));
            // The Bgm path may contain a colon, a backslash and a space and still comes back
            // whole.
            Assert.True(tags.TagBgm.TryGetBgmData("<Bgm3,50,c:\\a b.mp3>", out var len, out var vol, out var path));
            Assert.Equal((3, 50, "c:\\a b.mp3"), (len, vol, path));
            Assert.False(tags.TagChapter.TryGetName("no chapter", out _));
        }

        [Fact]
        public void SplitPieces()
        {
            var tags = NewTagList();
            // Split gives the tag as a piece of its own between the texts.
            Assert.Equal(new[] { "a", "<SPause1>", "b" }, tags.TagSPause.Split("a<SPause1>b"));
            // SplitBeforeTag starts a new piece at each tag and keeps the tag at the head of that
            // piece.
            Assert.Equal(new[] { "a", "<VK1000>b", "<VK1000>c" }, tags.TagVK.SplitBeforeTag("a<VK1000>b<VK1000>c"));

            // The segment starts at index 2, so the leading "xx" is outside it.
            var seg = new StringSegment("xx" + "前<SCaption>ひだり<SC/>左</SCaption>後", 2);
            var values = tags.TagSCaption.GetValues(seg).ToList();
            Assert.Equal("前|ひだり>左!|後", string.Join("|", values.Select(v => v.IsForcedCaption() ? v.From + ">" + v.To + "!" : v.From)));
            // Start counts in the whole string: "xx" takes indexes 0 and 1 and 前 takes 2, so the
            // caption value starts at 3, where SCaption's '<' is.
            Assert.Equal(3, values[1].StringSegment.Start);

            var note = "a<TranslateHaruka>hello</Translate>b";
            var pieces = tags.TagTranslate.SplitTranslate(new StringSegment(note)).Select(x => x.SubString()).ToList();
            Assert.Equal(new[] { "a", "<TranslateHaruka>hello</Translate>", "b" }, pieces);
            Assert.True(tags.TagTranslate.TryGetLangVoice(pieces[1], out var lang, out var voice));
            // The language code comes from the voice found by name, and GetTextToTranslate returns
            // only the text inside the tag.
            Assert.Equal(("ja", "Haruka", "hello"), (lang.Code, voice.IdName, tags.TagTranslate.GetTextToTranslate(pieces[1])));
            // A voice name found in no list means the piece is not a translation.
            Assert.False(tags.TagTranslate.IsTranslation("<TranslateNobody>x</Translate>"));
        }
    }
}
