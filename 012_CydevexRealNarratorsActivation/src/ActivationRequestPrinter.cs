/*
 * Turns an ActivationRequest into XML text with RestSharp's XML serializer, building a new
 * serializer on every call.
 */
using RestSharp.Serializers.Xml;

namespace Cydevex.RealNarrators.Activation
{
    public static class ActivationRequestPrinter
    {
        public static string ToXml(ActivationRequest request)
        {
            var sr = new XmlSerializer();
            return sr.Serialize(request);
        }
    }
}
