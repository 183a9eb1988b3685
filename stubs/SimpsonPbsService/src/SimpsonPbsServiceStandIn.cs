// Stand-in for the hanger maker's web API that ColumnCapAPI.SimpsonAPI calls: a small HTTP server
// on loopback (point SimpsonAPI.baseURL at it).
//   POST gws/authorization/oauth/token -> a bearer token for the client id and secret it was
//                                         started with (Basic authorization); 401 otherwise
//   GET  gws/pbs/data                  -> the product catalog (ColumnCaps.json beside this
//                                         assembly) for a request with that token; 401 otherwise
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace SimpsonPbsService
{
    public sealed class SimpsonPbsServiceStandIn : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _credentials;
        private readonly string _token = Guid.NewGuid().ToString("N");

        /// <param name="prefix">For example http://127.0.0.1:9061/</param>
        public SimpsonPbsServiceStandIn(string prefix, string clientId, string clientSecret)
        {
            _credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(clientId + ":" + clientSecret));
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>Number of catalog requests answered.</summary>
        public int CatalogRequests { get; private set; }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (InvalidOperationException) { return; }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.TrimEnd('/');
            string auth = context.Request.Headers["Authorization"] ?? "";
            int status = 404;
            string body = "{\"error\":\"not_found\"}";

            if (path.EndsWith("/gws/authorization/oauth/token") && context.Request.HttpMethod == "POST")
            {
                status = auth == "Basic " + _credentials ? 200 : 401;
                body = status == 200
                    ? "{\"access_token\":\"" + _token + "\",\"token_type\":\"bearer\",\"expires_in\":3600,\"scope\":\"read\"}"
                    : "{\"error\":\"invalid_client\"}";
            }
            else if (path.EndsWith("/gws/pbs/data"))
            {
                status = auth == "Bearer " + _token ? 200 : 401;
                if (status == 200)
                {
                    CatalogRequests++;
                    body = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(SimpsonPbsServiceStandIn).Assembly.Location), "ColumnCaps.json"));
                }
                else
                    body = "{\"error\":\"invalid_token\"}";
            }

            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
