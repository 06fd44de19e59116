/*
 * Holds the Dublin Core terms namespace and XName constants for its elements, and turns an element
 * name into an empty Property template tagged with a PropertyType. GetTemplate checks the incoming
 * name against the constants and, on a match, builds a Property named after the element's local
 * name. Only created and modified are mapped; every other name, including the other terms declared
 * here, yields null.
 */
using System.Xml.Linq;

namespace Cydevex.RealNarrators.PPTX.Reader.Detail
{
	internal static class DcTermsParser
	{
		/// <summary>
		/// XName instances are atomised, so == is a cheap reference check. An element with the same
		/// local name in another namespace, such as the plain Dublin Core one, will not match
		/// these.
		/// </summary>
		internal static class DcTerms
		{
			/// <summary>
			/// Elements count as terms only under this exact URI; any other URI, even one differing
			/// by the trailing slash, makes every lookup below return null.
			/// </summary>
			public static readonly XNamespace Dcterms = XNamespace.Get("http://purl.org/dc/terms/");

			public static readonly XName Contributor = Dcterms.GetName("contributor");
			public static readonly XName Creator = Dcterms.GetName("creator");
			public static readonly XName Coverage = Dcterms.GetName("coverage");
			public static readonly XName Spatial = Dcterms.GetName("spatial");
			public static readonly XName Temporal = Dcterms.GetName("temporal");
			public static readonly XName Date = Dcterms.GetName("date");
			public static readonly XName Available = Dcterms.GetName("available");
			public static readonly XName Created = Dcterms.GetName("created");
			public static readonly XName DateAccepted = Dcterms.GetName("dateAccepted");
			public static readonly XName DateCopyrighted = Dcterms.GetName("dateCopyrighted");
			public static readonly XName DateSubmitted = Dcterms.GetName("dateSubmitted");
			public static readonly XName Issued = Dcterms.GetName("issued");
			public static readonly XName Modified = Dcterms.GetName("modified");
			public static readonly XName Valid = Dcterms.GetName("valid");
			public static readonly XName Description = Dcterms.GetName("description");
			public static readonly XName Abstract = Dcterms.GetName("abstract");
			public static readonly XName TableOfContents = Dcterms.GetName("tableOfContents");
			public static readonly XName Format = Dcterms.GetName("format");
			public static readonly XName Extent = Dcterms.GetName("extent");
			public static readonly XName Medium = Dcterms.GetName("medium");
			public static readonly XName Identifier = Dcterms.GetName("identifier");
			public static readonly XName BibliographicCitation = Dcterms.GetName("bibliographicCitation");
			public static readonly XName Language = Dcterms.GetName("language");
			public static readonly XName Publisher = Dcterms.GetName("publisher");
			public static readonly XName Relation = Dcterms.GetName("relation");
			public static readonly XName Source = Dcterms.GetName("source");
			public static readonly XName ConformsTo = Dcterms.GetName("conformsTo");
			public static readonly XName HasFormat = Dcterms.GetName("hasFormat");
			public static readonly XName HasPart = Dcterms.GetName("hasPart");
			public static readonly XName HasVersion = Dcterms.GetName("hasVersion");
			public static readonly XName IsFormatOf = Dcterms.GetName("isFormatOf");
			public static readonly XName IsPartOf = Dcterms.GetName("isPartOf");
			public static readonly XName IsReferencedBy = Dcterms.GetName("isReferencedBy");
			public static readonly XName IsReplacedBy = Dcterms.GetName("isReplacedBy");
			public static readonly XName IsRequiredBy = Dcterms.GetName("isRequiredBy");
			public static readonly XName IsVersionOf = Dcterms.GetName("isVersionOf");
			public static readonly XName References = Dcterms.GetName("references");
			public static readonly XName Replaces = Dcterms.GetName("replaces");
			public static readonly XName Requires = Dcterms.GetName("requires");
			public static readonly XName Rights = Dcterms.GetName("rights");
			public static readonly XName AccessRights = Dcterms.GetName("accessRights");
			public static readonly XName License = Dcterms.GetName("license");
			public static readonly XName Subject = Dcterms.GetName("subject");
			public static readonly XName Title = Dcterms.GetName("title");
			public static readonly XName Alternative = Dcterms.GetName("alternative");
			public static readonly XName Type = Dcterms.GetName("type");
			public static readonly XName Audience = Dcterms.GetName("audience");
			public static readonly XName EducationLevel = Dcterms.GetName("educationLevel");
			public static readonly XName Mediator = Dcterms.GetName("mediator");
			public static readonly XName AccrualMethod = Dcterms.GetName("accrualMethod");
			public static readonly XName AccrualPeriodicity = Dcterms.GetName("accrualPeriodicity");
			public static readonly XName AccrualPolicy = Dcterms.GetName("accrualPolicy");
			public static readonly XName InstructionalMethod = Dcterms.GetName("instructionalMethod");
			public static readonly XName Provenance = Dcterms.GetName("provenance");
			public static readonly XName RightsHolder = Dcterms.GetName("rightsHolder");
		}

		/// <summary>
		/// Returns a new Property on each match, so a caller can fill it without affecting other
		/// lookups. For dcterms:created the result is named "created" with type DcTermsCreated;
		/// dcterms:title returns null even though Title is declared above, because only two names
		/// are checked.
		/// </summary>
		public static Property GetTemplate(XName xName)
		{
			if (xName == DcTerms.Created) return new Property(xName.LocalName, PropertyType.DcTermsCreated);
			// The local name "modified" is paired with DcTermsMpdified, so code that filters
			// parsed properties by type must use that member.
			if (xName == DcTerms.Modified) return new Property(xName.LocalName, PropertyType.DcTermsMpdified);
			return null;
		}
	}
}
