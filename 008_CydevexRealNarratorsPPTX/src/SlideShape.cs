/*
 * Snapshot of a slide shape: its drawing id and one text entry per direct paragraph of its text
 * body.
 */
using System.Collections.Generic;
using System.Linq;
using Cydevex.RealNarrators.PPTX.Reader;

namespace Cydevex.RealNarrators.PPTX;

public class SlideShape
{
    public SlideShape(DocumentFormat.OpenXml.Presentation.Shape shape)
    {
        Id = shape.NonVisualShapeProperties.NonVisualDrawingProperties.Id;
        // A shape without a text body gets an empty list, never null.
        Texts = shape.GetTextPerParagraph().ToList();
    }

    public SlideShape(uint id, List<string> texts)
    {
        Id = id;
        Texts = texts;
    }

    public uint Id { get; }
    public List<string> Texts { get; }
}
