/*
 * Stand-in for the package RestSharp.Serializers.NewtonsoftJson (108.0.3 does not load with
 * RestSharp 114). Only the called member: Serialize(object) with camelCase names, nulls left out,
 * no indentation, on Newtonsoft.Json.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace RestSharp.Serializers.NewtonsoftJson
{
    public class JsonNetSerializer
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore,
            Formatting = Formatting.None,
        };

        public string Serialize(object obj)
        {
            return obj == null ? null : JsonConvert.SerializeObject(obj, Settings);
        }
    }
}
