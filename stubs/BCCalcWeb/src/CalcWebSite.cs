// Stand-in for the calculation web site that BCSendToBCCalcWeb posts a design to (an outside
// server). It listens on a loopback prefix, takes the posted OpenReportDescriptionHeader form
// (RDH = the report header as JSON, FileName) and answers with what it opened from that request.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;

namespace BCCalcWeb
{
    public class CalcWebSite : IDisposable
    {
        private const string Route = "/BCCalcSendToWeb/OpenReportDescriptionHeader/";
        private readonly HttpListener _listener = new HttpListener();
        private readonly Thread _thread;

        /// <param name="prefix">e.g. http://127.0.0.1:8123/</param>
        public CalcWebSite(string prefix)
        {
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); }
                catch (Exception) { return; }
                int status = 200;
                string body;
                try { body = Answer(ctx.Request, out status); }
                catch (Exception ex) { status = 400; body = new JObject { ["error"] = ex.Message }.ToString(); }
                var bytes = Encoding.UTF8.GetBytes(body);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        /// <summary>Opens the posted report header for organization/builder/project of the route.</summary>
        public static string Answer(HttpListenerRequest request, out int status)
        {
            // Like the site, doubled slashes from a site path ending in "/" are read as one.
            var path = System.Text.RegularExpressions.Regex.Replace(request.Url.AbsolutePath, "/+", "/");
            if (!path.StartsWith(Route, StringComparison.OrdinalIgnoreCase)) { status = 404; return new JObject { ["error"] = "no such page" }.ToString(); }
            if (request.HttpMethod != "POST") { status = 405; return new JObject { ["error"] = "post the form" }.ToString(); }
            var ids = path.Substring(Route.Length).Trim('/').Split('/');
            if (ids.Length != 3) { status = 404; return new JObject { ["error"] = "organization/builder/project expected" }.ToString(); }
            string form;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) { form = reader.ReadToEnd(); }
            var fields = HttpUtility.ParseQueryString(form);
            var rdh = JObject.Parse(fields["RDH"] ?? throw new InvalidDataException("RDH missing"));
            var problem = rdh.SelectToken("payloadHeader.analysisProblem");
            status = 200;
            return new JObject
            {
                ["organizationID"] = int.Parse(ids[0]),
                ["builderID"] = int.Parse(ids[1]),
                ["projectID"] = int.Parse(ids[2]),
                ["fileName"] = fields["FileName"],
                ["printMetricReport"] = rdh["printMetricReport"],
                ["project"] = problem?.SelectToken("project.name"),
                ["folders"] = (problem?["folderColl"] as JArray)?.Count ?? 0,
            }.ToString();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }

    internal static class Program
    {
        private static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:44300/";
            using (new CalcWebSite(prefix))
            {
                Console.WriteLine("BCCalcWeb stand-in listening on " + prefix);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
