// Stand-in for the hosting of the suite's web services: an HttpListener on 127.0.0.1 at a free
// port that hands each request to the service and checks the HMAC signature the suite's clients
// put on their requests (scheme "miix", see AuthCodeGenerator).
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using LormeNix.Foundation.Core;

namespace SuiteWebServices
{
    public abstract class LoopbackServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _appId;
        private readonly string _apiKey;

        /// <summary>
        /// The service's address, ending with a slash; clients take it as their service URL.
        /// </summary>
        public string BaseUrl { get; }

        protected LoopbackServer(string appId, string apiKey)
        {
            _appId = appId;
            _apiKey = apiKey;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            Task.Run(Listen);
        }

        protected abstract Task<(HttpStatusCode status, string body)> Answer(HttpListenerRequest request, byte[] body);

        /// <summary>
        /// True when the key hash was made with this service's app id and key for the given request.
        /// </summary>
        protected async Task<bool> IsSigned(string keyHash, HttpRequestMessage signedRequest)
        {
            if (string.IsNullOrWhiteSpace(keyHash) ||
                !AuthCodeGenerator.ParseApiKeyHash(keyHash, out string appId, out string signature, out Guid nonce, out long timestamp, out string clientName))
            {
                return false;
            }
            return await AuthCodeGenerator.IsValidApiKeyHash(_appId, _apiKey, appId, signature, nonce, timestamp, clientName, signedRequest, true);
        }

        /// <summary>
        /// Checks the Authorization header of a request against the request itself.
        /// </summary>
        protected Task<bool> IsAuthorized(HttpListenerRequest request, byte[] body)
        {
            var header = request.Headers["Authorization"] ?? string.Empty;
            if (!header.StartsWith("miix ", StringComparison.OrdinalIgnoreCase))
            {
                return Task.FromResult(false);
            }
            var signed = new HttpRequestMessage(new HttpMethod(request.HttpMethod), new Uri(new Uri(BaseUrl), request.RawUrl));
            if (body.Length > 0)
            {
                signed.Content = new ByteArrayContent(body);
            }
            return IsSigned(header.Substring(5).Trim(), signed);
        }

        private async Task Listen()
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
                await Respond(context);
            }
        }

        private async Task Respond(HttpListenerContext context)
        {
            (HttpStatusCode status, string body) answer;
            try
            {
                byte[] body;
                using (var buffer = new System.IO.MemoryStream())
                {
                    await context.Request.InputStream.CopyToAsync(buffer);
                    body = buffer.ToArray();
                }
                answer = await Answer(context.Request, body);
            }
            catch (Exception ex)
            {
                answer = (HttpStatusCode.InternalServerError, ex.Message);
            }
            var bytes = Encoding.UTF8.GetBytes(answer.body ?? string.Empty);
            context.Response.StatusCode = (int)answer.status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
