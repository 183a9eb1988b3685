using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using AnalyticsService;
using LormeNix.Analytics.Client;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Suite.Tests
{
    public class AnalyticsTests
    {
        // The client reads the service address it last used from Analytics.cfg in its telemetry
        // folder; pointing it there at the loopback stand-in is this test's setting.
        internal static T WithServiceAt<T>(string address, Func<T> run)
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            Directory.CreateDirectory(appData);
            string folder = Directory.CreateDirectory(Path.Combine(appData, "LormeNix", "Telemetry")).FullName;
            string config = Path.Combine(folder, "Analytics.cfg");
            string saved = File.Exists(config) ? File.ReadAllText(config) : null;
            File.WriteAllText(config, new JObject
            {
                ["UserId"] = "user-7",
                ["LastServer"] = new JObject { ["Address"] = address, ["ServiceName"] = "Analytics120" },
                ["ProductionOverride"] = false
            }.ToString());
            try { return run(); }
            finally
            {
                if (saved != null) File.WriteAllText(config, saved); else File.Delete(config);
            }
        }

        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static EventHeaderDto Event(string eventName) => new EventHeaderDto
        {
            ApplicationName = "Suite",
            EventName = eventName,
            SessionId = "session-1",
            Details = new List<EventDetailDto> { new EventDetailDto { DetailName = "Walls", DetailValue = "12" } }
        };

        [Fact]
        public void SendDataEvent_PostsTheEventToTheService()
        {
            string address = $"http://127.0.0.1:{FreePort()}/";
            using (var service = new AnalyticsServiceStandIn(address))
            {
                var received = new TaskCompletionSource<JObject[]>();
                service.EventsReceived += batch => received.TrySetResult(batch);
                JObject[] events = WithServiceAt(address, () =>
                {
                    var api = new AnalyticsAPI(useStagingService: false);
                    Assert.True(api.SendDataEvent(Event("ModelSaved")));
                    Assert.Same(received.Task, Task.WhenAny(received.Task, Task.Delay(TimeSpan.FromSeconds(20))).Result);
                    api.Shutdown(2000);
                    return received.Task.Result;
                });

                JObject posted = Assert.Single(events);
                Assert.Equal("ModelSaved", (string)posted["EventName"]);
                Assert.Equal("user-7", (string)posted["UserId"]);
                Assert.Equal("", (string)posted["CorrelationId"]);
                Assert.Equal("12", (string)posted["Details"][0]["DetailValue"]);
            }
        }

        [Fact]
        public void SendDataEvents_InvalidInput_IsRefused()
        {
            WithServiceAt("http://127.0.0.1:1/", () =>
            {
                var api = new AnalyticsAPI(useStagingService: false);
                Assert.False(api.SendDataEvent(Event(new string('x', 51))));
                Assert.False(api.SendDataEvents(new List<EventHeaderDto>()));
                var noSession = Event("Opened");
                noSession.SessionId = " ";
                Assert.False(api.SendDataEvents(new List<EventHeaderDto> { Event("Saved"), noSession }));
                Assert.Throws<ArgumentNullException>(() => api.SendDataEvent(null));
                api.Shutdown(0);
                return 0;
            });
        }
    }
}
