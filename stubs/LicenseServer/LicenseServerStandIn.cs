/*
 * Stand-in for the activation (licence) server, on 127.0.0.1 only. It answers POST .../register.php
 * with a well-formed ActivationResponse whose values are random bytes: nothing is signed or encrypted,
 * so no reply can ever pass the client's check. It always refuses.
 * Run: dotnet run --project stubs/LicenseServer [port]; it prints the base address to give the client.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace LicenseServer
{
    public sealed class LicenseServerStandIn : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public LicenseServerStandIn(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            BaseUri = $"http://127.0.0.1:{port}/cgi-bin/rn3/";
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _listener.Start();
            Task.Run(Serve);
        }

        /// <summary>The base address to give the online activator.</summary>
        public string BaseUri { get; }

        /// <summary>A reply as the server would send it, of random values that decrypt under no key.</summary>
        public static string Refusal()
        {
            string Random(int length) => Convert.ToBase64String(RandomNumberGenerator.GetBytes(length));
            return new XElement("ActivationResponse",
                new XElement("ServerPublicKey", Random(32)),
                new XElement("Nonce", Random(24)),
                new XElement("Data", Random(48))).ToString();
        }

        private async Task Serve()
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

                var request = context.Request;
                var response = context.Response;
                if (request.HttpMethod == "POST" && request.Url.AbsolutePath.EndsWith("/register.php"))
                {
                    var body = Encoding.UTF8.GetBytes(Refusal());
                    response.ContentType = "application/xml; charset=utf-8";
                    response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    response.StatusCode = 404;
                }

                response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        public static void Main(string[] args)
        {
            using var server = new LicenseServerStandIn(args.Length > 0 ? int.Parse(args[0]) : 0);
            Console.WriteLine(server.BaseUri);
            Console.WriteLine("Press Enter to stop.");
            Console.ReadLine();
        }
    }
}
