/*
 * Calls the translation service's translate endpoint for a batch of strings and maps its JSON
 * reply onto TranslateResult objects. Translate and TranslateAsync are the public entry points.
 * Each forwards to a private helper that gets its request from CreateRestRequest and executes it
 * on the shared static client. The helper returns the deserialized list, or throws a plain
 * Exception wrapping RestSharp's error on an unsuccessful response. TranslateData shapes each
 * outgoing text, and TranslateResult, Translate and DetectedLanguage shape the reply: one
 * TranslateResult per input text, carrying its translations.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;

using RestSharp;
using RestSharp.Serialization.Json;

using Cydevex.RealNarrators.Extensions;

using NLog;


namespace Cydevex.RealNarrators.Translation.Api
{
	public class Translate
	{
		public string text { get; set; }

		public string to { get; set; }

		public override string ToString()
		{
			return $"{nameof(this.text)}: {this.text}, {nameof(this.to)}: {this.to}";
		}
	}

	/// <summary>
	/// Translate API.
	/// </summary>
	/// <![CDATA[
	/// https://docs.microsoft.com/ja-jp/azure/cognitive-services/translator/
	/// ]]>
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public static class TranslateApi
	{
		private static readonly ILogger _logger;
		private static readonly RestClient _client;

		static TranslateApi()
		{
			_logger = LogManager.GetCurrentClassLogger();
			
			_client = new RestClient("https://api.cognitive.microsofttranslator.com");
		}

		/// <summary>
		/// The public order is (data, key, to, from, category), but the helpers take key last;
		/// since all are strings, a swapped argument still compiles and must be checked by eye.
		/// </summary>
		public static Task<List<TranslateResult>> TranslateAsync(IList<string> data, string key, string toLanguage, string fromLanguage = null, string categoryId = null)
		{
			return RestSharpAsync(data, toLanguage, fromLanguage, categoryId, key);
		}

		public static List<TranslateResult> Translate(IList<string> data, string key, string toLanguage, string fromLanguage = null, string categoryId = null)
		{
			return RestSharp(data, toLanguage, fromLanguage, categoryId, key);
		}

		private static async Task<List<TranslateResult>> RestSharpAsync(IList<string> data, string toLanguage, string fromLanguage, string categoryId, string key)
		{
			var request = CreateRestRequest(data, toLanguage, fromLanguage, categoryId, key);

			_logger.Trace($"Translate request bodies {data.ToLines()}");

			var response = await _client.ExecuteAsync<List<TranslateResult>>(request).ConfigureAwait(false);

			if (response.IsSuccessful)
			{
				_logger.Trace($"Translate request success. {response.Data.ToLines()}");

				return response.Data;
			}
			else
			{
				_logger.Trace($"Translate request failed. {response}");

				throw new Exception(response.ErrorMessage, response.ErrorException);
			}
		}

		private static List<TranslateResult> RestSharp(IList<string> data, string toLanguage, string fromLanguage, string categoryId, string key)
		{
			var request = CreateRestRequest(data, toLanguage, fromLanguage, categoryId, key);

			// Unlike the async path, this logs the request object rather than the input texts.
			_logger.Trace($"Translate request {request}");

			var response = _client.Execute<List<TranslateResult>>(request);

			if (response.IsSuccessful)
			{
				_logger.Trace($"Translate request success. {response.Data.ToLines()}");

				return response.Data;
			}
			else
			{
				_logger.Trace($"Translate request failed. {response}");

				throw new Exception(response.ErrorMessage, response.ErrorException);
			}
		}

		private static RestRequest CreateRestRequest(IList<string> data, string toLanguage, string fromLanguage, string categoryId, string key)
		{
			// CreateRequestUrl.
			var request = new RestRequest("translate", Method.POST);

			request.RequestFormat = DataFormat.Json;

			request.AddQueryParameter("api-version", "3.0");
			// from is sent only when given; without it the service detects the source language and
			// reports it in detectedLanguage.
			if (fromLanguage.HasContent())
			{
				request.AddQueryParameter("from", fromLanguage);
			}

			request.AddQueryParameter("to", toLanguage);
			// textType is fixed to html, so the service treats input as markup and carries tags
			// through to the translation.
			request.AddQueryParameter("textType", "html");

			request.AddHeader("Ocp-Apim-Subscription-Key", key);

			if (categoryId.HasContent())
			{
				request.AddQueryParameter("category", categoryId);
			}

			// Each input string becomes one object: for example, ["Hi", "Bye"] serializes to an
			// array of two objects with Text "Hi" and Text "Bye", and the results come back in the
			// same order.
			var requestData = data.Select(x => new TranslateData() { Text = x }).ToList();

			var json = new JsonSerializer().Serialize(requestData);

			// With ParameterType.RequestBody, RestSharp uses the parameter name as the content
			// type, so the JSON string is sent verbatim as the body.
			request.AddParameter("application/json; charset=utf-8", json, ParameterType.RequestBody);

			return request;
		}
	}
	
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	internal class TranslateData
	{
		public string Text { get; set; }

		public override string ToString()
		{
			return $"Text: {this.Text}";
		}
	}
	
	public class TranslateResult
	{
		public List<Translate> translations { get; set; }

		public DetectedLanguage detectedLanguage { get; set; }

		public override string ToString()
		{
			return $"{nameof(this.detectedLanguage)}: {this.detectedLanguage}, {nameof(this.translations)}: {this.translations.ToLines()}";
		}
	}
}
