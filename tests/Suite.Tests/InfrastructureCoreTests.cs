using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Infrastructure.Core;
using LormeNix.Infrastructure.ProductInfo;
using Xunit;

namespace Suite.Tests
{
    // Carries a suite version in XML the way the update checker's user settings do.
    public sealed class IgnoredUpdateSettings
    {
        [XmlElement(Type = typeof(XmlSuiteVersion))]
        public SuiteVersion IgnoredUpdate { get; set; }
    }

    public class InfrastructureCoreTests
    {
        // Suite version --------------------------------------------------------------------

        [Fact]
        public void ReadsTheSuiteVersionOfAnInstalledFolderAndComparesItWithAnUpdate()
        {
            // An installed suite: its version is the product version of Programs/LormeNix.Infrastructure.Core.dll.
            string folder = Path.Combine(Path.GetTempPath(), "suite-" + Guid.NewGuid().ToString("N"));
            string programs = Path.Combine(folder, "Programs");
            Directory.CreateDirectory(programs);
            try
            {
                string core = Path.Combine(programs, "LormeNix.Infrastructure.Core.dll");
                File.Copy(typeof(SuiteVersion).Assembly.Location, core);

                var installed = new SuiteVersion(FileVersionInfo.GetVersionInfo(core).ProductVersion);

                Assert.Equal("1.0.0.0", installed.ToString());
                Assert.True(SuiteVersion.Version.Equals(installed));
                Assert.True(installed.CompareTo(new SuiteVersion("1.0.0.0.Update2")) < 0);
                Assert.True(installed.CompareTo(new SuiteVersion("0.9.9.9.SP3.Update4")) > 0);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void OrdersByServicePackUpdateAndFastTrackButNotRevision()
        {
            Assert.True(new SuiteVersion("1.2.3.9").CompareTo(new SuiteVersion("1.2.3.4.SP1")) < 0);
            Assert.True(new SuiteVersion("1.2.3.4.SP1.Update1").CompareTo(new SuiteVersion("1.2.3.4.SP1")) > 0);
            Assert.True(new SuiteVersion("1.2.3.4.ft").CompareTo(new SuiteVersion("1.2.3.4")) > 0);

            var earlier = new SuiteVersion("1.2.3.4");
            var later = new SuiteVersion("1.2.3.5");
            Assert.Equal(0, earlier.CompareTo(later));
            Assert.False(earlier.Equals(later));
            Assert.True(new SuiteVersion("1.2.3.4.SP1").Equals(new SuiteVersion("1.2.3.4.sp1")));
            Assert.False(new SuiteVersion("1.2.3.4.S").Equals(new SuiteVersion("1.2.3.4")));
        }

        [Fact]
        public void RejectsAMalformedVersion()
        {
            SuiteVersion value;
            Assert.False(SuiteVersion.TryParse("1.2.3", out value));
            Assert.Null(value);
            Assert.Throws<ArgumentException>(() => new SuiteVersion("v1.2.3.4"));
            Assert.Throws<ArgumentNullException>(() => SuiteVersion.TryParse("", out value));
            Assert.Throws<ArgumentNullException>(() => new SuiteVersion("1.2.3.4").CompareTo(null));
        }

        [Fact]
        public void KeepsASuiteVersionThroughItsXmlForm()
        {
            var serializer = new XmlSerializer(typeof(IgnoredUpdateSettings));
            var xml = new StringWriter();
            serializer.Serialize(xml, new IgnoredUpdateSettings { IgnoredUpdate = new SuiteVersion("7.1.2.30.SP2.Update3") });

            Assert.Contains("<IgnoredUpdate>7.1.2.30.SP2.Update3</IgnoredUpdate>", xml.ToString());
            var read = (IgnoredUpdateSettings)serializer.Deserialize(new StringReader(xml.ToString().Replace("7.1.2.30.SP2.Update3", "  7.1.2.31.SP2.Update3 ")));
            Assert.Equal("7.1.2.31.SP2.Update3", read.IgnoredUpdate.ToString());
        }

        // Logging --------------------------------------------------------------------------

        [Fact]
        public void WritesALogLineThroughTheLog4NetHandler()
        {
            SuiteLogger.Instance.RegisterHandler<Log4NetHandler>();
            string message = "Truss design finished " + Guid.NewGuid();

            SuiteLogger.Instance.WriteWarning(message, new Dictionary<string, object> { { "Job", "J-42" } });
            SuiteLogger.Instance.WriteDebug("below the level " + message, null);

            string log = Path.Combine(SuiteLogger.Instance.LogFolder, "Logs", "LormeNix.log");
            string[] lines;
            using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                lines = reader.ReadToEnd().Split('\n').Where(l => l.Contains(message)).ToArray();
            Assert.Single(lines);
            Assert.EndsWith(" WARN  " + message, lines[0].TrimEnd('\r'));
        }

        // Product information --------------------------------------------------------------

        [Fact]
        public void ReportsTheProductNameAndDatasetTypeOfAProduct()
        {
            ILormeNixProductInformation product = LormeNixProductInformation.Instance;
            Assert.Equal(DatasetType.None, product.Dataset);
            Assert.Equal("None", LormeNixProductInformation.UpdateDatasetType);
            Assert.Null(DatasetTypeHelper.GetDatasetInfo(product.Dataset));

            DatasetInfo info = DatasetTypeHelper.GetDatasetInfo(DatasetType.USSuite);
            Assert.Equal("Sapphire", DatasetTypeHelper.SapphireProductName);
            Assert.Equal("Sapphire", info.ProductName);
            Assert.Equal("USSuite", info.Name);
            Assert.Equal(DatasetType.USSuite, DatasetTypeHelper.GetDatasetType(info));
            Assert.Equal("US Suite", LormeNix.Infrastructure.ProductInfo.Properties.Resources.ResourceManager.GetString("DatasetType_" + info.Name));
        }

        [Fact]
        public void TellsAForeignOrMissingDatasetApart()
        {
            var foreign = new DatasetInfo("Emerald", DatasetType.USSuite);
            Assert.Null(DatasetTypeHelper.GetDatasetType(foreign));
            Assert.False(DatasetTypeHelper.AreEquivalent(foreign, DatasetType.USSuite));
            Assert.True(DatasetTypeHelper.AreEquivalent(new DatasetInfo("SAPPHIRE", DatasetType.USSuite), DatasetType.USSuite));
            Assert.True(DatasetTypeHelper.AreEquivalent(null, DatasetType.None));
            Assert.False(DatasetTypeHelper.AreEquivalent(null, DatasetType.CAInitial));
            Assert.Throws<ArgumentNullException>(() => DatasetTypeHelper.GetDatasetType(null));
        }

        [Fact]
        public void AcceptsOnlyDatabasesOfACompatibleDataset()
        {
            ILormeNixProductInformation product = LormeNixProductInformation.Instance;
            Assert.True(product.IsCompatibleWithDataset(DatasetType.AUInitial));
            Assert.True(product.IsCompatibleWithDatabaseVersion(new SchemaVersion("0.7.1.100.0.2")));
            Assert.Throws<ArgumentNullException>(() => product.IsCompatibleWithDatabaseVersion(null));
            try
            {
                product.Dataset = DatasetType.USInitial;
                Assert.True(product.IsCompatibleWithDataset(DatasetType.CAInitial));
                Assert.False(product.IsCompatibleWithDataset(DatasetType.USSuite));
                product.Dataset = DatasetType.Supply;
                Assert.True(product.IsCompatibleWithDataset(DatasetType.EOR));
                Assert.False(product.IsCompatibleWithDataset(DatasetType.CAInitial));
                product.Dataset = DatasetType.AUInitial;
                Assert.False(product.IsCompatibleWithDataset(DatasetType.AULormeNix));
            }
            finally
            {
                product.Dataset = DatasetType.None;
            }
        }
    }
}
