using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.Aegis.TransferCenterPlugin;
using LormeNix.Foundation.Utilities.Exceptions;
using LormeNix.TransferCenter.Logic;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.API;
using LormeNix.TransferCenter.SharedTypes.MetaData;
using Microsoft.Win32;
using Xunit;
using LogicResources = LormeNix.TransferCenter.Logic.Properties.Resources;
using SealsIds = LormeNix.Aegis.TransferCenterPlugin.PropertyManagers.SealsPropertyManager.PropertyIds;

namespace Suite.Tests
{
    /// <summary>
    /// The Transfer Center logic (part 297), its program (327, whose start is the licence check)
    /// and the Aegis plug-in (219).
    /// </summary>
    public class TransferCenterTests
    {
        private static string BinFolder => AppDomain.CurrentDomain.BaseDirectory;

        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "tc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void FindsThePluginsDescribedBesideTheirDllsAndSkipsNewerSchemas()
        {
            var products = new ProductManager().GetProducts(BinFolder);
            string version = typeof(AegisTransferCenterPlugin).Assembly.GetName().Version.ToString(3);
            Assert.Contains(products, p => p.DisplayName == "Aegis " + version && p.PluginData.SuiteId == "Aegis");

            string folder = NewFolder();
            try
            {
                File.Copy(Path.Combine(BinFolder, "LormeNix.Aegis.TransferCenterPlugin.dll"), Path.Combine(folder, "LormeNix.Aegis.TransferCenterPlugin.dll"));
                string metadata = File.ReadAllText(Path.Combine(BinFolder, "TransferCenterPlugin.Aegis.xml"));
                File.WriteAllText(Path.Combine(folder, "TransferCenterPlugin.Aegis.xml"), metadata);
                File.WriteAllText(Path.Combine(folder, "TransferCenterPlugin.Next.xml"),
                    metadata.Replace("<SchemaVersion>1<", "<SchemaVersion>2<").Replace("<DisplayName>Aegis<", "<DisplayName>Next<"));
                File.WriteAllText(Path.Combine(folder, "TransferCenterPlugin.Gone.xml"),
                    metadata.Replace("LormeNix.Aegis.TransferCenterPlugin.dll", "Missing.dll").Replace("<DisplayName>Aegis<", "<DisplayName>Gone<"));

                Assert.Equal(new[] { "Aegis " + version }, new ProductManager().GetProducts(folder).Select(p => p.DisplayName));
                // Only an absolute folder is scanned.
                Assert.Empty(new ProductManager().GetProducts("relative" + Path.DirectorySeparatorChar + "plugins"));
            }
            finally
            {
                Directory.Delete(folder, true);
            }

            // The API refuses a null folder before it asks its product manager.
            var api = (ITransferCenterStandardAPI)FormatterServices.GetUninitializedObject(typeof(LormeNix.TransferCenter.Logic.API.TransferCenterAPI));
            Assert.Equal("directory", Assert.Throws<ArgumentNullException>(() => api.GetProducts(null)).ParamName);
        }

        [Fact]
        public void KeepsTheSignInOfTheCurrentEndpointInTheUsersRegistry()
        {
            const string root = @"Software\LormeNix Industries\TransferCenter";
            Registry.CurrentUser.DeleteSubKeyTree(root, false);
            try
            {
                var configuration = new Configuration(new RegistryService());
                Assert.Equal(Configuration.BuiltInEndpointKey, configuration.LinkServiceEndpoint.Key.Id);
                Assert.Null(configuration.LinkCredentials.UserName);

                var credentials = new EndpointCredentials { UserName = "designer", Password = "s3cret" };
                configuration.SaveLinkCredentials(".", credentials);
                credentials.Password = "changed afterwards";

                var reread = new Configuration(new RegistryService()).LinkCredentials;
                Assert.Equal("designer", reread.UserName);
                Assert.Equal("s3cret", reread.Password);

                Assert.Throws<ArgumentNullOrWhiteSpaceException>(() => configuration.SaveLinkCredentials(" ", credentials));
                Assert.Throws<ArgumentNullException>(() => configuration.SaveLinkCredentials(".", null));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(root, false);
            }
        }

        [Fact]
        public void DeliveryAddressChecksReportEachKindOfErrorOnce()
        {
            // AddressesViewModel.OnSave checks every address with these rules before it sends any.
            var errors = new List<string>();
            bool namesValid = true, sealsValid = true;
            Utilities.ValidateNonBlank("Builder Co", errors, ref namesValid);
            Utilities.ValidateNonBlank(" ", errors, ref namesValid);
            Utilities.ValidateNonBlank(null, errors, ref namesValid);
            Utilities.ValidateSealCopies(20, errors, ref sealsValid);
            Utilities.ValidateSealCopies(21, errors, ref sealsValid);
            Utilities.ValidateSealCopies(-1, errors, ref sealsValid);

            Assert.False(namesValid);
            Assert.False(sealsValid);
            Assert.Equal(new[] { LogicResources.RequiredFieldsFound, "Seal copies must be between 0 and 20, inclusive." }, errors);
        }

        [Fact]
        public void DeliveryAddressIsSentToTheStoredEndpointAndStopsWhereNoServiceAnswers()
        {
            var linkService = new LinkService(new Configuration(new LoopbackEndpoint()));
            var request = new AddDeliveryAddressRequest { SuiteId = "Aegis", Address = new DeliveryAddress() };

            // The link service is an outside HTTPS service; nothing answers on the loopback port.
            Assert.ThrowsAny<Exception>(() => linkService.AddDeliveryAddress(request));
        }

        [Fact]
        public void SealsFormRequiresTheRevisionFieldsOnlyOnceARevisionIsChosen()
        {
            var plugin = new AegisTransferCenterPlugin();
            var scheme = new Scheme { SubmittalTypeId = ((int)AegisJobSubmittalType.Seals).ToString() };
            JobInfo jobInfo = plugin.CreateJobInformation(new CreateJobInformationRequest { Scheme = scheme, SchemeFactors = new SchemeFactors() }).JobInfo;
            Assert.True(jobInfo.Properties.IsValid());

            ((BooleanProperty)jobInfo.Properties.Find((int)SealsIds.SealsRevision_Yes)).Value = true;
            jobInfo = plugin.UpdateJobInformation(new UpdateJobInformationRequest { JobInfo = jobInfo, Scheme = scheme, SchemeFactors = new SchemeFactors() }).JobInfo;

            Assert.Equal(3, jobInfo.Properties.GetValidationErrors().Count());
            Assert.All(new[] { SealsIds.PreviousTrussA_Numbers, SealsIds.RevisionComments, SealsIds.RevisedTrussA_Numbers },
                id => Assert.False(((TextProperty<string>)jobInfo.Properties.Find((int)id)).IsValid));
            Assert.False(((TextProperty<string>)jobInfo.Properties.Find((int)SealsIds.ProjectDetails)).IsVisible);
            Assert.False(plugin.RequestSubmittalPackage(new SubmittalPackageRequest { JobInfo = jobInfo, Scheme = scheme, SchemeFactors = new SchemeFactors() }).IsValid);
        }

        [Fact]
        public void SealsJobIsPackagedWithItsSummaryAndANonNumericSubmittalTypeIsRefused()
        {
            var plugin = new AegisTransferCenterPlugin();
            var scheme = new Scheme { SubmittalTypeId = "1" };
            JobInfo jobInfo = plugin.CreateJobInformation(new CreateJobInformationRequest { Scheme = scheme, SchemeFactors = new SchemeFactors() }).JobInfo;

            using (SubmittalPackageResponse response = plugin.RequestSubmittalPackage(new SubmittalPackageRequest { JobInfo = jobInfo, Scheme = scheme, SchemeFactors = new SchemeFactors() }))
            using (ZipArchive zip = ZipFile.OpenRead(response.SubmittalPackage.FilePath))
            using (var reader = new StreamReader(zip.GetEntry(AegisTransferCenterPlugin.JobSummaryFileName).Open()))
            {
                string summary = reader.ReadToEnd();
                Assert.Contains("<Seals", summary);
                Assert.DoesNotContain("<Standard", summary);
            }

            Assert.Throws<FormatException>(() => JobPackage.Create(new SubmittalPackageRequest { Scheme = new Scheme { SubmittalTypeId = "x" } }));
        }

        [Fact]
        public void LicenceRefusesBothTheProgramAndTheLicensedApi()
        {
            // TransferCenter.exe's start shuts down with code 1 unless licensed as an application;
            // the API hands out LicensedAPI only when licensed as a plug-in.
            var licenseService = new LicenseService();
            Assert.False(licenseService.IsLicensed(true));
            Assert.False(licenseService.IsLicensed(false));
        }

        /// <summary>Endpoint settings naming a closed port on this machine.</summary>
        private sealed class LoopbackEndpoint : IConfigurationService
        {
            public string GetDefaultEndpointId() => "test";
            public IEnumerable<Endpoint> GetEndpoints() => new[] { new Endpoint { Key = { Id = "test", Value = "Test" }, Uri = "127.0.0.1:1/Transfer.svc" } };
            public EndpointCredentials GetEndpointCredentials(string endpointId) => new EndpointCredentials { UserName = "designer", Password = "s3cret" };
            public void SetEndpointCredentials(string endpointId, EndpointCredentials credentials) => throw new NotSupportedException();
            public string GetCurrentEndpointId() => "test";
            public void SetCurrentEndpointId(string endpointId) => throw new NotSupportedException();
            public string GetUISettings() => string.Empty;
            public void SetUISettings(string settingsXml) => throw new NotSupportedException();
            public IReadOnlyList<string> GetInstalledLormeNixSuiteLocations() => new string[0];
            public string GetPluginConfigValue(VersionedConfigurationKey key, out uint versionRead) => throw new NotSupportedException();
            public void SetPluginConfigValue(VersionedConfigurationKey key, string value) => throw new NotSupportedException();
            public void DeletePluginConfigValue(VersionedConfigurationKey key) => throw new NotSupportedException();
            public void DeletePluginConfigPath(VersionedConfigurationKey key) => throw new NotSupportedException();
        }
    }
}
