// Stand-in for the outside analytics service that LormeNix.Analytics.Client posts to, and for its
// user-mapping service: a small HTTP server on loopback that keeps what it is sent.
//   HEAD api/dataevent                 -> 200 (service available)
//   POST api/dataevent/batch           -> stores a JSON array of events; 400 when an event lacks
//                                         ApplicationName, EventName or SessionId
//   GET  api/dataevent                 -> the stored events as a JSON array
//   POST api/analyticsusermapping/save -> stores a {Key, Value} user mapping
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AnalyticsService
{
    public sealed class AnalyticsServiceStandIn : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly object _lock = new object();
        private readonly List<JObject> _events = new List<JObject>();
        private readonly Dictionary<string, JToken> _userMappings = new Dictionary<string, JToken>();

        /// <param name="prefix">For example http://127.0.0.1:9055/ (the user-mapping port the client names).</param>
        public AnalyticsServiceStandIn(string prefix)
        {
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public JObject[] Events { get { lock (_lock) return _events.ToArray(); } }

        public IDictionary<string, JToken> UserMappings { get { lock (_lock) return new Dictionary<string, JToken>(_userMappings); } }

        /// <summary>Raised after a batch of events is stored.</summary>
        public event Action<JObject[]> EventsReceived;

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                try { Handle(context); }
                catch (JsonException e) { Reply(context, 400, e.Message); }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.TrimEnd('/').ToLowerInvariant();
            string method = context.Request.HttpMethod;
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();

            if (path == "/api/dataevent" && method == "HEAD")
            {
                Reply(context, 200, null);
            }
            else if (path == "/api/dataevent" && method == "GET")
            {
                Reply(context, 200, JsonConvert.SerializeObject(Events));
            }
            else if (path == "/api/dataevent/batch" && method == "POST")
            {
                var batch = JArray.Parse(body);
                var received = new List<JObject>();
                foreach (JObject dataEvent in batch)
                {
                    foreach (var required in new[] { "ApplicationName", "EventName", "SessionId" })
                    {
                        if (string.IsNullOrWhiteSpace((string)dataEvent[required]))
                        {
                            Reply(context, 400, required + " is required.");
                            return;
                        }
                    }
                    received.Add(dataEvent);
                }
                lock (_lock) _events.AddRange(received);
                Reply(context, 200, received.Count.ToString());
                EventsReceived?.Invoke(received.ToArray());
            }
            else if (path == "/api/analyticsusermapping/save" && method == "POST")
            {
                var mapping = JObject.Parse(body);
                lock (_lock) _userMappings[(string)mapping["Key"]] = mapping["Value"];
                Reply(context, 200, null);
            }
            else
            {
                Reply(context, 404, null);
            }
        }

        private static void Reply(HttpListenerContext context, int status, string text)
        {
            context.Response.StatusCode = status;
            if (text != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            context.Response.Close();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:9055/";
            using (var service = new AnalyticsServiceStandIn(prefix))
            {
                service.EventsReceived += batch => Console.WriteLine($"{batch.Length} event(s) stored");
                Console.WriteLine($"Analytics stand-in on {prefix}; Enter stops it.");
                Console.ReadLine();
            }
        }
    }
}
