/*
 * Notes written back into a .pptx: every tag deleted from a file's notes as the appendix tool
 * does it (J20).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cydevex.RealNarrators.PPTX;
using Cydevex.RealNarrators.PPTX.Reader;
using Cydevex.RealNarrators.Tags;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Hitachi;
using Cydevex.RealNarrators.Voices.Ms.Empty;
using Cydevex.RealNarrators.Voices.SAPI;
using Xunit;

namespace Cydevex.RealNarrators.Tests.Model
{
    public class NoteTests
    {
        internal class NoVoices : IHitachiVoiceInfo, ISapiVoices
        {
            public IHitachiConfig Config => null;
            public bool IsV3FileAvailable => false;
            public HitachiVoice[] V3AvailableVoice { get; } = Array.Empty<HitachiVoice>();
            public bool IsV4FileAvailable => false;
            public HitachiVoice[] V4AvailableVoice { get; } = Array.Empty<HitachiVoice>();
            public IReadOnlyCollection<IVoice> Voices { get; } = Array.Empty<IVoice>();

            public static TagList TagList() => new TagList(new NoVoices(), new NoVoices(), new EmptyMsspVoices(), new EmptyWrtVoices());
        }

        [Fact]
        public void TagsAreDeletedFromEveryNoteOfAFile()
        {
            var path = TestPresentation.Create(TestPresentation.NewDirectory(), "<VS3>はじめ<SPause2>に<SAnime1>つぎ", "<SCaption>よみ<SC/>読み</SCaption>");
            var tagList = NoVoices.TagList();

            using (var doc = PptxEditor.OpenWrite(path))
            {
                foreach (var slideId in doc.GetSlideIds().ToList())
                {
                    var note = RealNarrators.PPTX.Pptx.GetSlideNote(doc, slideId.Id.Value);
                    PptxEditor.EditNote(doc, slideId.Id.Value, tagList.DeleteAllTags(note.Note));
                }
                doc.Save();
            }

            using (var doc = RealNarrators.PPTX.Pptx.OpenRead(path))
            {
                Assert.Equal(new[] { "はじめにつぎ", "よみ" }, doc.GetSlideNotes().Select(x => x.Note));
            }
        }
    }
}
