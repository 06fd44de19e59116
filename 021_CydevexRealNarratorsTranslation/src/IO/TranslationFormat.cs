/*
 * Defines the XML element names, with no namespace, shared by Exporter and ImportReader: a
 * "translations" root holding "entry" elements, each with "from", "to" and "language" children.
 */
using System.Xml.Linq;

namespace Cydevex.RealNarrators.Translation.IO
{
    public static class TranslationFormat
    {
        public static XName RootName { get; } = XNamespace.None.GetName("translations");

        public static XName EntryName { get; } =  XNamespace.None.GetName("entry");

        public static XName FromName { get; } = XNamespace.None.GetName("from");

        public static XName ToName { get; } = XNamespace.None.GetName("to");

        public static XName LanguageName { get; } = XNamespace.None.GetName("language");
    }
}
