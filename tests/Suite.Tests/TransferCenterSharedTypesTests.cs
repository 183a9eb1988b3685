using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.API;
using LormeNix.TransferCenter.SharedTypes.Search;
using Xunit;

namespace Suite.Tests
{
    public class TransferCenterSharedTypesTests
    {
        private static string BinFolder => AppDomain.CurrentDomain.BaseDirectory;

        [Fact]
        public void SearchQueryCombinesSimpleStringAndRangedFiltersAndReachesTheServiceIntact()
        {
            var query = new JobSearchQuery { Operation = SearchQueryOperation.And }
                .SetFilter(new SimpleJobFilter { Field = SearchableField.UserId, Value = "u1" })
                .SetFilter(new StringJobFilter { Field = SearchableStringField.TrackingNumber, Value = "A1", MatchOption = StringMatchOption.StartsWith })
                .SetFilter(new RangedJobFilter { Field = SearchableRangedField.DownloadCount, LowerValue = "1", UpperValue = "5" })
                .SetFilter(new StringJobFilter { Field = SearchableStringField.TrackingNumber, Value = "B2" });
            query.SubQueries.Add(new JobSearchQuery());

            Assert.Equal(3, query.Filters.Count);
            Assert.Equal("B2", ((StringJobFilter)query.Filters["trackingnumber"]).Value);
            Assert.False(query.IsEmpty);

            var serializer = new DataContractSerializer(typeof(SearchForJobsRequest));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, new SearchForJobsRequest { Query = query });
            stream.Position = 0;
            var sent = ((SearchForJobsRequest)serializer.ReadObject(stream)).Query;

            Assert.Equal(SearchQueryOperation.And, sent.Operation);
            Assert.Equal("u1", ((SimpleJobFilter)sent.Filters["UserId"]).Value);
            Assert.Equal("5", ((RangedJobFilter)sent.Filters["DownloadCount"]).UpperValue);
            Assert.True(sent.RemoveFilter("userid"));
            Assert.True(sent.RemoveFilter("TrackingNumber") && sent.RemoveFilter("DownloadCount"));
            Assert.True(sent.IsEmpty);
            Assert.Throws<ArgumentNullException>(() => sent.RemoveFilter(" "));
        }

        [Fact]
        public void FactoryCreatesTheInstalledApiInItsOwnDomainAndKeepsTheLicensedPartBehindItsCheck()
        {
            var factory = new TransferCenterAPIFactory { Configuration = new TestConfiguration(BinFolder) };
            try
            {
                Assert.True(factory.IsTransferCenterInstalled);
                TransferCenterAPI api = factory.GetAPI();

                Assert.Equal(CompatibilityStatus.Compatible, api.CompatibilityStatus);
                Assert.Same(api, factory.GetAPI());
                // The API answers from the "TransferCenter" domain the factory made for it.
                Assert.Equal(new[] { "TransferCenter settings" }, api.StandardAPI.GetInstalledLormeNixSuiteLocations());
                Assert.Null(api.LicensedAPI);

                factory.DisposeAPI();
                Assert.Null(api.StandardAPI);
            }
            finally
            {
                factory.DisposeAPI();
            }
        }

        [Fact]
        public void FactoryGivesNoApiWhereNoTransferCenterIsInstalled()
        {
            var factory = new TransferCenterAPIFactory { Configuration = new TestConfiguration(Path.Combine(BinFolder, "no-such-folder")) };

            Assert.False(factory.IsTransferCenterInstalled);
            Assert.Null(factory.GetAPI());
        }

        [Fact]
        public void PluginDerivingFromTheBaseClassIsFoundAndRegistered()
        {
            var product = new Product
            {
                PluginsPathRoot = BinFolder,
                PluginData = new PluginMetadata
                {
                    SuiteId = "suite", DisplayName = "Test plug-in",
                    AssemblyFileName = "Suite.Tests.dll", ClassName = typeof(TestTransferCenterPlugin).FullName
                }
            };
            product.Resolve();
            Assert.True(product.IsValid);
            Assert.StartsWith("Test plug-in ", product.DisplayName);

            using (var manager = new PluginManager())
            {
                ITransferCenterPlugin plugin = manager.GetPlugin(product);

                Assert.Equal(TransferCenterAPI.TransferCenterAPIVersion, plugin.TransferCenterAPIVersion);
                Assert.Same(plugin, manager.GetPlugin(product));
                Assert.Null(plugin.ValidateFilter(new ValidateGridFilterRequest()).Filter);
            }
        }

        private sealed class TestConfiguration : IAPIConfiguration
        {
            private readonly string _location;

            public TestConfiguration(string location) => _location = location;

            public string ApiDllName => "Suite.Tests.dll";
            public string ApiClassName => typeof(TestTransferCenterAPI).FullName;
            public string GetTransferCenterLocation() => _location;
        }
    }

    /// <summary>
    /// The installed Transfer Center as the tests see it: compatible with this API version, with a
    /// licence check that refuses.
    /// </summary>
    public sealed class TestTransferCenterAPI : LifetimeMarshalByRefObject, ITransferCenterAPI
    {
        public uint TransferCenterSchemaVersion => TransferCenterAPI.TransferCenterSchemaVersion;
        public uint TransferCenterAPIVersion => TransferCenterAPI.TransferCenterAPIVersion;
        public ITransferCenterLicensedAPI LicensedAPI => null;
        public TransferCenterCompatibilityResponse RequiresUpgrade() => new TransferCenterCompatibilityResponse { IsCompatible = true };
        public void InitializeUIAPI() { }
        public IReadOnlyList<string> GetInstalledLormeNixSuiteLocations() => new[] { AppDomain.CurrentDomain.FriendlyName + " settings" };
        public IUIModuleProxy<ITransferCenterConfigurationProxy> CreateTransferCenterConfigurationProxy(Guid shellId) => throw new NotSupportedException();
        public IUIModuleProxy<IEditSchemeControlProxy> CreateEditSchemeControlProxy() => throw new NotSupportedException();
        public IReadOnlyCollection<Product> GetProducts(string directory) => throw new NotSupportedException();
        public ITransferCenterPlugin GetPlugin(Product product) => throw new NotSupportedException();
        public SchemeFactors GetSchemeFactors(string suiteId, string pluginId) => throw new NotSupportedException();
        public Scheme GetDefaultScheme(string suiteId) => throw new NotSupportedException();
        public IEnumerable<Scheme> GetSchemes(string suiteId) => throw new NotSupportedException();
        public IEnumerable<JobSearchResults> SearchForJobs(JobSearchQuery query) => throw new NotSupportedException();
        public ArtifactsResponse GetArtifacts(ArtifactsRequest request) => throw new NotSupportedException();
        public SendSealsJobResponse SubmitJob(SendSealsJobRequest request) => throw new NotSupportedException();
        public GetSealInfoResponse GetSealInfo(GetSealInfoRequest request) => throw new NotSupportedException();
        public SendAutoSealResponse SendAutoSeal(SendAutoSealRequest request) => throw new NotSupportedException();
        public string GetConfiguration(VersionedConfigurationKey key, out uint versionRead) => throw new NotSupportedException();
        public void SetConfiguration(VersionedConfigurationKey key, string value) => throw new NotSupportedException();
        public void DeleteValue(VersionedConfigurationKey key) => throw new NotSupportedException();
        public void DeleteConfigurationPath(VersionedConfigurationKey key) => throw new NotSupportedException();
    }

    public sealed class TestTransferCenterPlugin : BaseTransferCenterPlugin
    {
        public override CreateJobInformationResponse CreateJobInformation(CreateJobInformationRequest request) => throw new NotSupportedException();
        protected override JobInfo UpdateAndValidateJobInformation(UpdateJobInformationRequest request) => throw new NotSupportedException();
        protected override SubmittalPackageResponse CreateSubmittalPackage(SubmittalPackageRequest request) => throw new NotSupportedException();
    }
}
