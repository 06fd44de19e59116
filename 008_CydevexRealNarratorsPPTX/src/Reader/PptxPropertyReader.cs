/*
 * Reads a presentation's core file properties XML and turns each recognised element into a
 * Property. PptxPropertyReader loads the part, and PropertyCreator picks a parser by XML namespace
 * and fills in the template that parser returns.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using Cydevex.RealNarrators.PPTX.Reader.Detail;

namespace Cydevex.RealNarrators.PPTX.Reader;

internal static class PptxPropertyReader
{
    /// <summary>
    /// PPTXファイルから、プロパティ情報を読み込む
    /// </summary>
    public static IEnumerable<Property> Read(PresentationDocument document)
    {
        var xdoc = OpenCorePropertyXml(document);

        if (xdoc?.Root is null)
        {
            // A document with no core properties part yields an empty sequence.
            yield break;
        }

        // Only direct children of the root are considered; each one is expected to be a single
        // property.
        foreach (var item in xdoc.Root.Elements())
        {
            var prop = PropertyCreator.Create(item);
            if (prop is not null)
            {
                yield return prop;
            }
        }
    }

    private static XDocument? OpenCorePropertyXml(PresentationDocument document)
    {
        if (document.CoreFilePropertiesPart is null)
        {
            return null;
        }

        // XDocument.Load reads the whole stream before it is disposed, so the returned tree can be
        // used after the using scope ends.
        using var corestream = document.CoreFilePropertiesPart.GetStream();
        return XDocument.Load(corestream);
    }
}

/// <summary>
/// Maps one core-properties element to a Property by namespace. Dublin Core, core-properties and DC
/// terms namespaces each have their own parser, and any other namespace gives null.
/// </summary>
internal static class PropertyCreator
{
    public static Property? Create(XElement item)
    {
        if (item.Name.Namespace == DublinCoreParser.DublinCore.Dc)
        {
            // A null template means the parser does not know this element name, and the element is
            // dropped.
            var prop = DublinCoreParser.GetTemplate(item.Name);
            if (prop is null)
            {
                return null;
            }

            // XElement.Value joins all descendant text, so nested markup is flattened into one
            // string.
            prop.Value = item.Value;
            return prop;
        }

        if (item.Name.Namespace == CorePropertyParser.CoreProperty.Cp)
        {
            var prop = CorePropertyParser.GetTemplate(item.Name);
            if (prop is null)
            {
                return null;
            }

            prop.Value = item.Value;
            return prop;
        }

        if (item.Name.Namespace == DcTermsParser.DcTerms.Dcterms)
        {
            var prop = DcTermsParser.GetTemplate(item.Name);
            if (prop is null)
            {
                return null;
            }

            prop.Value = item.Value;
            return prop;
        }

        return null;
    }
}
