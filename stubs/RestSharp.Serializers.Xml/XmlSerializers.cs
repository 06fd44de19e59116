/*
 * Stand-in for RestSharp's old XmlSerializer/XmlDeserializer (gone from RestSharp 114):
 * both hand on to RestSharp 114's DotNetXml serializers.
 */
namespace RestSharp.Serializers.Xml
{
    public class XmlSerializer : DotNetXmlSerializer
    {
    }

    public class XmlDeserializer : DotNetXmlDeserializer
    {
    }
}
