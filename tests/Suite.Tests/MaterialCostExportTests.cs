using System;
using System.IO;
using System.Xml;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport;
using Xunit;

namespace Suite.Tests
{
    // Part 079 (LormeNix.MaterialManagement.MaterialsAPI): the material cost file, read the way
    // CostsAPI.ReadMaterialCostsFromFile reads it (the XML serializer over MaterialCostDataProvider).
    // No server is involved until the costs are loaded into the system.
    public sealed class MaterialCostExportTests
    {
        private static MaterialCostDataProvider ReadFile(string xml)
        {
            string path = Path.Combine(Path.GetTempPath(), "MaterialCost" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, xml);
            try
            {
                return (MaterialCostDataProvider)SerializationHelper.DeXmlSerializeObject(typeof(MaterialCostDataProvider), path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AVersionTwoCostFileGivesItsVersionAndUnitScheme()
        {
            var provider = ReadFile("<MaterialCost Version=\"2.0\" UnitScheme=\"Metric\">"
                + "<CostCategory Id=\"c1\" Name=\"Retail\" /></MaterialCost>");

            Assert.Equal("2.0", provider.Version);
            Assert.Equal("Metric", provider.UnitScheme);
        }

        [Fact]
        public void AnOtherVersionOrAnUnknownNodeIsRefused()
        {
            var version = Assert.ThrowsAny<Exception>(() => ReadFile("<MaterialCost Version=\"1.0\" UnitScheme=\"Metric\" />"));
            Assert.IsType<XmlException>(version.GetBaseException());

            var node = Assert.ThrowsAny<Exception>(() => ReadFile("<MaterialCost Version=\"2.0\"><Labour /></MaterialCost>"));
            Assert.IsType<NotSupportedException>(node.GetBaseException());
        }
    }
}
