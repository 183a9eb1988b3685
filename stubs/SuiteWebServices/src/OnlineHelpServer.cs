// Stand-in for the online help web service: answers api/onlinehelp/tooltip with the tooltip kept
// under the requested id, and serves the help topic pages that its tooltips link to, to links
// signed by the client (the token of api/onlinehelp/redirecttoresource).
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace SuiteWebServices
{
    public sealed class OnlineHelpServer : LoopbackServer
    {
        private readonly ConcurrentDictionary<string, object> _toolTips = new ConcurrentDictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentDictionary<string, string> _topics = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public OnlineHelpServer(string appId, string apiKey) : base(appId, apiKey)
        {
        }

        /// <summary>
        /// Adds a help topic page at the given path (e.g. "help/beams") and returns its address.
        /// </summary>
        public string AddTopic(string path, string text)
        {
            _topics[path.Trim('/')] = text;
            return BaseUrl + path.Trim('/');
        }

        /// <summary>
        /// Adds a tooltip that links to the given topic addresses.
        /// </summary>
        public void AddToolTip(string id, string name, string description, params string[] topicUrls)
        {
            _toolTips[id] = new
            {
                Id = id,
                Name = name,
                Description = description,
                LinkedResources = topicUrls.Select((url, i) => new { Id = i + 1, Description = url, Type = (byte)0, URL = url }).ToList()
            };
        }

        protected override async Task<(HttpStatusCode status, string body)> Answer(HttpListenerRequest request, byte[] body)
        {
            var path = request.Url.AbsolutePath.Trim('/');
            if (path.Equals("api/onlinehelp/tooltip", StringComparison.OrdinalIgnoreCase))
            {
                if (!await IsAuthorized(request, body))
                {
                    return (HttpStatusCode.Unauthorized, "\"The request is not signed.\"");
                }
                var id = request.QueryString["ToolTipId"] ?? string.Empty;
                return _toolTips.TryGetValue(id, out object toolTip)
                    ? (HttpStatusCode.OK, JsonConvert.SerializeObject(toolTip))
                    : (HttpStatusCode.NotFound, "null");
            }
            if (_topics.TryGetValue(path, out string text))
            {
                var redirect = new HttpRequestMessage(HttpMethod.Get, BaseUrl + "api/onlinehelp/redirecttoresource");
                if (!await IsSigned(request.QueryString["token"], redirect))
                {
                    return (HttpStatusCode.Unauthorized, "\"The link is not signed.\"");
                }
                return (HttpStatusCode.OK, text);
            }
            return (HttpStatusCode.NotFound, "null");
        }
    }
}
