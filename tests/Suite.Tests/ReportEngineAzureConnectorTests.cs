using System;
using System.Linq;
using LormeNix.Reporting.ReportEngine.AzureConnector;
using LormeNix.Reporting.ReportEngine.Packaging;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The report engine's Azure connector (part 290) against Azurite, the storage emulator, on
    /// this machine (UseDevelopmentStorage=true: blobs on 127.0.0.1:10000; .ci/run starts it).
    /// As the connector's host does, the test resolves the storage helper from the Azure folder.
    /// </summary>
    public class ReportEngineAzureConnectorTests : IDisposable
    {
        private readonly AzureTargetConfiguration _target;

        public ReportEngineAzureConnectorTests()
        {
            AppDomain.CurrentDomain.AssemblyResolve += AzureConnectorApi.ResolveAssemblyEventHandler;
            string container = "reports" + Guid.NewGuid().ToString("N").Substring(0, 12);
            _target = AzureTargetConfiguration.CreateFromXml("<AzureTargetConfiguration><ConnectionString>UseDevelopmentStorage=true</ConnectionString><Container>"
                + container + "</Container><TargetFolder>engine</TargetFolder></AzureTargetConfiguration>");
        }

        public void Dispose()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= AzureConnectorApi.ResolveAssemblyEventHandler;
        }

        private static string DefinitionPackage(Guid id)
        {
            using (PackageWriter writer = PackageWriter.CreatePackageWriter())
            {
                using (writer.CreateDefinitionWriter(id, "Items", "Items of the week", "<Report><ReportPages /></Report>", false))
                {
                }
                return writer.GetResult();
            }
        }

        [Fact]
        public void ReportPackageSavedToAzureIsDownloadedBack()
        {
            Guid id = Guid.NewGuid();

            Assert.True(AzureConnectorApi.TrySaveReportPackageToAzure(_target, id, "Items", DefinitionPackage(id), null, out OperationResult saved), string.Join(" ", saved.Messages));
            Assert.True(AzureConnectorApi.TryDownloadReportDefinitionBlob(_target, id, out PackagedReportDefinition definition, out OperationResult loaded), string.Join(" ", loaded.Messages));

            Assert.Equal(id, definition.Id);
            Assert.Equal("Items", definition.Name);
            Assert.Equal("<Report><ReportPages /></Report>", definition.Template);
        }

        [Fact]
        public void ReportPackageMissingFromAzureIsNotDownloaded()
        {
            Assert.False(AzureConnectorApi.TryDownloadReportDefinitionBlob(_target, Guid.NewGuid(), out PackagedReportDefinition definition, out OperationResult result));

            Assert.Null(definition);
            Assert.Equal("Error downloading report definition from Azure storage:", result.Messages.First());
        }

        [Fact]
        public void AzureTargetWithoutContainerIsRefused()
        {
            ArgumentException refused = Assert.Throws<ArgumentException>(() => AzureTargetConfiguration.CreateFromXml(
                "<AzureTargetConfiguration><ConnectionString>UseDevelopmentStorage=true</ConnectionString><TargetFolder>engine</TargetFolder></AzureTargetConfiguration>"));

            Assert.Equal("Azure target configuration incomplete.", refused.Message);
        }
    }
}
