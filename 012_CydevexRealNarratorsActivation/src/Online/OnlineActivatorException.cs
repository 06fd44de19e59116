/*
 * Wraps an unsuccessful RestSharp response from OnlineActivator. The message summarizes the status
 * code, content type, content length and error text. The inner exception is the response's
 * ErrorException, and the whole response stays available through Response for callers that need
 * the body or headers.
 */
using System;
using RestSharp;
using Cydevex.RealNarrators.Framework.i18n;

namespace Cydevex.RealNarrators.Activation.Online
{
    [Serializable]
    public class OnlineActivatorException : Exception
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public static string DebugDisplay(RestResponse<ActivationResponse> response)
        {
            return $"{nameof(response.StatusCode)}: {response.StatusCode}, Content-Type: {response.ContentType}, Content-Length: {response.ContentLength}, {nameof(response.ErrorMessage)}: {response.ErrorMessage}";
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="response"></param>
        public OnlineActivatorException(RestResponse<ActivationResponse> response) : base(DebugDisplay(response), response.ErrorException)
        {
            Response = response;
        }

        public RestResponse<ActivationResponse> Response { get; }

        public override string ToString()
        {
            return $"{base.ToString()}, {nameof(Response)}: {Response}";
        }
    }
}
