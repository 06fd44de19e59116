/*
 * Extension methods that request an Azure access token by POSTing to the relative "issueToken"
 * path of the given client with the subscription key header. Both return the response body as the
 * token string on success, and on failure they log and return null, so callers must check for
 * null.
 */
using NLog;
using RestSharp;
using Cydevex.RealNarrators.Extensions;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.Translation.Azure.Api
{
    static class TokenApi
    {
        readonly static NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// トークンAPIを取得します。
        /// </summary>
        /// <param name="client"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetToken(this RestClient client, string key)
        {
            // A blank or null key returns null without sending a request; GetTokenAsync has no
            // such check and sends whatever key it is given.
            if (key.IsNullOrWhiteSpace())
            {
                Logger.Info($"APIキー({key}) が設定されていません。)");
                return null;
            }

            var request = new RestRequest("issueToken", RestSharp.Method.Post);

            request.AddHeader("Ocp-Apim-Subscription-Key", key);

            var response = client.Execute(request);

            if (response.IsSuccessful)
            {
                // The raw body text is returned as-is, with no parsing.
                return response.Content;
            }
            else
            {
                Logger.Error(response.ErrorException, response.ErrorMessage);
                return null;
            }
        }

        public static async Task<string> GetTokenAsync(this RestClient client, string key)
        {
            var request = new RestRequest("issueToken", RestSharp.Method.Post);

            request.AddHeader("Ocp-Apim-Subscription-Key", key);

            var response = await client.ExecuteAsync(request).ConfigureAwait(false);

            if (response.IsSuccessful)
            {
                return response.Content;
            }
            else
            {
                Logger.Error(response.ErrorException, response.ErrorMessage);
                return null;
            }
        }
    }
}
