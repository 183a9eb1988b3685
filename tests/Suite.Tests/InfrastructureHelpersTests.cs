using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using AnalyticsService;
using LormeNix.Analytics.Client;
using LormeNix.Infrastructure.Helpers;
using LormeNix.Infrastructure.Helpers.Telemetry;
using Xunit;
using Category = LormeNix.Infrastructure.Helpers.Telemetry.LormeNixTelemetry.Category;

namespace Suite.Tests
{
    // Part 085 (LormeNix.Infrastructure.Helpers): telemetry behind the licence check, the local
    // configuration file and the Engineering start.
    public sealed class InfrastructureHelpersTests : IClassFixture<InfrastructureHelpersTests.TelemetryService>
    {
        // The telemetry makes its one analytics client with its type; the client is pointed at the
        // loopback stand-in then, before a test of this class touches the telemetry.
        public sealed class TelemetryService : IDisposable
        {
            public readonly string Address = $"http://127.0.0.1:{AnalyticsTests.FreePort()}/";
            public readonly AnalyticsServiceStandIn Service;

            public TelemetryService()
            {
                Service = new AnalyticsServiceStandIn(Address);
                AnalyticsTests.WithServiceAt(Address, () => LormeNixTelemetry.Instance);
            }

            public void Dispose() => Service.Dispose();
        }

        private readonly TelemetryService _analytics;

        public InfrastructureHelpersTests(TelemetryService analytics)
        {
            _analytics = analytics;
        }

        [Fact]
        public void BeginTelemetry_LicenceRefused_SendsNoEvent()
        {
            var telemetry = LormeNixTelemetry.Instance;
            Assert.Throws<ArgumentNullException>(() => telemetry.BeginTelemetry(" "));

            telemetry.BeginTelemetry("Helpers test", includeDatabaseInfo: false);
            telemetry.TrackEvent(Category.General, "Model Saved");
            Assert.False(telemetry.IsEnabled(Category.General));

            // A marker through a client of its own, made after the telemetry's: once it is stored,
            // what the telemetry had queued would be too.
            var received = new TaskCompletionSource<bool>();
            _analytics.Service.EventsReceived += batch => { if (batch.Any(e => (string)e["EventName"] == "Marker")) received.TrySetResult(true); };
            AnalyticsTests.WithServiceAt(_analytics.Address, () =>
            {
                var api = new AnalyticsAPI(useStagingService: false);
                api.SendDataEvent(new EventHeaderDto { ApplicationName = "Marker", EventName = "Marker", SessionId = "marker" });
                Assert.Same(received.Task, Task.WhenAny(received.Task, Task.Delay(TimeSpan.FromSeconds(20))).Result);
                api.Shutdown(2000);
                return 0;
            });
            telemetry.EndTelemetry();

            Assert.DoesNotContain(_analytics.Service.Events, e => (string)e["ApplicationName"] == "Helpers test");
        }

        [Fact]
        public void TrackEvent_InvalidInput_IsRefused()
        {
            var telemetry = LormeNixTelemetry.Instance;
            Assert.Throws<ArgumentException>(() => telemetry.TrackEvent((Category)7, "Opened"));
            Assert.Throws<ArgumentNullException>(() => telemetry.TrackEvent(Category.General, " "));
            Assert.Throws<ArgumentNullException>(() => telemetry.TrackEvent(Category.General, "Opened", correlationId: " "));
        }

        [Fact]
        public void Save_WritesTheLastLoginNameToTheLocalConfig()
        {
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LormeNix", "local.config");
            string saved = File.Exists(file) ? File.ReadAllText(file) : null;
            var configuration = LocalApplicationConfiguration.Instance;
            configuration.UserSettings[LocalApplicationConfiguration.LastLoginNameKey] = "jsmith";
            try
            {
                configuration.Save();

                var item = Assert.Single(XDocument.Load(file).Root.Elements("Item"), e => (string)e.Attribute("Name") == "LastLoginName");
                Assert.Equal("jsmith", (string)item.Attribute("Value"));
            }
            finally
            {
                configuration.UserSettings.Remove(LocalApplicationConfiguration.LastLoginNameKey);
                if (saved != null) File.WriteAllText(file, saved); else File.Delete(file);
            }
        }
    }
}
