using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Core.RESTClient.Caching;
using LormeNix.Foundation.Core.RESTClient.MessageHandlers;
using LormeNix.Foundation.Core.RESTClient.MessageHandlers.Models;
using Xunit;

namespace Suite.Tests
{
    // The server behind the REST client's handlers, in this process: answers each request with
    // what the test's function returns and counts the requests that reach it.
    internal sealed class InProcessServer : HttpMessageHandler
    {
        private readonly Func<HttpRequestMessage, HttpResponseMessage> _answer;
        public int Requests;
        public HttpRequestMessage LastRequest;
        public InProcessServer(Func<HttpRequestMessage, HttpResponseMessage> answer) { _answer = answer; }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
        {
            Requests++;
            LastRequest = request;
            return Task.FromResult(_answer(request));
        }
    }

    // Registered with the suite logger beside its event-log handler, to see what reaches handlers.
    public sealed class CapturingLogHandler : ILogHandler
    {
        public static readonly ConcurrentQueue<Tuple<LogLevel, string>> Entries = new ConcurrentQueue<Tuple<LogLevel, string>>();
        public void Log(LogLevel severity, string message, IDictionary<string, object> extendedProperties)
        {
            Entries.Enqueue(Tuple.Create(severity, SuiteLogger.Instance.GetFullMessage(message, extendedProperties)));
        }
    }

    // A handler that always fails: the suite logger must still reach the handlers after it.
    public sealed class FailingLogHandler : ILogHandler
    {
        public void Log(LogLevel severity, string message, IDictionary<string, object> extendedProperties) { throw new IOException("disk full"); }
    }

    // Shares the process-wide MONO_EVENTLOG_TYPE setting with RegisterEventSourceTests.
    [Collection("Console")]
    public class FoundationCoreLoggingTests
    {
        [Fact]
        public void WritesAnErrorEntryToTheLormeNixEventLog()
        {
            string logs = Path.Combine(Path.GetTempPath(), "eventlog-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + logs);
            try
            {
                string message = "Truss file could not be saved " + Guid.NewGuid();
                SuiteLogger.Instance.WriteError(message, new Dictionary<string, object> { { "Job", "J-42" } });

                Assert.Equal("Application", EventLog.LogNameFromSourceName(EventLogUtils.LormeNixEventSource, "."));
                using (var log = new EventLog("Application"))
                {
                    EventLogEntry entry = log.Entries.Cast<EventLogEntry>().Single(e => e.Message.StartsWith(message));
                    Assert.Equal(EventLogEntryType.Error, entry.EntryType);
                    Assert.Equal("LormeNix", entry.Source);
                    Assert.Equal(message + Environment.NewLine + "Extended properties: {Job=J-42}" + Environment.NewLine, entry.Message);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
                if (Directory.Exists(logs))
                    Directory.Delete(logs, true);
            }
        }
    }

    public class FoundationCoreTests
    {
        private static List<Tuple<LogLevel, string>> Logged(string marker)
        {
            return CapturingLogHandler.Entries.Where(e => e.Item2.Contains(marker)).ToList();
        }

        [Fact]
        public void DropsEntriesBelowTheLogLevelAndSurvivesAFailingHandler()
        {
            SuiteLogger.Instance.RegisterHandler<FailingLogHandler>();
            SuiteLogger.Instance.RegisterHandler<CapturingLogHandler>();
            string marker = Guid.NewGuid().ToString();

            Assert.Equal(LogLevel.Info, SuiteLogger.Instance.LogLevel);
            SuiteLogger.Instance.WriteDebug("debug " + marker);
            SuiteLogger.Instance.WriteWarning("warning " + marker);

            Assert.Equal(new[] { Tuple.Create(LogLevel.Warning, "warning " + marker) }, Logged(marker));
        }

        [Fact]
        public void LogsAFailedRequestAsAWarning()
        {
            SuiteLogger.Instance.RegisterHandler<CapturingLogHandler>();
            string path = "/api/crashlog/" + Guid.NewGuid().ToString("N");
            var server = new InProcessServer(r => { throw new HttpRequestException("connection refused"); });
            var invoker = new HttpMessageInvoker(new LoggingMessageHandler(server));

            var error = Assert.Throws<AggregateException>(() => invoker.SendAsync(new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1" + path), default).Wait());

            Assert.IsType<HttpRequestException>(error.InnerException);
            Assert.Equal(new[] { Tuple.Create(LogLevel.Warning, "Request POST " + path + " failed\r\nwith the following description connection refused") }, Logged(path));
        }

        // HMAC authorization codes -------------------------------------------------------

        [Fact]
        public void SignsARequestThatTheServerCanVerify()
        {
            var server = new InProcessServer(r => new HttpResponseMessage(HttpStatusCode.OK));
            var client = new HttpClient(new HMACAuthenticationMessageHandler("crash-app", "s3cret", "miix", "suiteuser", server));

            client.PostAsync("http://127.0.0.1/api/CrashLog?id=7", new StringContent("{\"Text\":\"boom\"}")).Wait();

            var authorization = server.LastRequest.Headers.Authorization;
            Assert.Equal("miix", authorization.Scheme);
            Assert.True(AuthCodeGenerator.ParseApiKeyHash(authorization.Parameter, out string appId, out string signature, out Guid nonce, out long timestamp, out string clientName));
            Assert.Equal("crash-app", appId);
            Assert.Equal("suiteuser", clientName);
            Assert.InRange(timestamp, DateTimeOffset.Now.ToUnixTimeSeconds() - 60, DateTimeOffset.Now.ToUnixTimeSeconds());
            Assert.True(AuthCodeGenerator.IsValidApiKeyHash("crash-app", "s3cret", appId, signature, nonce, timestamp, clientName, server.LastRequest, true).Result);
        }

        [Fact]
        public void RejectsASignatureForAnotherKeyAppOrBody()
        {
            var request = new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1/api/crashlog") { Content = new StringContent("boom") };
            string hash = AuthCodeGenerator.GenerateApiKeyHashAsync("crash-app", "s3cret", "suiteuser", request).Result;
            AuthCodeGenerator.ParseApiKeyHash(hash, out string appId, out string signature, out Guid nonce, out long timestamp, out string clientName);
            var tampered = new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1/api/crashlog") { Content = new StringContent("b00m") };

            Assert.True(AuthCodeGenerator.IsValidApiKeyHash("crash-app", "s3cret", appId, signature, nonce, timestamp, clientName, request, true).Result);
            Assert.False(AuthCodeGenerator.IsValidApiKeyHash("crash-app", "other", appId, signature, nonce, timestamp, clientName, request, true).Result);
            Assert.False(AuthCodeGenerator.IsValidApiKeyHash("help-app", "s3cret", appId, signature, nonce, timestamp, clientName, request, true).Result);
            Assert.False(AuthCodeGenerator.IsValidApiKeyHash("crash-app", "s3cret", appId, signature, nonce, timestamp, clientName, tampered, true).Result);
        }

        [Theory]
        [InlineData("crash-app:abc:0123:1700000000")]
        [InlineData("crash-app:abc:not-a-guid:1700000000:suiteuser")]
        [InlineData("crash-app:abc:0123456789abcdef0123456789abcdef:yesterday:suiteuser")]
        public void RefusesAMalformedApiKeyHash(string hash)
        {
            Assert.False(AuthCodeGenerator.ParseApiKeyHash(hash, out _, out _, out _, out _, out _));
        }

        [Fact]
        public void RefusesToSignWithoutAnApiKey()
        {
            var request = new HttpRequestMessage(HttpMethod.Get, "http://127.0.0.1/api/crashlog");
            Assert.ThrowsAsync<ArgumentException>(() => AuthCodeGenerator.GenerateApiKeyHashAsync("crash-app", " ", "suiteuser", request)).Wait();
        }

        [Fact]
        public void GeneratesAnAuthCodeWhoseHashCoversItsFields()
        {
            string[] parts = AuthCodeGenerator.Generate("client-1", "user@example", "key").Split(new[] { "|@@|" }, StringSplitOptions.None);

            Assert.Equal(5, parts.Length);
            Assert.Equal("client-1", Encoding.UTF8.GetString(Convert.FromBase64String(parts[0])));
            Assert.Equal("user@example", Encoding.UTF8.GetString(Convert.FromBase64String(parts[1])));
            Assert.InRange(int.Parse(parts[3]), 1, 999998);
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes("key")))
            {
                byte[] hash = hmac.ComputeHash(Encoding.UTF8.GetBytes("client-1|@@|user@example|@@|" + parts[2] + "|@@|" + parts[3]));
                Assert.Equal(BitConverter.ToString(hash).Replace("-", "").ToLower(), parts[4]);
            }
        }

        // Caching --------------------------------------------------------------------------

        private static string TooltipUri()
        {
            return "http://127.0.0.1/api/onlinehelp/tooltip?ToolTipId=" + Guid.NewGuid().ToString("N") + "&LanguageType=English";
        }

        [Fact]
        public void AnswersARepeatedTooltipRequestFromTheCache()
        {
            var server = new InProcessServer(r => new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("{\"Text\":\"Top chord\"}", Encoding.UTF8, "application/json") });
            var client = new HttpClient(new CachingMessageHandler(LormeNixMemoryCache.Instance, server));
            string uri = TooltipUri();

            string first = client.GetStringAsync(uri).Result;
            HttpResponseMessage second = client.GetAsync(uri).Result;

            Assert.Equal(1, server.Requests);
            Assert.Equal(HttpStatusCode.OK, second.StatusCode);
            Assert.Equal("{\"Text\":\"Top chord\"}", first);
            Assert.Equal(first, second.Content.ReadAsStringAsync().Result);
            Assert.Equal("application/json; charset=utf-8", second.Content.Headers.ContentType.ToString());
        }

        [Theory]
        [InlineData(HttpStatusCode.OK, "[]")]
        [InlineData(HttpStatusCode.InternalServerError, "{}")]
        [InlineData((HttpStatusCode)0, null)]
        public void AsksTheServerAgainAfterAnEmptyFailedOrThrownAnswer(HttpStatusCode status, string body)
        {
            var server = new InProcessServer(r =>
            {
                if (body == null) throw new HttpRequestException("connection refused");
                return new HttpResponseMessage(status) { Content = new StringContent(body) };
            });
            var client = new HttpClient(new CachingMessageHandler(LormeNixMemoryCache.Instance, server));
            string uri = TooltipUri();

            HttpResponseMessage response = client.GetAsync(uri).Result;
            client.GetAsync(uri).Wait();

            Assert.Equal(2, server.Requests);
            Assert.Equal(body == null ? HttpStatusCode.NotFound : status, response.StatusCode);
        }

        [Fact]
        public void AnswersNotFoundWithoutATooltipId()
        {
            var server = new InProcessServer(r => new HttpResponseMessage(HttpStatusCode.OK));
            var client = new HttpClient(new CachingMessageHandler(LormeNixMemoryCache.Instance, server));

            Assert.Equal(HttpStatusCode.NotFound, client.GetAsync("http://127.0.0.1/api/onlinehelp/tooltip?LanguageType=English").Result.StatusCode);
            Assert.Equal(0, server.Requests);
        }

        // OAuth -----------------------------------------------------------------------------

        // A token endpoint on loopback: answers each of the expected posts with the given status
        // and body, and keeps the forms it was sent.
        private sealed class TokenEndpoint : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            public readonly List<string> Forms = new List<string>();
            public readonly string Url;
            private readonly Task _serving;

            public TokenEndpoint(int posts, HttpStatusCode status, string body)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = "http://127.0.0.1:" + port + "/token/";
                _listener.Prefixes.Add(Url);
                _listener.Start();
                _serving = Task.Run(() =>
                {
                    for (int i = 0; i < posts; i++)
                    {
                        HttpListenerContext context = _listener.GetContext();
                        using (var reader = new StreamReader(context.Request.InputStream))
                            Forms.Add(reader.ReadToEnd());
                        byte[] answer = Encoding.UTF8.GetBytes(body);
                        context.Response.StatusCode = (int)status;
                        context.Response.ContentType = "application/json";
                        context.Response.OutputStream.Write(answer, 0, answer.Length);
                        context.Response.Close();
                    }
                });
            }

            public void Dispose()
            {
                _serving.Wait(TimeSpan.FromSeconds(10));
                _listener.Close();
            }
        }

        [Fact]
        public void AddsABearerTokenFromTheTokenEndpoint()
        {
            var server = new InProcessServer(r => new HttpResponseMessage(HttpStatusCode.OK));
            using (var endpoint = new TokenEndpoint(1, HttpStatusCode.OK, "{\"access_token\":\"tk-981\",\"token_type\":\"bearer\",\"expires_in\":3600}"))
            {
                var grant = new ClientCredentialGrant("erp-export", "s3cret", "TransferCenter");
                var client = new HttpClient(new OAuth2MessageHandler(endpoint.Url, OAuth2Grant.ClientCredentials, grant, server));

                client.GetAsync("http://127.0.0.1/api/orders").Wait();

                Assert.Equal("grant_type=client_credentials&client_id=erp-export&client_secret=s3cret&application=TransferCenter", endpoint.Forms.Single());
            }
            Assert.Equal("Bearer tk-981", server.LastRequest.Headers.Authorization.ToString());
            Assert.Equal("application/json", server.LastRequest.Headers.Accept.Single().MediaType);
        }

        [Fact]
        public void SendsTheRequestWithoutATokenWhenTheEndpointRefuses()
        {
            var server = new InProcessServer(r => new HttpResponseMessage(HttpStatusCode.OK));
            using (var endpoint = new TokenEndpoint(1, HttpStatusCode.BadRequest, "{\"error\":\"invalid_grant\"}"))
            {
                var grant = new PasswordGrant("jo", "wrong", null, "TransferCenter");
                var client = new HttpClient(new OAuth2MessageHandler(endpoint.Url, OAuth2Grant.Password, grant, server));

                client.GetAsync("http://127.0.0.1/api/orders").Wait();

                Assert.Equal("grant_type=password&username=jo&password=wrong&application=TransferCenter", endpoint.Forms.Single());
            }
            Assert.Equal(1, server.Requests);
            Assert.Null(server.LastRequest.Headers.Authorization);
        }

        [Fact]
        public void RefusesAGrantOfAnotherKind()
        {
            var server = new InProcessServer(r => new HttpResponseMessage(HttpStatusCode.OK));
            var grant = new RefreshTokenGrant("jo", "rt-1", "TransferCenter");
            var client = new HttpClient(new OAuth2MessageHandler("http://127.0.0.1:9/token", OAuth2Grant.Password, grant, server));

            Assert.IsType<InvalidCastException>(Assert.Throws<AggregateException>(() => client.GetAsync("http://127.0.0.1/api/orders").Wait()).InnerException);
            Assert.Equal(0, server.Requests);
        }
    }
}
