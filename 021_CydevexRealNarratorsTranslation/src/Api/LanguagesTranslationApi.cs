/*
 * Fetches the languages the translation service supports through GET languages with api-version
 * 3.0 and scope translation, sending no subscription key. The sync and async methods build
 * identical requests on one shared static client. Each returns the deserialized
 * LanguagesTranslationResult on a successful response and otherwise throws a plain Exception
 * wrapping RestSharp's error message and exception.
 */
using System;
using System.Threading.Tasks;

using RestSharp;


namespace Cydevex.RealNarrators.Translation.Api
{
	internal static class LanguagesTranslationApi
	{
		private static readonly RestClient _authClient = new RestClient("https://api.cognitive.microsoft.com");
		private static readonly RestClient _client = new RestClient("https://api.cognitive.microsofttranslator.com");

		static LanguagesTranslationApi()
		{
		}

		public static LanguagesTranslationResult LanguagesTranslation()
		{
			var request = new RestRequest("languages", Method.GET);
			request.AddQueryParameter("api-version", "3.0");
			request.AddQueryParameter("scope", "translation");

			var response = _client.Execute<LanguagesTranslationResult>(request);
			if (response.IsSuccessful)
			{
				return response.Data;
			}
			throw new Exception(response.ErrorMessage, response.ErrorException);
		}

		public static async Task<LanguagesTranslationResult> LanguagesTranslationAsync()
		{
			var request = new RestRequest("languages", Method.GET);
			request.AddQueryParameter("api-version", "3.0");
			request.AddQueryParameter("scope", "translation");
			// ConfigureAwait(false) lets the continuation run off the caller's context, so a
			// caller blocking on this task from a UI thread does not deadlock here.
			var response = await _client.ExecuteAsync<LanguagesTranslationResult>(request).ConfigureAwait(false);
			if (response.IsSuccessful)
			{
				return response.Data;
			}
			throw new Exception(response.ErrorMessage, response.ErrorException);
		}
	}
}
