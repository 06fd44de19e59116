/*
 * Extension methods that send a batch of strings to the Azure Translator v3 translate endpoint and
 * return the parsed results. Translate and TranslateAsync only reorder their arguments and forward
 * to the private RestSharp and RestSharpAsync. Those both build the request with
 * CreateRestRequest, execute it on the given client, and either return the deserialized
 * List<TranslateResult> or throw. The client must carry the service base URL, since the request
 * path is only the relative "translate". Unlike TokenApi, failures surface as exceptions rather
 * than null.
 */
using NLog;
using RestSharp;
using RestSharp.Serializers.NewtonsoftJson;
using Cydevex.RealNarrators.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.Translation.Azure.Api
{
    /// <summary>
    /// Azure Translate REST APIの拡張メソッドです
    /// </summary>
    public static class TranslateApi
    {
        readonly static ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The public parameters run key, region, to, from, category, but the private methods take
        /// to, from, category, key, region. All are strings, so a swapped argument here still
        /// compiles and sends the wrong value, for example the key as a language code.
        /// </summary>
        public static Task<List<TranslateResult>> TranslateAsync(
            this RestClient client,
            IList<string> data,
            string key, string region,
            string toLanguage, string fromLanguage,
            string categoryId)
        {
            return client.RestSharpAsync(data, toLanguage, fromLanguage, categoryId, key, region);
        }

        /// <summary>
        /// 翻訳を実行します。
        /// </summary>
        /// <param name="client"></param>
        /// <param name="data"></param>
        /// <param name="key"></param>
        /// <param name="region"></param>
        /// <param name="toLanguage"></param>
        /// <param name="fromLanguage"></param>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public static List<TranslateResult> Translate(
            this RestClient client,
            IList<string> data,
            string key, string region,
            string toLanguage, string fromLanguage,
            string categoryId)
        {
            return client.RestSharp(data, toLanguage, fromLanguage, categoryId, key, region);
        }

        /// <summary>
        /// Rest Sharpのリクエストを作成および実行します。
        /// </summary>
        /// <param name="client"></param>
        /// <param name="data"></param>
        /// <param name="toLanguage"></param>
        /// <param name="fromLanguage"></param>
        /// <param name="categoryId"></param>
        /// <param name="key"></param>
        /// <param name="region"></param>
        /// <returns></returns>
        static async Task<List<TranslateResult>> RestSharpAsync(
            this RestClient client,
            IList<string> data,
            string toLanguage, string fromLanguage,
            string categoryId,
            string key, string region)
        {
            var request = CreateRestRequest(data, toLanguage, fromLanguage, categoryId, key, region);

            // Logs the input strings at trace level before sending; the sync path logs the request
            // object instead.
            Logger.Trace($"Translate request bodies {data.ToLines()}");

            // The generic ExecuteAsync deserializes the JSON array body into
            // List<TranslateResult>; ConfigureAwait(false) keeps the continuation off any captured
            // UI context.
            var response = await client.ExecuteAsync<List<TranslateResult>>(request).ConfigureAwait(false);

            if (response.IsSuccessful)
            {
                Logger.Trace($"Translate request success. {response.Data.ToLines()}");

                return response.Data;
            }
            else
            {
                Logger.Trace($"Translate request failed. {response}");

                // Any unsuccessful response, whether a transport error or a non-success status,
                // becomes a plain Exception carrying RestSharp's message and inner exception.
                throw new System.Exception(response.ErrorMessage, response.ErrorException);
            }
        }

        /// <summary>
        /// Rest Sharpのリクエストを作成および実行します。
        /// </summary>
        /// <param name="client"></param>
        /// <param name="data"></param>
        /// <param name="toLanguage"></param>
        /// <param name="fromLanguage"></param>
        /// <param name="categoryId"></param>
        /// <param name="key"></param>
        /// <param name="region"></param>
        /// <returns></returns>
        static List<TranslateResult> RestSharp(
            this RestClient client,
            IList<string> data,
            string toLanguage, string fromLanguage,
            string categoryId,
            string key, string region)
        {
            var request = CreateRestRequest(data, toLanguage, fromLanguage, categoryId, key, region);

            Logger.Trace($"Translate request {request}");

            var response = client.Execute<List<TranslateResult>>(request);

            if (response.IsSuccessful)
            {
                Logger.Trace($"Translate request success. {response.Data.ToLines()}");

                return response.Data;
            }
            else
            {
                Logger.Trace($"Translate request failed. {response}");

                throw new Exception(response.ErrorMessage, response.ErrorException);
            }
        }

        /// <summary>
        /// リクエストを作成します。
        /// </summary>
        /// <param name="data"></param>
        /// <param name="toLanguage"></param>
        /// <param name="fromLanguage"></param>
        /// <param name="categoryId"></param>
        /// <param name="key"></param>
        /// <param name="region"></param>
        /// <returns></returns>
        static RestRequest CreateRestRequest(
            IList<string> data,
            string toLanguage,
            string fromLanguage,
            string categoryId,
            string key,
            string region)
        {
            // Builds POST translate?api-version=3.0[&from=..]&to=..&textType=html[&category=..].
            // The key header is always added. The region header is added only when the region has
            // content and is not exactly "global"; the check is case-sensitive, so "Global" is
            // still sent. Example: to "ja", no from and region "japaneast" give
            // api-version=3.0&to=ja&textType=html plus both headers.
            var request = new RestRequest("translate", Method.Post);

            request.RequestFormat = DataFormat.Json;

            // APIバージョンを指定します。
            request.AddQueryParameter("api-version", "3.0", true);

            // 翻訳前言語を指定します。
            if (fromLanguage.HasContent())
            {
                // Without a from parameter, the service detects the source language itself.
                request.AddQueryParameter("from", fromLanguage, true);
            }

            // 翻訳後言語を指定します。
            request.AddQueryParameter("to", toLanguage, true);

            // 翻訳後テキストのフォーマットをHtmlにします。
            request.AddQueryParameter("textType", "html", true);

            // APIキーを指定します。
            request.AddHeader("Ocp-Apim-Subscription-Key", key);

            // サブスクリプションキーを作成したリージョンを指定します。
            if (region.HasContent() && !"global".Equals(region)) request.AddHeader("Ocp-Apim-Subscription-Region", region);

            // テキストのカテゴリ指定を行う場合はここに追加します。
            if (categoryId.HasContent())
            {
                // カテゴリのキーを割り当てるクエリです。
                request.AddQueryParameter("category", categoryId, true);
            }

            // Each input string becomes one object with a Text property, so ["Hello","World"]
            // yields a two-element list. A null data list throws here, before any request is sent.
            var single = data.Select(x => new TranslateData { Text = x }).ToList();

            // 構造化されたオブジェクトを翻訳が求めるデータ構造にシリアライズします。

            // System.Text.Jsonを使用すると、
            // <DataFormat.Json>のシリアライズデータが微妙に渡されない
            // ケースが発生する。
            // Newtonsoft.Jsonを使用。
            var items = new JsonNetSerializer().Serialize(single);

            // The already-serialized JSON string is attached as the raw body with a JSON content
            // type, so RestSharp does not serialize it again.
            request.AddParameter(ContentType.Json, items, ParameterType.RequestBody);

            return request;
        }
    }
}
