/*
 * Writes small .pptx files with OpenXml, reads them back through the program's Pptx reader and
 * PptxPropertyReader, and edits one with PptxEditor. Build makes one slide per string array, with
 * each note line as its own paragraph, and sets the title, creator and modified time on the
 * package. Each test deletes its file at the end. The tests check note text, slide lookup by id,
 * document properties, the rejected extension, and BGM effect settings applied twice.
 */
using System;
using System.IO;
using System.Linq;
using Cydevex.RealNarrators.PPTX;
using Cydevex.RealNarrators.PPTX.Reader;
using Cydevex.RealNarrators.Tests.Audio;
using DocumentFormat.OpenXml.Packaging;
using Xunit;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace Cydevex.RealNarrators.Tests.Pptx
{
    public class PptxReadTests
    {
        static P.Shape NoteBody(params string[] lines) => new P.Shape(
            new P.NonVisualShapeProperties(
                new P.NonVisualDrawingProperties { Id = 2, Name = "Notes" },
                new P.NonVisualShapeDrawingProperties(),
                new P.ApplicationNonVisualDrawingProperties(new P.PlaceholderShape { Type = P.PlaceholderValues.Body })),
            new P.ShapeProperties(),
            new P.TextBody(lines.Select(l => new A.Paragraph(new A.Run(new A.Text(l)))).Prepend<DocumentFormat.OpenXml.OpenXmlElement>(new A.BodyProperties())));

        /// <summary>
        /// A random file in the temp folder; the using declaration writes the package when Build
        /// returns, after the properties have been set.
        /// </summary>
        static string Build(params string[][] notes)
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pptx");
            using var doc = PresentationDocument.Create(path, DocumentFormat.OpenXml.PresentationDocumentType.Presentation);
            var part = doc.AddPresentationPart();
            part.Presentation = new P.Presentation(new P.SlideIdList());
            // Ids start at 256, so the first array becomes slide 256 and the second becomes slide
            // 257.
            uint id = 256;
            foreach (var note in notes)
            {
                var slide = part.AddNewPart<SlidePart>();
                slide.Slide = new P.Slide(new P.CommonSlideData(new P.ShapeTree()));
                slide.AddNewPart<NotesSlidePart>().NotesSlide = new P.NotesSlide(new P.CommonSlideData(new P.ShapeTree(NoteBody(note))));
                part.Presentation.SlideIdList.Append(new P.SlideId { Id = id++, RelationshipId = part.GetIdOfPart(slide) });
            }
            doc.PackageProperties.Title = "題名";
            doc.PackageProperties.Creator = "作者名";
            doc.PackageProperties.Modified = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            return path;
        }

        [Fact]
        public void ReadsSlideNotesAndDocumentProperties()
        {
            var path = Build(new[] { "一行目", "二行目" }, new[] { "note 2" });

            using (var doc = RealNarrators.PPTX.Pptx.OpenRead(path))
            {
                Assert.Equal(2, doc.GetSlideCount());
                // The paragraphs of one note come back joined by Environment.NewLine.
                Assert.Equal(new[] { "一行目" + Environment.NewLine + "二行目", "note 2" }, doc.GetSlideNotes().Select(n => n.Note));
                Assert.Equal("note 2", doc.GetSlideNote(257).Note);

                var props = PptxPropertyReader.Read(doc).ToDictionary(p => p.Type);
                Assert.Equal("題名", props[PropertyType.DcTitle].Value);
                Assert.Equal("作者名", props[PropertyType.DcCreator].Value);
                // A modified time given as UTC comes back as text that starts with its ISO 8601
                // form; StartsWith leaves the ending unchecked.
                Assert.StartsWith("2024-05-06T07:08:09", props[PropertyType.DcTermsMpdified].Value);
                Assert.Equal("更新日", props[PropertyType.DcTermsMpdified].Description);
            }
            File.Delete(path);
        }

        [Fact]
        public void RejectsOtherFileTypesAndGivesAnEmptyNoteForAnUnknownSlide()
        {
            var path = Build(new[] { "x" });
            // Only the extension differs, and the .ppt path is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => RealNarrators.PPTX.Pptx.OpenRead(Path.ChangeExtension(path, ".ppt")));
            using (var doc = RealNarrators.PPTX.Pptx.OpenRead(path))
            {
                // An unknown slide id gives an empty note rather than an exception.
                Assert.Equal("", doc.GetSlideNote(999).Note);
            }
            File.Delete(path);
        }

        [Fact]
        public void BgmEffectOfASlideWithoutAnimationsIsSetOnce()
        {
            var path = Build(new[] { "x" });
            // A short tone beside the .pptx, to embed as background music.
            var wav = AudioFiles.WriteTone(Path.ChangeExtension(path, ".wav"), 8000, 1, 0.1);
            using (var doc = PptxEditor.OpenWrite(path))
            {
                doc.EmbedBgm(256, wav, 50);
                var slide = doc.GetSlidePartById(256).Slide;
                // EmbedBgm added a picture element for the sound; its shape id is what
                // SetBgmEffect takes.
                var id = (int)slide.Descendants<P.Picture>().Single().NonVisualPictureProperties.NonVisualDrawingProperties.Id.Value;
                doc.SetBgmEffect(256, id, 60);
                // A second identical call must not add a second play command.
                doc.SetBgmEffect(256, id, 60);

                Assert.Single(slide.Descendants<P.Command>(), x => x.CommandName == "playFrom(0.0)");
                // The volume of 60 is stored on the media node scaled by 1000, as 60000.
                Assert.Equal(60000, slide.Descendants<P.Audio>().Single().CommonMediaNode.Volume.Value);
            }
            File.Delete(path);
        }
    }
}
