/*
 * Maps a fully qualified XML element name from the OPC core-properties namespace to an empty
 * Property template. The template carries the element's local name and a matching PropertyType, so
 * a caller can tell which metadata element it is reading.
 */
using System.Xml.Linq;

namespace Cydevex.RealNarrators.PPTX.Reader.Detail
{
	internal static class CorePropertyParser
	{
		/// <summary>
		/// Each XName pairs the namespace object with a local name, so only elements in this exact
		/// namespace match the comparisons in GetTemplate.
		/// </summary>
		internal static class CoreProperty
		{
			public static readonly XNamespace Cp = XNamespace.Get("http://schemas.openxmlformats.org/package/2006/metadata/core-properties");

			public static readonly XName Category = Cp.GetName("category");
			public static readonly XName ContentStatus = Cp.GetName("contentStatus");
			public static readonly XName CoreProperties = Cp.GetName("coreProperties");
			public static readonly XName Keywords = Cp.GetName("keywords");
			public static readonly XName LastModifiedBy = Cp.GetName("lastModifiedBy");
			public static readonly XName LastPrinted = Cp.GetName("lastPrinted");
			public static readonly XName Revision = Cp.GetName("revision");
			public static readonly XName Version = Cp.GetName("version");
		}

		/// <summary>
		/// Compares by XName equality, namespace plus local name; the coreProperties container
		/// element and any unknown name return null, so callers must null-check.
		/// </summary>
		public static Property GetTemplate(XName xName)
		{
			if (xName == CoreProperty.Category) return new Property(xName.LocalName, PropertyType.CorePropertyCategory);
			if (xName == CoreProperty.ContentStatus) return new Property(xName.LocalName, PropertyType.CorePropertyContentStatus);
			if (xName == CoreProperty.Keywords) return new Property(xName.LocalName, PropertyType.CorePropertyKeywords);
			if (xName == CoreProperty.LastModifiedBy) return new Property(xName.LocalName, PropertyType.CorePropertyLastModifiedBy);
			if (xName == CoreProperty.LastPrinted) return new Property(xName.LocalName, PropertyType.CorePropertyLastPrinted);
			if (xName == CoreProperty.Revision) return new Property(xName.LocalName, PropertyType.CorePropertyRevision);
			if (xName == CoreProperty.Version) return new Property(xName.LocalName, PropertyType.CorePropertyVersion);
			return null;
		}
	}
}
