// Stand-in for the crash-log web service: takes signed incident reports posted to
// api/crashlog/save (a "CrashLogModel" JSON part and one part per attached file) and keeps them;
// a request it can't authenticate, or one without a report, is refused.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace SuiteWebServices
{
    public sealed class CrashLogServer : LoopbackServer
    {
        /// <summary>
        /// One report as it was received: the report itself and the attached files by name.
        /// </summary>
        public sealed class Report
        {
            public JObject Model { get; internal set; }
            public Dictionary<string, byte[]> Files { get; } = new Dictionary<string, byte[]>();
        }

        public ConcurrentQueue<Report> Reports { get; } = new ConcurrentQueue<Report>();

        public CrashLogServer(string appId, string apiKey) : base(appId, apiKey)
        {
        }

        protected override async Task<(HttpStatusCode status, string body)> Answer(HttpListenerRequest request, byte[] body)
        {
            if (request.HttpMethod != "POST" || !request.Url.AbsolutePath.Trim('/').Equals("api/crashlog/save", StringComparison.OrdinalIgnoreCase))
            {
                return (HttpStatusCode.NotFound, "null");
            }
            if (!await IsAuthorized(request, body))
            {
                return (HttpStatusCode.Unauthorized, "\"The request is not signed.\"");
            }

            var content = new ByteArrayContent(body);
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(request.ContentType);
            var report = new Report();
            foreach (var part in (await content.ReadAsMultipartAsync()).Contents)
            {
                var name = part.Headers.ContentDisposition?.Name?.Trim('"');
                if (name == "CrashLogModel")
                {
                    report.Model = JObject.Parse(await part.ReadAsStringAsync());
                }
                else if (name != null)
                {
                    report.Files[part.Headers.ContentDisposition.FileName?.Trim('"') ?? name] = await part.ReadAsByteArrayAsync();
                }
            }
            if (report.Model == null)
            {
                return (HttpStatusCode.BadRequest, "\"The request holds no CrashLogModel.\"");
            }
            Reports.Enqueue(report);
            return (HttpStatusCode.OK, "true");
        }
    }
}
