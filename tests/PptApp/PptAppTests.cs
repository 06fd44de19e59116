/*
 * Tests of the PowerPoint layer (013) on the PowerPoint stand-in: a presentation built here with
 * OpenXml is copied, opened, edited (BGM slide, narration), saved and saved as PPSX, and the effect snapshots keep
 * matching the effects they were taken from while narrations are inserted.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Cydevex.RealNarrators.PptApp;
using Cydevex.RealNarrators.PptApp.Context;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.PptApp.Export;
using Cydevex.RealNarrators.Tests.Audio;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Xunit;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace Cydevex.RealNarrators.Tests.PptApp
{
    /// <summary>
    /// Runs the PowerPoint layer against PptApplication on files built here with OpenXml, then
    /// opens the saved files again with OpenXml to check what was written.
    /// </summary>
    public class PptAppTests
    {
        /// <summary>
        /// The namespace declaration each timing fragment needs, since P.Timing parses its outer
        /// XML on its own.
        /// </summary>
        const string Ns = "xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\"";

        /// <summary>
        /// One entrance effect of the given node type on one shape; the inner time node takes id +
        /// 100, so it never clashes with the outer ids 3 to 7.
        /// </summary>
        static string Effect(int id, string kind, int shapeId) =>
            $"<p:par><p:cTn id=\"{id}\" presetID=\"1\" presetClass=\"entr\" nodeType=\"{kind}\"><p:childTnLst><p:set><p:cBhvr>" +
            $"<p:cTn id=\"{id + 100}\" dur=\"500\"/><p:tgtEl><p:spTgt spid=\"{shapeId}\"/></p:tgtEl></p:cBhvr></p:set></p:childTnLst></p:cTn></p:par>";

        /// <summary>
        /// A plain text shape without a placeholder, used both on the slides and in the notes.
        /// </summary>
        static P.Shape TextShape(uint id, string text) =>
            new P.Shape(
                new P.NonVisualShapeProperties(new P.NonVisualDrawingProperties { Id = id, Name = "Shape " + id },
                    new P.NonVisualShapeDrawingProperties(), new P.ApplicationNonVisualDrawingProperties()),
                new P.ShapeProperties(),
                new P.TextBody(new A.BodyProperties(), new A.Paragraph(new A.Run(new A.Text(text)))));

        /// <summary>
        /// Two slides (ids 256, 257) with notes; the first has a main sequence: click (shape 2),
        /// with (3), after (2), click (3), click (3).
        /// </summary>
        static string CreatePptx(string directory)
        {
            var path = Path.Combine(directory, "source.pptx");
            // The using block closes the package and writes it before the path is returned.
            using (var doc = PresentationDocument.Create(path, PresentationDocumentType.Presentation))
            {
                var pres = doc.AddPresentationPart();
                pres.Presentation = new P.Presentation(new P.SlideIdList(), new P.SlideSize { Cx = 9144000, Cy = 6858000 }, new P.NotesSize { Cx = 6858000, Cy = 9144000 });
                for (var i = 0; i < 2; i++)
                {
                    var slide = pres.AddNewPart<SlidePart>();
                    slide.Slide = new P.Slide(new P.CommonSlideData(new P.ShapeTree(
                        new P.NonVisualGroupShapeProperties(new P.NonVisualDrawingProperties { Id = 1U, Name = "" }, new P.NonVisualGroupShapeDrawingProperties(), new P.ApplicationNonVisualDrawingProperties()),
                        new P.GroupShapeProperties(), TextShape(2, "title" + i), TextShape(3, "body" + i))));
                    if (i == 0)
                    {
                        // Effects 3 to 7 in the order the summary lists; the last two clicks on
                        // shape 3 differ only in their ids.
                        slide.Slide.Append(new P.Timing($"<p:timing {Ns}><p:tnLst><p:par><p:cTn id=\"1\" nodeType=\"tmRoot\"><p:childTnLst><p:seq><p:cTn id=\"2\" nodeType=\"mainSeq\"><p:childTnLst>" +
                            Effect(3, "clickEffect", 2) + Effect(4, "withEffect", 3) + Effect(5, "afterEffect", 2) + Effect(6, "clickEffect", 3) + Effect(7, "clickEffect", 3) +
                            "</p:childTnLst></p:cTn></p:seq></p:childTnLst></p:cTn></p:par></p:tnLst></p:timing>"));
                    }
                    var notes = slide.AddNewPart<NotesSlidePart>();
                    // Each notes slide holds one text shape, so its whole text is "note0" or
                    // "note1".
                    notes.NotesSlide = new P.NotesSlide(new P.CommonSlideData(new P.ShapeTree(TextShape(2, "note" + i))));
                    pres.Presentation.SlideIdList.Append(new P.SlideId { Id = 256U + (uint)i, RelationshipId = pres.GetIdOfPart(slide) });
                }
            }
            return path;
        }

        /// <summary>
        /// A fresh random folder under the temp path for each test.
        /// </summary>
        static DirectoryInfo NewDirectory() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));

        [Fact]
        public void CopiedPresentationIsEditedSavedAndSavedAsPpsxFromTheOpenPresentation()
        {
            var dir = NewDirectory();
            var app = new PptApplication();
            var copy = Path.Combine(dir.FullName, "copy.pptx");
            var ppsx = Path.Combine(dir.FullName, "show.ppsx");
            var sound = Path.Combine(dir.FullName, "n.wav");
            AudioFiles.WriteTone(sound, 8000, 1, 0.1);
            // The presentation is copied, so the editing works on copy.pptx while source.pptx
            // stays as built.
            app.Copy(CreatePptx(dir.FullName), copy);

            uint bgmSlide;
            using (var ppt = new PptPresentation(copy, app))
            {
                var editor = ppt.GetPresentationEditor();
                // The BGM slide gets a new id, kept here for the order check below.
                bgmSlide = editor.CreateBgmSlideBefore(256);
                // A null target with AfterPrevious and Tail puts the narration on slide 257
                // without naming an effect for it to follow.
                Assert.True(ppt.GetSlideEditor(257).EmbedNarration(new Narration(sound), null, EffectOption.AfterPrevious, EffectMoveOption.Tail).Success);
                ppt.Save();
                // Hiding happens after Save, so copy.pptx keeps every slide shown and only the
                // PPSX is written with slides hidden.
                editor.MakeEnableOnly(257);
                PpsxCreator.SavePpsx(ppt, ppsx, CancellationToken.None);
            }

            // Disposing PptPresentation leaves no presentation open in the application.
            Assert.Empty(app.Application.Presentations);
            using (var saved = PresentationDocument.Open(copy, false))
            {
                var ids = saved.PresentationPart.Presentation.SlideIdList.Elements<P.SlideId>().ToList();
                // The BGM slide comes before 256, and the original ids are kept.
                Assert.Equal(new uint[] { bgmSlide, 256, 257 }, ids.Select(x => x.Id.Value));
                var first = (SlidePart)saved.PresentationPart.GetPartById(ids[1].RelationshipId);
                Assert.Equal("note0", first.NotesSlidePart.NotesSlide.InnerText);
                Assert.DoesNotContain(saved.PresentationPart.SlideParts, x => x.Slide.Show?.Value == false);
                var last = (SlidePart)saved.PresentationPart.GetPartById(ids[2].RelationshipId);
                // The narration is one audio element on slide 257 with one audio relationship.
                Assert.Single(last.Slide.Descendants<A.AudioFromFile>());
                Assert.Single(last.DataPartReferenceRelationships.OfType<AudioReferenceRelationship>());
            }
            using (var show = PresentationDocument.Open(ppsx, false))
            {
                Assert.Equal(PresentationDocumentType.Slideshow, show.DocumentType);
                // The file is a slide show, and two slides come out hidden after
                // MakeEnableOnly(257), a change that copy.pptx above did not get.
                Assert.Equal(2, show.PresentationPart.SlideParts.Count(x => x.Slide.Show?.Value == false));
            }
        }

        [Fact]
        public void EffectInfosMatchTheirEffectsAfterNarrationsAreInserted()
        {
            var dir = NewDirectory();
            var sound = Path.Combine(dir.FullName, "n.wav");
            AudioFiles.WriteTone(sound, 8000, 1, 0.1);
            using (var ppt = new PptPresentation(CreatePptx(dir.FullName), new PptApplication()))
            {
                var editor = ppt.GetSlideEditor(256);
                // Blocks group effects that start together: the click and its with-effect make one
                // block of 2, then the after-effect and each of the two clicks make a block of 1.
                var before = editor.GetEffectInfoBlocks();
                Assert.Equal(new[] { 2, 1, 1, 1 }, before.Select(x => x.Count));
                // The two clicks on shape 3 compare equal though they are separate effects;
                // SameCount is 1 on the later one, which sets it apart from the earlier.
                Assert.Equal(before[2][0], before[3][0]);
                Assert.Equal(1, before[3][0].SameCount);

                // WithPrevious after the with-effect joins the first block, while AfterPrevious
                // after the last click starts a block of its own.
                var withFirst = editor.EmbedNarration(new Narration(sound), before[0].Last(), EffectOption.WithPrevious, EffectMoveOption.None);
                var afterLast = editor.EmbedNarration(new Narration(sound), before[3][0], EffectOption.AfterPrevious, EffectMoveOption.None);
                var after = editor.GetEffectInfoBlocks();

                Assert.Equal(new[] { 3, 1, 1, 1, 1 }, after.Select(x => x.Count));
                // The inserted narration is the third effect of the first block.
                Assert.Equal(withFirst.NarrationEffect, after[0][2]);
                Assert.Equal(before[1][0], after[1][0]);
                // The after-effect still matches its snapshot, though its index moved because a
                // narration went in before it.
                Assert.NotEqual(before[1][0].Index, after[1][0].Index);
                // Indexes are 1-based: the five effects were 1 to 5, the first narration shifts
                // the last click from 5 to 6, and the second narration follows it at 7.
                Assert.Equal(6, afterLast.Target.Index);
                Assert.Equal(7, afterLast.NarrationEffect.Index);
            }
        }
    }
}
