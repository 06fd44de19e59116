/*
 * Makes the RestSharp clients for Azure Translator from the settings' base addresses.
 */
using RestSharp;

namespace Cydevex.RealNarrators.Translation.Azure
{
    public class AzureClient : IAzureClient
    {
        private readonly IAzureSettings _settings;

        public AzureClient(IAzureSettings settings)
        {
            _settings = settings;
        }

        public RestClient GetTokenClient()
        {
            return new RestClient(_settings.TokenBasePath);
        }

        public RestClient GetTranslatorClient()
        {
            return new RestClient(_settings.TranslateBasePath);
        }
    }
}
