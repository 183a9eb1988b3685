using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using LormeNix.Common.TalmeRaAPIAccess;
using LormeNix.Common.WebAPIAccess;
using Xunit;

namespace Suite.Tests
{
    // Part 029, the TalmeRa web API client.
    public class TalmeRaTests
    {
        [Fact]
        public void GetDateTimeGivesMinValueForTextThatIsNoDate()
        {
            Assert.Equal(DateTime.MinValue, TalmeRaHelper.GetDateTime("not a date"));
            Assert.Equal(new DateTime(2021, 3, 4, 5, 6, 7), TalmeRaHelper.GetDateTime("2021-03-04T05:06:07"));
        }

        // Every requester call first asks wininet's InternetCheckConnection, which Mono has not:
        // the call throws, and the code does not catch it.
        [Fact]
        public void AvailabilityCheckFailsUnderMonoForWantOfWininet()
        {
            var requester = new TalmeRaRequester("http://127.0.0.1:1/{0}", "tenant", "resource", "client", new Uri("http://127.0.0.1:1/"));

            Assert.Throws<DllNotFoundException>(() => requester.IsTalmeRaAvailable("http://127.0.0.1:1/"));
            Assert.Throws<DllNotFoundException>(() => requester.ListTypes(TalmeRaEndPoints.ProjectTypesEndPoint, "http://127.0.0.1:1/", null));
        }

        [Fact]
        public void EndPointsCarryTheApiVersionAndAttachmentCodes()
        {
            Assert.Equal("/api/v9/organization/12/project/345", TalmeRaEndPoints.GetProjectEndPoint(12, 345));
            Assert.Equal("/api/v7/organization/12/project/345/status", TalmeRaEndPoints.GetProjectStatusEndPoint(12, 345));
            Assert.Equal("/api/v7/organization/12/project/345/attachment/2", TalmeRaEndPoints.GetMaterialListAttachmentEndPoint(12, 345));
            Assert.Equal("/api/v7/organization/12/project/345/attachment/1/77", TalmeRaEndPoints.GetJobServiceEndPoint(12, 345, "77"));
            Assert.Equal("/api/v7/organization/12/GetAttachmentsByType/0", TalmeRaEndPoints.GetAllAttachmentsEndPoint(12, "miscattachment"));
            Assert.Equal("/api/v7/organization/12/GetAttachmentsByType/Plans", TalmeRaEndPoints.GetAllAttachmentsEndPoint(12, "Plans"));
            Assert.Equal("/api/v7/organization/12/getProjectsForDealer", TalmeRaEndPoints.GetProjectsForDealerEndPoint(12, TalmeRaHelper.BCCDefaultID.UnknownId));
        }

        public class TypeReply
        {
            public List<string> ReturnObject { get; set; }
            public bool Success { get; set; }
        }

        [Fact]
        public void ClientGetsFromTheServiceLocationWithTheBearerToken()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string baseUrl = "http://127.0.0.1:" + port + "/";
            string path = null, authorization = null;
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(baseUrl);
                listener.Start();
                Task serving = Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    path = context.Request.Url.AbsolutePath;
                    authorization = context.Request.Headers["Authorization"];
                    byte[] body = Encoding.UTF8.GetBytes("{\"ReturnObject\":[\"Roof\",\"Floor\"],\"Success\":true}");
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });
                var client = new ConnectClient(baseUrl);
                var log = new StringWriter();

                Assert.Null(client.Get<TypeReply>(" ", "tk-1", log));
                TypeReply reply = client.Get<TypeReply>(TalmeRaEndPoints.ProjectTypesEndPoint, "tk-1");

                Assert.True(serving.Wait(TimeSpan.FromSeconds(10)));
                Assert.Equal("/api/v7/project/type", path);
                Assert.Equal("Bearer tk-1", authorization);
                Assert.Equal(new[] { "Roof", "Floor" }, reply.ReturnObject);
                Assert.Contains("Invalid service endpoint", log.ToString());
            }
        }
    }
}
