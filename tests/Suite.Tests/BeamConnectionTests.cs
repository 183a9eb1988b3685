using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using AlveRen;
using BCSendToBCCalcWeb;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Suite.Tests
{
    public class BeamConnectionTests
    {
        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        // Job: send a selection to the calculation web site (its loopback stand-in). SendToWeb
        // writes the self-posting page; the test does the browser's part and posts that form.
        [Fact]
        public void SendToWeb_PostsTheHeaderToTheSelectedOrganizationBuilderAndProject()
        {
            var site = "http://127.0.0.1:" + FreePort() + "/";
            var rdh = new ReportDescriptionHeader { printMetricReport = true, payloadHeader = new PayloadHeader() };
            rdh.payloadHeader.analysisProblem = new AnalysisProblems { project = new AnalysisProblems.Project { name = "Smith's house" } };
            rdh.payloadHeader.analysisProblem.folderColl.Add(new AnalysisProblems.Folder());

            using (new BCCalcWeb.CalcWebSite(site))
            {
                SendToWeb.DoSend(rdh, 1007, 5, 9, site, @"C:\jobs\smith.bcc");

                var page = File.ReadAllText(string.Format(@"{0}\{1}", Path.GetTempPath(), "sendtoweb.htm"));
                Func<string, string> js = v => Regex.Unescape(v.Replace("\\'", "'"));
                var values = Regex.Matches(page, @"setAttribute\('value','((?:\\.|[^'\\])*)'\)");
                var action = js(Regex.Match(page, @"postForm\.action = '((?:\\.|[^'\\])*)'").Groups[1].Value);
                var form = "RDH=" + Uri.EscapeDataString(js(values[0].Groups[1].Value)) + "&FileName=" + Uri.EscapeDataString(js(values[1].Groups[1].Value));

                string answer;
                using (var web = new WebClient())
                {
                    web.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    answer = web.UploadString(action, form);
                }
                var json = JObject.Parse(answer);
                // The route is organization, builder, project: not the parameter order.
                Assert.Equal(1007, (int)json["organizationID"]);
                Assert.Equal(9, (int)json["builderID"]);
                Assert.Equal(5, (int)json["projectID"]);
                // Quotes and backslashes survive the page's escaping.
                Assert.Equal(@"C:\jobs\smith.bcc", (string)json["fileName"]);
                Assert.Equal("Smith's house", (string)json["project"]);
                Assert.True((bool)json["printMetricReport"]);
                Assert.Equal(1, (int)json["folders"]);
            }
        }
    }
}
