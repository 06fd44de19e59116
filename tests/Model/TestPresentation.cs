/*
 * A .pptx made for the tests: one slide per note (ids from 256), each with a title shape (id 2)
 * and the note in the notes body; the first slide has one on-click effect on its title.
 */
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace Cydevex.RealNarrators.Tests.Model
{
    /// <summary>
    /// Builds the .pptx files that the presenting and embedding tests open; both the title shape
    /// and the notes shape take id 2.
    /// </summary>
    internal static class TestPresentation
    {
        /// <summary>
        /// One shape with the given placeholder (null gives none) and one paragraph per line;
        /// BodyProperties goes first because the schema requires bodyPr before the paragraphs.
        /// </summary>
        static P.Shape Shape(uint id, P.PlaceholderShape placeholder, params string[] lines) => new P.Shape(
            new P.NonVisualShapeProperties(new P.NonVisualDrawingProperties { Id = id, Name = "Shape " + id },
                new P.NonVisualShapeDrawingProperties(), new P.ApplicationNonVisualDrawingProperties(placeholder)),
            new P.ShapeProperties(),
            new P.TextBody(lines.Select(l => new A.Paragraph(new A.Run(new A.Text(l)))).Prepend<DocumentFormat.OpenXml.OpenXmlElement>(new A.BodyProperties())));

        /// <summary>
        /// Wraps one shape in a shape tree whose group properties take id 1, so the shape's id 2
        /// stays unique.
        /// </summary>
        static P.ShapeTree Tree(P.Shape shape) => new P.ShapeTree(
            new P.NonVisualGroupShapeProperties(new P.NonVisualDrawingProperties { Id = 1U, Name = "" }, new P.NonVisualGroupShapeDrawingProperties(), new P.ApplicationNonVisualDrawingProperties()),
            new P.GroupShapeProperties(), shape);

        /// <summary>
        /// A fresh random folder under the temp path, so that tests never share their files.
        /// </summary>
        public static DirectoryInfo NewDirectory() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));

        public static string Create(DirectoryInfo directory, params string[] notes)
        {
            var path = Path.Combine(directory.FullName, "slides.pptx");
            // The using declaration keeps the package open until Create returns; slides.pptx is
            // only written out and readable at the returned path after that.
            using var doc = PresentationDocument.Create(path, DocumentFormat.OpenXml.PresentationDocumentType.Presentation);
            var pres = doc.AddPresentationPart();
            // The notes size swaps the slide's width and height, which gives portrait notes pages.
            pres.Presentation = new P.Presentation(new P.SlideIdList(), new P.SlideSize { Cx = 9144000, Cy = 6858000 }, new P.NotesSize { Cx = 6858000, Cy = 9144000 });
            for (var i = 0; i < notes.Length; i++)
            {
                var slide = pres.AddNewPart<SlidePart>();
                slide.Slide = new P.Slide(new P.CommonSlideData(Tree(Shape(2, null, "title" + i))));
                // Only the first slide gets timing: a root node, a main sequence and one
                // click-triggered entrance set on shape 2 that lasts 500 ms.
                if (i == 0)
                {
                    slide.Slide.Append(new P.Timing("<p:timing xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\"><p:tnLst><p:par><p:cTn id=\"1\" nodeType=\"tmRoot\"><p:childTnLst><p:seq><p:cTn id=\"2\" nodeType=\"mainSeq\"><p:childTnLst>" +
                        "<p:par><p:cTn id=\"3\" presetID=\"1\" presetClass=\"entr\" nodeType=\"clickEffect\"><p:childTnLst><p:set><p:cBhvr><p:cTn id=\"4\" dur=\"500\"/><p:tgtEl><p:spTgt spid=\"2\"/></p:tgtEl></p:cBhvr></p:set></p:childTnLst></p:cTn></p:par>" +
                        "</p:childTnLst></p:cTn></p:seq></p:childTnLst></p:cTn></p:par></p:tnLst></p:timing>"));
                }
                // The note goes in as a single paragraph of a body-placeholder shape, on a notes
                // slide owned by this slide.
                slide.AddNewPart<NotesSlidePart>().NotesSlide = new P.NotesSlide(new P.CommonSlideData(Tree(Shape(2, new P.PlaceholderShape { Type = P.PlaceholderValues.Body }, notes[i]))));
                // Slide ids count up from 256, the lowest id PresentationML allows, so notes[i] is
                // on slide 256 + i; for example, the third note is on slide 258.
                pres.Presentation.SlideIdList.Append(new P.SlideId { Id = 256U + (uint)i, RelationshipId = pres.GetIdOfPart(slide) });
            }
            return path;
        }
    }
}
