/*
 * Sends an ActivationRequest as an XML POST to the configured resource and deserializes the reply
 * into an ActivationResponse. The blocking and async paths share one static RestClient, cached by
 * GetClient together with the base URI it was built for; a config naming a different BaseUri
 * replaces that client. The header name and value from the config are added to every request. An
 * unsuccessful response is thrown as an OnlineActivatorException carrying the raw response, so a
 * result is returned only on success.
 */
using System;
using System.Threading.Tasks;
using NLog;
using NLog.Config;
using RestSharp;
using RestSharp.Serializers.Xml;

namespace Cydevex.RealNarrators.Activation.Online
{
    public static class OnlineActivator
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        private static RestClient Client { get; set; } = null;

        private static string ClientBaseUri { get; set; } = null;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="request"></param>
        /// <param name="config"></param>
        /// <returns></returns>
        public static ActivationResponse Activate(ActivationRequest request, IOnlineActivationConfig config)
        {
            var client = GetClient(config);
            var restRequest = new RestRequest(config.Resource, Method.Post);
            restRequest.AddHeader(config.HeaderName, config.HeaderValue);
            // AddXmlBody leaves serialization to RestSharp's XML serializer, whereas ActivateAsync
            // serializes the request itself.
            restRequest.AddXmlBody(request);

            var response = client.Execute<ActivationResponse>(restRequest);
            if (response.IsSuccessful)
            {
                return response.Data;
            }

            throw new OnlineActivatorException(response);
        }

        /// <summary>
        /// 認証リクエストを送信し、結果を <see cref="ActivationResponse"/> クラスで返す。
        /// </summary>
        /// <param name="request"></param>
        /// <param name="config"></param>
        /// <returns></returns>
        public static async Task<ActivationResponse> ActivateAsync(ActivationRequest request, IOnlineActivationConfig config)
        {
            var client = GetClient(config);
            // restSharp は body にサポート対象のメディアタイプ以外を指定した場合、x-www-form-urlencoded しか使わないので挙動としては気持ち悪い。
            // UserMediaType で答えるようにすればそれにしたがってシリアライズもやってくれるのだが、
            // デシリアライズは content-type を見て判定するので x-www-form-urlencoded以外の処理ができない・・・
            // IRestSerializer を実装すると DotNetXmlSerializer 固定で使えるが、デシリアライズ処理を上書きできない。
            var restRequest = new RestRequest(config.Resource, Method.Post) { RequestFormat = DataFormat.Xml };
            restRequest.AddHeader(config.HeaderName, config.HeaderValue);

            // The request is turned into an XML string here and attached as a raw body with
            // content type application/xml, which fixes both the body format and its declared
            // media type.
            var xmlString = new XmlSerializer().Serialize(request);
            restRequest.AddParameter("application/xml", xmlString, ParameterType.RequestBody);

            // ConfigureAwait(false) lets the continuation run without the caller's synchronization
            // context, so a caller blocking on this task from a UI thread does not deadlock.
            var response = await client.ExecuteAsync<ActivationResponse>(restRequest).ConfigureAwait(false);
            if (response.IsSuccessful)
            {
                return response.Data;
            }

            throw new OnlineActivatorException(response);
        }

        /// <summary>
        /// キャッシュを使い回す。接続先が変わったら作り直す。
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        private static RestClient GetClient(IOnlineActivationConfig config)
        {
            // Comparing with ClientBaseUri makes a changed BaseUri take effect on the next call,
            // while an unchanged URI reuses the existing client.
            if (Client == null || ClientBaseUri != config.BaseUri)
            {
                _logger.Debug("Create new REST client.");
                Client = new RestClient(config.BaseUri);
                ClientBaseUri = config.BaseUri;
                return Client;
            }

            _logger.Debug("Use cached REST client.");
            return Client;
        }
    }
}
