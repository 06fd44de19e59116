/*
 * Extracts text and media references from any composite Open XML element. Unlike the shape-level
 * helpers, which look only at direct children, these methods search every descendant, so text
 * inside tables or nested containers is included.
 */
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Office2010.PowerPoint;

namespace Cydevex.RealNarrators.PPTX.Reader;

internal static class OpenXmlCompositeElementExtension
{
    /// <summary>
    /// Yields one string per drawing paragraph found at any depth, in document order. A null
    /// element yields an empty sequence.
    /// </summary>
    public static IEnumerable<string> GetTextDescendantsPerParagraph(this OpenXmlCompositeElement e) =>
        e is null
            ? Enumerable.Empty<string>()
            : e.GetDescendantsParagraph().Select(p => p.GetParagraphText());

    public static IEnumerable<Paragraph> GetDescendantsParagraph(this OpenXmlCompositeElement e)
    {
        return e is null
            ? Enumerable.Empty<Paragraph>()
            : e.Descendants<Paragraph>();
    }

    /// <summary>
    /// Takes the link id of the first video-from-file element, or null if there is none. A null
    /// element is not guarded and will throw.
    /// </summary>
    public static string GetOpenXmlMediaRefId(this OpenXmlCompositeElement e) =>
        e.Descendants<VideoFromFile>()?
            .FirstOrDefault()?
            .Link;

    /// <summary>
    /// Looks at the first PowerPoint 2010 media element only and returns its embedded id. The next
    /// method returns the linked id of that same element.
    /// </summary>
    public static string GetOfficeMediaEmbedRefId(this OpenXmlCompositeElement e) =>
        e.Descendants<Media>()?
            .FirstOrDefault()?
            .Embed;

    public static string GetOfficeMediaLinkRefId(this OpenXmlCompositeElement e) =>
        e.Descendants<Media>()?
            .FirstOrDefault()?
            .Link;
}
