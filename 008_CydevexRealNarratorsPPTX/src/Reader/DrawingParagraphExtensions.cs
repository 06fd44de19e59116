/*
 * Joins the text of a drawing paragraph's direct Run children in document order, with no
 * separator; text in other kinds of children is not included.
 */
using System.Linq;
using DocumentFormat.OpenXml.Drawing;

namespace Cydevex.RealNarrators.PPTX.Reader;

public static class DrawingParagraphExtensions
{
    public static string GetParagraphText(this Paragraph para) =>
        string.Concat(para
            .Elements<Run>()
            .Select(r => r.Text)
            .Select(x => x.Text));
}
