/*
 * Reads an ActivationResponse from XML text by wrapping the text as the Content of a RestResponse,
 * because RestSharp's XmlDeserializer reads from a response object.
 */
using RestSharp;
using RestSharp.Serializers.Xml;

namespace Cydevex.RealNarrators.Activation
{
    public static class ActivationResponseParser
    {
        public static ActivationResponse Parse(string text)
        {
            var sr = new XmlDeserializer();
            var rr = new RestResponse
            {
                Content = text
            };

            return sr.Deserialize<ActivationResponse>(rr);
        }
    }
}
