/*
 * Recognises Dublin Core element names and converts a matching name into an empty Property
 * template with the element's local name and a PropertyType. GetTemplate checks the fifteen core
 * elements in turn and returns null for anything else.
 */
using System.Xml.Linq;

namespace Cydevex.RealNarrators.PPTX.Reader.Detail
{
	internal static class DublinCoreParser
	{
		internal static class DublinCore
		{
			public static readonly XNamespace Dc = XNamespace.Get("http://purl.org/dc/elements/1.1/");
			/// <summary>
			/// No XName here is built from this namespace, so GetTemplate never matches names in
			/// it.
			/// </summary>
			public static readonly XNamespace Dcmitype = XNamespace.Get("http://purl.org/dc/dcmitype/");

			public static readonly XName Title = Dc.GetName("title");
			public static readonly XName Creator = Dc.GetName("creator");
			public static readonly XName Subject = Dc.GetName("subject");
			public static readonly XName Description = Dc.GetName("description");
			public static readonly XName Publisher = Dc.GetName("publisher");
			public static readonly XName Contributor = Dc.GetName("contributor");
			public static readonly XName Date = Dc.GetName("date");
			public static readonly XName Type = Dc.GetName("type");
			public static readonly XName Format = Dc.GetName("format");
			public static readonly XName Identifier = Dc.GetName("identifier");
			public static readonly XName Source = Dc.GetName("source");
			public static readonly XName Language = Dc.GetName("language");
			public static readonly XName Relation = Dc.GetName("relation");
			public static readonly XName Coverage = Dc.GetName("coverage");
			public static readonly XName Rights = Dc.GetName("rights");

			/// <summary>
			/// Created and modified also get names in the elements namespace, but GetTemplate has
			/// no case for them, so dc:created and dc:modified yield null. The terms-namespace
			/// versions of these names are mapped by DcTermsParser.
			/// </summary>
			public static readonly XName Created = Dc.GetName("created");
			public static readonly XName Modified = Dc.GetName("modified");
		}

		/// <summary>
		/// Returns a new object for each match; dc:title gives a Property named "title" with type
		/// DcTitle, and an unrecognised name returns null, which callers need to check.
		/// </summary>
		public static Property GetTemplate(XName xName)
		{
			if (xName == DublinCore.Title) return new Property(xName.LocalName, PropertyType.DcTitle);
			if (xName == DublinCore.Creator) return new Property(xName.LocalName, PropertyType.DcCreator);
			if (xName == DublinCore.Subject) return new Property(xName.LocalName, PropertyType.DcSubject);
			if (xName == DublinCore.Description) return new Property(xName.LocalName, PropertyType.DcDescription);
			if (xName == DublinCore.Publisher) return new Property(xName.LocalName, PropertyType.DcPublisher);
			if (xName == DublinCore.Contributor) return new Property(xName.LocalName, PropertyType.DcContributor);
			// The date element maps to DsDate, not a Dc-prefixed member, so type-based filters
			// must use that name.
			if (xName == DublinCore.Date) return new Property(xName.LocalName, PropertyType.DsDate);
			if (xName == DublinCore.Type) return new Property(xName.LocalName, PropertyType.DcType);
			if (xName == DublinCore.Format) return new Property(xName.LocalName, PropertyType.DcFormat);
			if (xName == DublinCore.Identifier) return new Property(xName.LocalName, PropertyType.DcIdentifier);
			if (xName == DublinCore.Source) return new Property(xName.LocalName, PropertyType.DcSource);
			if (xName == DublinCore.Language) return new Property(xName.LocalName, PropertyType.DcLanguage);
			if (xName == DublinCore.Relation) return new Property(xName.LocalName, PropertyType.DcRelation);
			if (xName == DublinCore.Coverage) return new Property(xName.LocalName, PropertyType.DcCoverage);
			if (xName == DublinCore.Rights) return new Property(xName.LocalName, PropertyType.DcRights);
			return null;
		}
	}
}
