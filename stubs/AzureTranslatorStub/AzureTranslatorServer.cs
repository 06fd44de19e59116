/*
 * Stand-in for the Azure Translator REST service (v3), for tests and runs on this machine: an HTTP
 * server on 127.0.0.1 that answers languages, translate and issueToken as the client sends them.
 * It does no real translation: translate marks each text of the HTML with the target language,
 * puts each glossary term (mstrans:dictionary) in as its given translation and leaves every other
 * element, such as <embed tag="...">, as it is. A request without a key gets 401.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using AngleSharp.Dom;
using AngleSharp.Html.Parser;

namespace AzureTranslatorStub
{
    public sealed class AzureTranslatorServer : IDisposable
    {
        /// <summary>
        /// Only these four languages are offered. The real languages endpoint lists every language
        /// the service supports; like this stub, it answers without a key.
        /// </summary>
        private static readonly Dictionary<string, (string Name, string NativeName)> Languages = new Dictionary<string, (string, string)>
        {
            ["ja"] = ("Japanese", "日本語"),
            ["en"] = ("English", "English"),
            ["zh-Hans"] = ("Chinese Simplified", "中文 (简体)"),
            ["ko"] = ("Korean", "한국어"),
        };

        private readonly HttpListener _listener = new HttpListener();

        public AzureTranslatorServer(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseUri = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(BaseUri);
            _listener.Start();
            Task.Run(Loop);
        }

        /// <summary>The value for the settings' TranslateBasePath.</summary>
        public string BaseUri { get; }

        /// <summary>The value for the settings' TokenBasePath.</summary>
        public string TokenBaseUri => BaseUri + "sts/v1.0/";

        public void Dispose()
        {
            _listener.Close();
        }

        private async Task Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath;
            var key = request.Headers["Ocp-Apim-Subscription-Key"];
            try
            {
                if (path.EndsWith("/languages"))
                {
                    Reply(context, 200, "application/json", JsonSerializer.Serialize(new
                    {
                        translation = Languages.ToDictionary(x => x.Key, x => new { name = x.Value.Name, nativeName = x.Value.NativeName, dir = "ltr" }),
                    }));
                }
                else if (string.IsNullOrEmpty(key))
                {
                    // Any non-empty key passes here, and the real service's regional and resource
                    // headers are not read. The real service also rejects keys that are wrong.
                    Reply(context, 401, "application/json", "{\"error\":{\"code\":401000,\"message\":\"The request is not authorized because credentials are missing or invalid.\"}}");
                }
                else if (path.EndsWith("/translate") && request.HttpMethod == "POST")
                {
                    string body;
                    using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }
                    Reply(context, 200, "application/json", Translate(body, request.QueryString["to"], request.QueryString["from"]));
                }
                else if (path.EndsWith("/issueToken") && request.HttpMethod == "POST")
                {
                    // The token is 32 random bytes in Base64. The real issueToken endpoint returns
                    // a signed JWT access token that the service then checks on later calls.
                    Reply(context, 200, "text/plain", Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)));
                }
                else
                {
                    Reply(context, 404, "text/plain", "not found");
                }
            }
            catch (Exception e)
            {
                // Failures such as unparsable JSON or a missing text field come back as 400 with
                // the exception message as plain text. The real service answers errors with a JSON
                // error object.
                Reply(context, 400, "text/plain", e.Message);
            }
        }

        private static string Translate(string body, string to, string from)
        {
            var results = new List<object>();
            foreach (var item in JsonDocument.Parse(body).RootElement.EnumerateArray())
            {
                var text = item.EnumerateObject().First(x => x.Name.Equals("text", StringComparison.OrdinalIgnoreCase)).Value.GetString();
                var doc = new HtmlParser().ParseDocument(text);
                foreach (var node in doc.Body.Descendants<IText>().Where(x => x.Data.Trim('\u200B').Trim().Length > 0).ToList())
                {
                    node.Data = $"({to}){node.Data}";
                }
                foreach (var term in doc.Body.Descendants<IElement>().Where(x => x.LocalName == "mstrans:dictionary").ToList())
                {
                    term.Replace(doc.CreateTextNode(term.GetAttribute("translation") ?? ""));
                }
                var html = text.TrimStart().StartsWith("<body") ? doc.Body.OuterHtml : doc.Body.InnerHtml;
                var translations = new[] { new { text = html, to } };
                results.Add(string.IsNullOrEmpty(from)
                    ? new { detectedLanguage = new { language = Detect(text), score = 1.0 }, translations }
                    : (object)new { translations });
            }
            return JsonSerializer.Serialize(results);
        }

        private static string Detect(string text)
        {
            // Detection is only a guess between ja and en, with a fixed score of 1.0. Any
            // hiragana, katakana or CJK ideograph gives ja, so "abc漢" gives ja and "abc" gives en.
            // The real service detects many languages and reports a real confidence.
            return text.Any(c => (c >= '\u3040' && c <= '\u30FF') || (c >= '\u4E00' && c <= '\u9FFF')) ? "ja" : "en";
        }

        private static void Reply(HttpListenerContext context, int status, string contentType, string content)
        {
            var bytes = Encoding.UTF8.GetBytes(content);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
