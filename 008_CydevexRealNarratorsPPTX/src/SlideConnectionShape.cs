/*
 * Plain snapshots of slide content taken from Open XML elements. Connectors keep only their
 * drawing id. Graphic frames keep their id and the text of every descendant paragraph. Group
 * shapes recursively capture their direct shapes, frames and nested groups. The second
 * constructors build objects from prepared ids and lists, and keep those list instances without
 * copying them. Connectors and pictures inside a group are not captured.
 */
using System.Collections.Generic;
using System.Linq;
using Cydevex.RealNarrators.PPTX.Reader;

namespace Cydevex.RealNarrators.PPTX;

public class SlideConnectionShape
{
    public SlideConnectionShape(DocumentFormat.OpenXml.Presentation.ConnectionShape shape)
    {
        Id = shape.NonVisualConnectionShapeProperties.NonVisualDrawingProperties.Id;
    }

    public uint Id { get; }
}

public class SlideGraphicFrame
{
    public SlideGraphicFrame(DocumentFormat.OpenXml.Presentation.GraphicFrame shape)
    {
        Id = shape.NonVisualGraphicFrameProperties.NonVisualDrawingProperties.Id;
        // Descendant search picks up paragraphs inside tables and other frame content, one string
        // per paragraph.
        Texts = shape.GetTextDescendantsPerParagraph().ToList();
    }

    public SlideGraphicFrame(uint id, List<string> transratedTexts)
    {
        Id = id;
        Texts = transratedTexts;
    }

    public uint Id { get; }
    public List<string> Texts { get; }
}

public class SlideGroupShape
{
    public SlideGroupShape(DocumentFormat.OpenXml.Presentation.GroupShape shape)
    {
        Id = shape.NonVisualGroupShapeProperties.NonVisualDrawingProperties.Id;
        // Only direct children are read at each level. Recursing into nested groups through the
        // SlideGroupShape constructor reaches deeper levels.
        InnerShapes = shape.GetSlideShapes().Select(x => new SlideShape(x)).ToList();
        InnerGraphicFrames = shape.GetGraphicFrames().Select(x => new SlideGraphicFrame(x)).ToList();
        InnerGroupShapes = shape.GetSlideGroupShapes().Select(x => new SlideGroupShape(x)).ToList();
    }

    public SlideGroupShape(uint id, List<SlideShape> innerShapes, List<SlideGraphicFrame> innerFrames,
        List<SlideGroupShape> innerGroupShapes)
    {
        Id = id;
        InnerShapes = innerShapes;
        InnerGraphicFrames = innerFrames;
        InnerGroupShapes = innerGroupShapes;
    }

    public uint Id { get; }
    public List<SlideShape> InnerShapes { get; }
    public List<SlideGraphicFrame> InnerGraphicFrames { get; }
    public List<SlideGroupShape> InnerGroupShapes { get; }
}
