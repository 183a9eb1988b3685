using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel;
using System.ServiceModel.Description;
using LormeNix.Configuration;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.BaseClasses.Security;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Common.ConfigurationSource;
using LormeNix.Infrastructure.Common.Factory;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Infrastructure.Resources;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration;
using Xunit;

namespace Suite.Tests
{
    // Parts 257 (LormeNix.Infrastructure.Common) and 253 (LormeNix.Infrastructure.BaseClasses).
    [Collection(AppSettingsCollection.Name)]
    public sealed class InfrastructureCommonTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "lnxcommon-" + Guid.NewGuid().ToString("N"));

        public InfrastructureCommonTests()
        {
            Directory.CreateDirectory(_root);
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        private void LoadIni(params string[] settings)
        {
            var ini = Path.Combine(_root, "LormeNix.ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]" }.Concat(settings));
            Assert.True(ConfigLibrary.SetLormeNixINILoc(ini));
        }

        // Configuration source ---------------------------------------------------------------

        [Fact]
        public void ConfigurationSourceGivesTheIniDatabasesAsSqlClientConnectionStrings()
        {
            LoadIni("DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main", "DBSecondary=Data Source=127.0.0.1,1;Initial Catalog=Archive");
            var source = new ConfigLibraryConfigurationSource();

            var section = (ConnectionStringsSection)source.GetSection("connectionStrings");
            var strings = section.ConnectionStrings.Cast<ConnectionStringSettings>().ToList();
            Assert.Equal(new[] { "Default Connection", "DBDefault", "DBSecondary" }, strings.Select(s => s.Name));
            Assert.All(strings, s => Assert.Equal("System.Data.SqlClient", s.ProviderName));
            Assert.Equal(strings[1].ConnectionString, strings[0].ConnectionString);
            Assert.Equal("Data Source=127.0.0.1,1;Initial Catalog=Archive", strings[2].ConnectionString);
            // The data block's default database names the first entry.
            Assert.Equal("Default Connection", ((DatabaseSettings)source.GetSection("dataConfiguration")).DefaultDatabase);

            LoadIni("DBSecondary=Data Source=127.0.0.1,1");
            var error = Assert.Throws<ConfigurationSourceException>(() => new ConfigLibraryConfigurationSource().GetSection("connectionStrings"));
            Assert.Equal(Resource.LormeNixDB_NotFound, error.Message);
        }

        [Fact]
        public void ConfigurationSourceLeavesOutAnEmptySecondaryAndKnowsNoOtherSection()
        {
            LoadIni("DBDefault=Data Source=127.0.0.1,1", "DBSecondary=");
            var source = new ConfigLibraryConfigurationSource();
            var section = (ConnectionStringsSection)source.GetSection("connectionStrings");
            Assert.Equal(new[] { "Default Connection", "DBDefault" }, section.ConnectionStrings.Cast<ConnectionStringSettings>().Select(s => s.Name));
            // Built once per source: a later ini change is not seen by it.
            LoadIni("DBDefault=Data Source=127.0.0.1,2");
            Assert.Same(section, source.GetSection("connectionStrings"));
            Assert.Null(source.GetSection("appSettings"));
            Assert.Throws<NotSupportedException>(() => source.Add("connectionStrings", section));
        }

        // Composite factories ------------------------------------------------------------------

        public sealed class Widget
        {
            public Widget(string madeBy) { MadeBy = madeBy; }
            public string MadeBy { get; }
        }

        public sealed class BeamWidgets : IFactory<Widget>
        {
            public Widget Create(string name) { return new Widget("beams"); }
            public bool Supports(string name) { return name == "Beam"; }
        }

        public sealed class AnyWidgets : IFactory<Widget>
        {
            public Widget Create(string name) { return new Widget("any"); }
            public bool Supports(string name) { return true; }
        }

        // Their settings are in App.config, under the factories' full names.
        public sealed class OrderedWidgetFactory : CompositeFactory<Widget> { }
        public sealed class BrokenWidgetFactory : CompositeFactory<Widget> { }
        public sealed class MisconfiguredWidgetFactory : CompositeFactory<Widget> { }

        [Fact]
        public void CompositeFactoryGetsTheFactoriesListedInAppSettingsInOrder()
        {
            var factory = new OrderedWidgetFactory();
            FactoryHelper.InitializeCompositeFactory(factory);

            // Beams come first, so they make the beams; the catch-all makes the rest.
            Assert.Equal("beams", factory.Create("Beam").MadeBy);
            Assert.Equal("any", factory.Create("Post").MadeBy);

            var broken = new BrokenWidgetFactory();
            var error = Assert.Throws<ArgumentException>(() => FactoryHelper.InitializeCompositeFactory(broken));
            Assert.Contains("Suite.Tests.NoSuchWidgets", error.Message);
            Assert.False(broken.Supports("Beam"));
        }

        [Fact]
        public void CompositeFactoryRefusesANullFactoryAndATypeThatIsNoFactory()
        {
            Assert.Throws<ArgumentException>(() => FactoryHelper.InitializeCompositeFactory<Widget>(null));
            var factory = new MisconfiguredWidgetFactory();
            var error = Assert.Throws<ArgumentException>(() => FactoryHelper.InitializeCompositeFactory(factory));
            Assert.Contains("does not implement IFactory", error.Message);
            Assert.False(factory.Supports("Beam"));
            // A factory with no setting gets no factories.
            var unlisted = new CompositeFactory<Widget>();
            FactoryHelper.InitializeCompositeFactory(unlisted);
            Assert.False(unlisted.Supports("Beam"));
        }

        // Online/offline state -----------------------------------------------------------------

        private sealed class StateListener : IConnectivityAwareAPI
        {
            public List<ConnectionState> States { get; } = new List<ConnectionState>();

            public void HandleConnectionStateChanged(object sender, ConnectionStateEventArgs args)
            {
                Assert.Same(ConnectivityAwareAPIManager.Instance, sender);
                States.Add(args.ConnectionState);
            }
        }

        [Fact]
        public void ConnectivityAwareApiHearsTheStateAndEachChange()
        {
            var manager = ConnectivityAwareAPIManager.Instance;
            var api = new StateListener();
            manager.SetConnectionState(ConnectionState.Online);
            manager.Register(api);
            try
            {
                manager.SetConnectionState(ConnectionState.Offline);
                manager.SetConnectionState(ConnectionState.Offline);
                manager.SetConnectionState(ConnectionState.Online);
                Assert.Equal(new List<ConnectionState> { ConnectionState.Online, ConnectionState.Offline, ConnectionState.Online }, api.States);
            }
            finally
            {
                manager.Unregister(api);
            }
            manager.SetConnectionState(ConnectionState.Offline);
            manager.SetConnectionState(ConnectionState.Online);
            Assert.Equal(3, api.States.Count);
        }

        // SqlTypes surrogates ------------------------------------------------------------------

        [Serializable]
        private sealed class Row
        {
            public SqlInt32 Count;
            public SqlString Name;
        }

        [Fact]
        public void SqlTypesSurviveABinaryRoundTripThroughTheSurrogates()
        {
            var formatter = new BinaryFormatter { SurrogateSelector = SqlTypeSurrogateSelectorFactory.CreateSqlTypeSurrogateSelector() };
            var stream = new MemoryStream();
            formatter.Serialize(stream, new Row { Count = new SqlInt32(5), Name = SqlString.Null });
            stream.Position = 0;
            var row = (Row)formatter.Deserialize(stream);

            Assert.Equal(5, row.Count.Value);
            Assert.True(row.Name.IsNull);
        }

        // Incident reports -------------------------------------------------------------------

        [Fact]
        public void SuiteIncidentReportTakesTheSuiteVersionAndNoLicenceDetails()
        {
            var generator = new SuiteExceptionReportGenerator("Management");

            Assert.Equal(LormeNixProductInformation.Instance.SuiteVersion.ToString(), generator.BuildVersion);
            Assert.Equal("Management", generator.ApplicationName);
            Assert.True(generator.ShowTechSupport);
            // The licensing library finds no licence, so there is no one to contact.
            Assert.Equal(string.Empty, generator.ContactEmail);
            Assert.Equal(string.Empty, generator.ContactName);
            Assert.Equal(string.Empty, generator.CustomerNumber);
        }

        // Base classes (253) -------------------------------------------------------------------

        [ServiceContract]
        public interface IBeamService
        {
            [OperationContract]
            int Count(string name);

            [OperationContract]
            string Describe(int id);
        }

        [Fact]
        public void NetDataContractAttributeSwapsEachOperationsSerializer()
        {
            var contract = ContractDescription.GetContract(typeof(IBeamService));
            // .NET Framework's description gives each operation the data contract serializer's
            // behaviour; Mono's leaves it out, so it is put in here as the framework does.
            foreach (var operation in contract.Operations.Where(o => o.Behaviors.Find<DataContractSerializerOperationBehavior>() == null))
            {
                operation.Behaviors.Add(new DataContractSerializerOperationBehavior(operation));
            }

            new NetDataContractAttribute().ApplyClientBehavior(contract, null, null);

            foreach (var operation in contract.Operations)
            {
                var behavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
                var serializer = behavior.CreateSerializer(typeof(int), "Count", "urn:beams", new List<Type>());
                var netSerializer = Assert.IsType<NetDataContractSerializer>(serializer);
                Assert.NotNull(netSerializer.SurrogateSelector);
            }
            Assert.False(UserIdentity.UnauthenticatedUser.IsAuthenticated);
            Assert.Equal(Guid.Empty, UserIdentity.UnauthenticatedUser.Id);
        }
    }

    /// <summary>
    /// Classes that read the appSettings of Suite.Tests.dll.config. Mono's System.Web, once a test
    /// asks whether it is hosted (part 059's engine factory reads HostingEnvironment.IsHosted),
    /// puts ASP.NET's configuration system in place of the domain's, which reads no application
    /// file here (see TestDomain); so these classes run first (TestSettings' collection orderer).
    /// </summary>
    [CollectionDefinition(Name)]
    public sealed class AppSettingsCollection
    {
        public const string Name = "App settings";
    }
}
