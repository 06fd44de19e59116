/*
 * Helpers for a single slide shape: reading its text body paragraph by paragraph and matching it
 * by drawing id or by body placeholder type. Only the shape's direct text body is read.
 */
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml.Presentation;

namespace Cydevex.RealNarrators.PPTX.Reader;

public static class ShapeExtensions
{
    /// <summary>
    /// テキストをパラグラフごとに列挙する。
    /// </summary>
    public static IEnumerable<string> GetTextPerParagraph(this Shape s)
    {
        // A shape without a text body yields no strings.
        var body = s.GetFirstChild<TextBody>();
        if (body is null)
        {
            return Enumerable.Empty<string>();
        }

        // Each direct paragraph produces one string, so an empty paragraph becomes an empty string
        // and the line count is kept.
        var paragraphs = body.Elements<DocumentFormat.OpenXml.Drawing.Paragraph>();
        return paragraphs.Select(p => p.GetParagraphText());
    }

    /// <summary>
    /// テキストを持つかを判定する
    /// </summary>
    /// <returns>テキストを持つならば、trueを返す。</returns>
    public static bool HasText(this Shape shape)
    {
        var body = shape.GetFirstChild<TextBody>();
        // True whenever a text body element exists, even if it holds no text.
        return body is not null;
    }

    public static bool HasShapeId(this Shape? shape, uint shapeId)
    {
        // A null shape or a missing id gives false.
        uint? id = shape?.NonVisualShapeProperties?.NonVisualDrawingProperties?.Id?.Value;
        return id.HasValue && id.Value == shapeId;
    }

    public static bool IsNoteBodyShape(this Shape shape)
    {
        var rs = shape?.NonVisualShapeProperties?.ApplicationNonVisualDrawingProperties?.PlaceholderShape;
        if (rs is null)
        {
            return false;
        }

        // Only placeholders of type Body match; title and other placeholders do not.
        return rs.Type == PlaceholderValues.Body;
    }

    public static bool Is(this Shape? shape, int shapeId)
    {
        var value = shape?.NonVisualShapeProperties?.NonVisualDrawingProperties?.Id?.Value;
        // The id is compared as int; a null shape or missing id becomes null, which never equals
        // shapeId.
        return shapeId == (int?)value;
    }
}
