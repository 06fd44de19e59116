/*
 * Azure Translator's public endpoints: the global translate and token base addresses, and the
 * token address of a region ({0} = region name).
 */
namespace Cydevex.RealNarrators.Translation.Azure
{
    public static class EndPoints
    {
        public const string GlobalBaseUri = "https://api.cognitive.microsofttranslator.com/";

        public const string GlobalTokenBaseUri = "https://api.cognitive.microsoft.com/sts/v1.0/";

        public const string RegionAccessTokenEndPointTemplate = "https://{0}.api.cognitive.microsoft.com/sts/v1.0/";
    }
}
