using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using BelvoDex.Gateways.Designer.Client.Authorization;
using BelvoDex.Gateways.Designer.Client.CloudConfig;
using BelvoDex.Gateways.Designer.Client.Common;
using BelvoDex.Gateways.Designer.Client.Export;
using BelvoDex.Gateways.Designer.Client.FileLeaseManager;
using BelvoDex.Gateways.Designer.Client.Import;
using BelvoDex.Gateways.Designer.Client.Interfaces;
using BelvoDex.Gateways.Designer.Client.UI.Handlers.Download;
using BelvoDex.Gateways.Designer.Client.UI.Messages;
using BelvoDex.Gateways.Designer.Client.UI.WebBrowser;
using BelvoDexApi;
using Xunit;

namespace Suite.Tests
{
    // The online-services client (part 305) against the loopback stand-in of the cloud API, whose
    // account is designer@example.com / secret with the clients Acme (id 1) and Bolt (id 2).
    public sealed class BelvoDexApiFixture : IDisposable
    {
        public const string Email = "designer@example.com";
        public const string Password = "secret";

        public BelvoDexApiFixture()
        {
            Uri = "http://127.0.0.1:" + FreePort() + "/";
            Service = new BelvoDexApiStandIn(Uri, Email, Password, 1, "Acme", "Bolt");
        }

        public string Uri { get; }

        public BelvoDexApiStandIn Service { get; }

        public BelvoDexConnectionConfig Config(string password = Password) => new BelvoDexConnectionConfig(Uri, Email, password);

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose() => Service.Dispose();
    }

    public class OnlineServicesTests : IClassFixture<BelvoDexApiFixture>
    {
        private readonly BelvoDexApiFixture _api;
        private readonly RecordingLogger _log = new RecordingLogger();

        public OnlineServicesTests(BelvoDexApiFixture api)
        {
            _api = api;
        }

        private sealed class RecordingLogger : ILogger
        {
            public readonly List<string> Lines = new List<string>();
            public void Log(string message) => Lines.Add(message);
            public void Log(Exception e) => Lines.Add(e.Message);
            public void Increment(string key, TimeSpan elapsed) { }
            public void Increment(string key, int value) { }
            public string Format(TimeSpan time) => time.ToString();
        }

        private sealed class SalesItem : ISalesItemCreateInformation
        {
            public long ClientId { get; set; }
            public string Reference { get; set; }
            public bool UseAutoReference { get; set; }
        }

        private sealed class ModelFile : IModelFileCreateInformation
        {
            public bool AutoReference { get; set; }
            public string Name { get; set; }
            public string ExternalFilePath { get; set; }
            public string Extension => "zip";
        }

        [Fact]
        public void SignIn_RightCredentialsSucceed_AnApiErrorIsAnUnknownFailureWithItsMessage()
        {
            var signedIn = new BelvoDexAuthorization(_api.Uri).LoginAsync(BelvoDexApiFixture.Email, BelvoDexApiFixture.Password).Result;
            Assert.True(signedIn.IsLoginSuccessful);

            // An address below the API's root: the service answers 404.
            var refused = new BelvoDexAuthorization(_api.Uri + "portal/").LoginAsync(BelvoDexApiFixture.Email, BelvoDexApiFixture.Password).Result;
            Assert.Equal(ErrorType.UnknownFailure, refused.Error);
            Assert.Contains("404", refused.ErrorMessage);
            Assert.Contains("portal/api/Authentication/GetApiVersion", refused.ErrorMessage);
        }

        [Fact]
        public void SignIn_WrongPasswordOldServerAndNoServerAreToldApart()
        {
            var wrongPassword = new BelvoDexAuthorization(_api.Uri).LoginAsync(BelvoDexApiFixture.Email, "guess").Result;
            Assert.Equal(ErrorType.InvalidCredentials, wrongPassword.Error);

            string oldUri = "http://127.0.0.1:" + BelvoDexApiFixture.FreePort() + "/";
            using (new BelvoDexApiStandIn(oldUri, BelvoDexApiFixture.Email, BelvoDexApiFixture.Password, 0))
            {
                var oldServer = new BelvoDexAuthorization(oldUri).LoginAsync(BelvoDexApiFixture.Email, BelvoDexApiFixture.Password).Result;
                Assert.Equal(ErrorType.NotSupportedApiVersion, oldServer.Error);
                Assert.False(oldServer.IsClientApiCompatible);
            }

            var noServer = new BelvoDexAuthorization("http://127.0.0.1:" + BelvoDexApiFixture.FreePort() + "/").LoginAsync(BelvoDexApiFixture.Email, BelvoDexApiFixture.Password).Result;
            Assert.Equal(ErrorType.InvalidUrl, noServer.Error);
        }

        [Fact]
        public void Import_GetClientByName_FindsTheClientOrGivesNull()
        {
            var import = new BelvoDexImport(_api.Config(), _log);

            var acme = import.GetClientByNameAsync("Acme").Result;
            Assert.Equal(1, acme.Id);
            Assert.Equal("Acme", acme.Name);

            Assert.Null(import.GetClientByNameAsync("Nobody").Result);
            Assert.Contains(_log.Lines, l => l.Contains("No client Nobody"));
        }

        [Fact]
        public void Export_NewProject_CreatesProjectSalesItemAndLeasedModelFile()
        {
            var config = _api.Config();
            var created = new BelvoDexExporter(_log, config).ExportNewProjectAsync(
                new SalesItem { ClientId = 2, Reference = "SO-1001" },
                new ModelFile { Name = "House", ExternalFilePath = @"C:\Jobs\House.zip" }).Result;

            Assert.Equal(BelvoDexExportResult.Added, created.ExportResult);
            Assert.Equal("House", created.FileName);
            Assert.True(created.ProjectId > 0 && created.SalesItemId > 0);

            var import = new BelvoDexImport(config, _log);
            var salesItem = import.GetSalesItemByIdAsync(created.SalesItemId).Result;
            Assert.Equal("SO-1001", salesItem.Reference);
            Assert.Equal(created.ProjectId, salesItem.ProjectId);
            Assert.Equal("Bolt", import.GetClientBySalesItemReferenceAsync("SO-1001").Result.Name);
            Assert.Equal(new[] { "House" }, import.GetModelFileNamesAsync(created.ProjectId).Result);
            // The export took the model file's lease for this user.
            var lease = new BelvoDexFileLeaseManager(_log, config).GetCurrentModelFileLeaseStatus(created.ProjectId, "House").Result;
            Assert.Equal(FileLockStatus.ModifiedByCurrentUser, lease.Status);
            Assert.Equal(BelvoDexApiFixture.Email, lease.LockOwnerName);

            var refused = new BelvoDexExporter(_log, _api.Config("guess")).ExportNewProjectAsync(
                new SalesItem { ClientId = 2, Reference = "SO-1002" }, new ModelFile { Name = "Shed" }).Result;
            Assert.Equal(BelvoDexExportResult.LoginError, refused.ExportResult);
            Assert.Equal(0, refused.ProjectId);
            Assert.Equal(0, refused.SalesItemId);
        }

        [Fact]
        public void Export_NewProject_ReferenceInUseIsACreateErrorAndAnAutoReferenceIsTheServers()
        {
            var exporter = new BelvoDexExporter(_log, _api.Config());
            Assert.Equal(BelvoDexExportResult.Added, exporter.ExportNewProjectAsync(
                new SalesItem { ClientId = 1, Reference = "SO-2001" }, new ModelFile { Name = "Barn" }).Result.ExportResult);

            var again = exporter.ExportNewProjectAsync(new SalesItem { ClientId = 1, Reference = "SO-2001" }, new ModelFile { Name = "Barn" }).Result;
            Assert.Equal(BelvoDexExportResult.CreateNewProjectError, again.ExportResult);
            Assert.Equal(0, again.ProjectId);

            var auto = exporter.ExportNewProjectAsync(
                new SalesItem { ClientId = 1, UseAutoReference = true }, new ModelFile { AutoReference = true, Name = "ignored" }).Result;
            Assert.Equal(BelvoDexExportResult.Added, auto.ExportResult);
            Assert.Equal("S" + auto.SalesItemId, auto.FileName);
        }

        [Fact]
        public void JobAttributeIds_ClientAddressAndClientInfo()
        {
            var address = new JobAttributesIdParser("Client.Address1");
            Assert.True(address.IsClientAddressVariable);
            Assert.False(address.IsClientInfoVariable);

            var name = new JobAttributesIdParser("Client.Name");
            Assert.True(name.IsClientInfoVariable);
            Assert.False(name.IsClientAddressVariable);
        }

        [Fact]
        public void JobAttributeIds_TheGroupIsTheTextBeforeTheFirstDot()
        {
            var delivery = new JobAttributesIdParser("Delivery.Client.Address1");
            Assert.True(delivery.IsDeliveryAttribute);
            Assert.False(delivery.IsClientAttribute);
            Assert.False(delivery.IsClientAddressVariable);
            Assert.True(new JobAttributesIdParser("SalesItem").IsSalesItemAttribute);
        }
    }

    // The browser panel (part 306) as a Windows Forms control in the test process, on the X display
    // that the run gives (.ci/run: xvfb-run). Mono's Windows Forms stays on its first display while
    // the process lives, so that display must outlive the run.
    public class OnlineServicesBrowserPanelTests
    {
        private sealed class Configuration : IBrowserConfiguration
        {
            public bool EnableDebugSupport => false;
            public string LogFile => null;
            public string LanguageCode => "en-GB";
        }

        private sealed class Host : IBelvoDexWebEventHandler
        {
            public readonly List<Uri> Loaded = new List<Uri>();
            public DesignerApp DesignerApp => default(DesignerApp);
            public IEnumerable<DownloadFilePath> DownloadFilePaths => new[] { DownloadFilePath.Default("/tmp") };
            public IEnumerable<IMessageCommand> Commands => Enumerable.Empty<IMessageCommand>();
            public IBelvoDexSettings Settings => null;
            public IBelvoDexUrlUIStateHolder UrlStateHolder { get; } = new UrlStateHolder();
            public void DomContentLoaded(Uri uri) => Loaded.Add(uri);
        }

        private sealed class Portal : IBelvoDexSettings
        {
            public Portal(string url) { Url = new Uri(url); }
            public Uri Url { get; }
            public string UserName => "designer@example.com";
            public string Password => "secret";
        }

        [Fact]
        public void BrowserPanel_WithoutTheBrowserShowsTheMessageAndTellsTheHost()
        {
            var host = new Host();
            var control = EmbeddedBrowserFactory.Create(new Configuration(), host, null, "Not installed");

            var noBrowser = Assert.IsType<BelvoDexNoBrowserControl>(control);
            noBrowser.InitializeComponent();
            Assert.Equal("Not installed", Assert.IsType<Label>(Assert.Single(noBrowser.Controls.Cast<Control>())).Text);

            noBrowser.InitialiseWebView();
            Assert.Equal(new Uri("https://LormenixPamirNoBrowser.example"), Assert.Single(host.Loaded));
        }

        [Fact]
        public void BrowserPanel_ProjectDetailsUrlDependsOnThePortalPath()
        {
            var control = EmbeddedBrowserFactory.Create(new Configuration(), new Host(), null, "Not installed");

            Assert.Equal("https://portal.example/", control.GetProjectDetailsUrl(new Portal("https://portal.example"), null).AbsoluteUri);
            Assert.Equal("https://portal.example/Projects/Details?id=42",
                control.GetProjectDetailsUrl(new Portal("https://portal.example"), 42).AbsoluteUri);
            Assert.Equal("https://portal.example/designer/?ReturnUrl=%2FProjects%2FDetails%3Fid%3D42",
                control.GetProjectDetailsUrl(new Portal("https://portal.example/designer"), 42).AbsoluteUri);
        }

        private sealed class RecordingOpenJob : CreateOrOpenJobMessage
        {
            public CreateOrOpenJobMessageArgs Received;
            public override void Execute(CreateOrOpenJobMessageArgs args) => Received = args;
        }

        [Fact]
        public void PortalMessages_GoToTheCommandOfTheirName_WithTheirDataBound()
        {
            var command = new RecordingOpenJob();
            var commands = new IMessageCommand[] { command }.ToDictionary(c => c.MessageName);
            IDictionary<string, object> data = new ExpandoObject();
            data["reference"] = "SO-1001";
            data["modelFileName"] = "House";
            data["salesItemId"] = 7;

            new CommandMessageHandler { Message = "Unknown", Data = data }.Invoke(commands);
            Assert.Null(command.Received);

            new CommandMessageHandler { Message = "CreateOrOpenJobMessage", Data = data }.Invoke(commands);
            Assert.Equal("SO-1001", command.Received.Reference);
            Assert.Equal("House", command.Received.ModelFileName);
            Assert.Equal(7, command.Received.SalesItemId);
        }
    }
}
