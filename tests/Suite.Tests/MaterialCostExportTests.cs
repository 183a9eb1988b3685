using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport;
using LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data;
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

        private static string Write<T>(T item)
        {
            var text = new StringWriter();
            new XmlSerializer(typeof(T)).Serialize(text, item);
            return text.ToString();
        }

        private static T Read<T>(string xml)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
        }

        [Fact]
        public void CostsAndDatesWrittenUnderOneCultureReadBackUnderAnother()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            try
            {
                var when = new DateTime(2024, 1, 2, 3, 4, 5, 678);
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                string item = Write(new LinearItem(Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Usage.Regular, 1.5f) { Cost = 2.25f });
                string date = Write(new CostEffectiveDate(Guid.NewGuid(), Guid.NewGuid(), when));
                // A file of the older kind, written with this culture's comma, still reads here.
                Assert.Equal(2.5f, Read<NonLinearItem>("<NonLinearItem Id=\"i1\" Cost=\"2,5\" />").Cost);

                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                var itemBack = Read<LinearItem>(item);
                Assert.Equal(1.5f, itemBack.StockLength);
                Assert.Equal(2.25f, itemBack.Cost);
                // No unit base was set, so none is written or read back.
                Assert.Null(itemBack.UnitBase);
                Assert.Equal(when, Read<CostEffectiveDate>(date).Date);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }
    }
}
