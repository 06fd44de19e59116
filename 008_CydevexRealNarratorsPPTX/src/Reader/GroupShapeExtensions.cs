/*
 * Lists the direct children of a slide's shape tree by element type: shapes, connectors, nested
 * groups, pictures and graphic frames. Each method returns an empty sequence for a null group, so
 * callers can chain them without null checks. Elements only looks one level down. Walking into
 * nested groups is left to the caller, as SlideGroupShape does by recursing on
 * GetSlideGroupShapes.
 */
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators.PPTX.Reader;

public static class GroupShapeExtensions
{
    /// <summary>
    /// Only plain shapes that are immediate children are returned; shapes inside nested groups need
    /// a further call on each group.
    /// </summary>
    public static IEnumerable<DocumentFormat.OpenXml.Presentation.Shape> GetSlideShapes(
        this DocumentFormat.OpenXml.Presentation.GroupShape groupShape)
    {
        return groupShape is null
            ? Enumerable.Empty<DocumentFormat.OpenXml.Presentation.Shape>()
            : groupShape.Elements<DocumentFormat.OpenXml.Presentation.Shape>();
    }

    public static IEnumerable<DocumentFormat.OpenXml.Presentation.ConnectionShape> GetSlideConnectionShapes(
        this DocumentFormat.OpenXml.Presentation.GroupShape groupShape)
    {
        return groupShape is null
            ? Enumerable.Empty<DocumentFormat.OpenXml.Presentation.ConnectionShape>()
            : groupShape.Elements<DocumentFormat.OpenXml.Presentation.ConnectionShape>();
    }

    /// <summary>
    /// Returns nested groups one level down; recursing on each result reaches deeper levels.
    /// </summary>
    public static IEnumerable<DocumentFormat.OpenXml.Presentation.GroupShape> GetSlideGroupShapes(
        this DocumentFormat.OpenXml.Presentation.GroupShape groupShape)
    {
        return groupShape is null
            ? Enumerable.Empty<DocumentFormat.OpenXml.Presentation.GroupShape>()
            : groupShape.Elements<DocumentFormat.OpenXml.Presentation.GroupShape>();
    }

    public static IEnumerable<DocumentFormat.OpenXml.Presentation.Picture> GetSlidePictures(
        this DocumentFormat.OpenXml.Presentation.GroupShape groupShape)
    {
        return groupShape is null
            ? Enumerable.Empty<DocumentFormat.OpenXml.Presentation.Picture>()
            : groupShape.Elements<DocumentFormat.OpenXml.Presentation.Picture>();
    }

    /// <summary>
    /// Graphic frames hold tables, charts and similar content; only the frames that are immediate
    /// children are returned.
    /// </summary>
    public static IEnumerable<DocumentFormat.OpenXml.Presentation.GraphicFrame> GetGraphicFrames(
        this DocumentFormat.OpenXml.Presentation.GroupShape groupShape)
    {
        return groupShape is null
            ? Enumerable.Empty<DocumentFormat.OpenXml.Presentation.GraphicFrame>()
            : groupShape.Elements<DocumentFormat.OpenXml.Presentation.GraphicFrame>();
    }
}
