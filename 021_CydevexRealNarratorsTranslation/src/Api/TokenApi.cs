/*
 * Exchanges a subscription key for an access token by POSTing to issueToken with the key in the
 * Ocp-Apim-Subscription-Key header, and returns the raw response body as the token. Both methods
 * share one static client and logger created in the static constructor. An unsuccessful response
 * is logged as an error and yields null rather than an exception, so callers must null-check the
 * result.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

using NLog;
using RestSharp;

using Cydevex.RealNarrators.Extensions;


namespace Cydevex.RealNarrators.Translation.Api
{
	/// <summary>
	/// The token API.
	/// </summary>
	/// <![CDATA[
	/// https://docs.microsoft.com/ja-jp/azure/cognitive-services/speech-service/rest-apis
	/// ]]>
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	[SuppressMessage("ReSharper", "IdentifierTypo")]
	internal static class TokenApi
	{
		private static readonly RestClient _client;
		private static readonly Logger _logger;

		static TokenApi()
		{
			_logger = LogManager.GetCurrentClassLogger();
			_client = new RestClient("https://api.cognitive.microsoft.com/sts/v1.0/");
		}

		/// <summary>
		/// Get token.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns></returns>
		public static string GetToken(string key)
		{
			// A blank key short-circuits before any network call: it is logged at Info level and
			// null is returned.
			if (key.IsNullOrWhiteSpace())
			{
				_logger.Info($"APIキー({key}) が設定されていません。)");
				return null;
			}
			var request = new RestRequest("issueToken", Method.POST);
			request.AddHeader("Ocp-Apim-Subscription-Key", key);
			var response = _client.Execute(request);
			if (response.IsSuccessful)
			{
				return response.Content;
			}

			_logger.Error(response.ErrorException, response.ErrorMessage);
			return null;
		}

		/// <summary>
		/// Uses the same request and failure handling as GetToken, but sends the key without the
		/// blank check.
		/// </summary>
		public static async Task<string> GetTokenAsync(string key)
		{
			var request = new RestRequest("issueToken", Method.POST);
			request.AddHeader("Ocp-Apim-Subscription-Key", key);
			var response = await _client.ExecuteAsync(request).ConfigureAwait(false);
			if (response.IsSuccessful)
			{
				return response.Content;
			}

			_logger.Error(response.ErrorException, response.ErrorMessage);
			return null;
		}
	}
}
