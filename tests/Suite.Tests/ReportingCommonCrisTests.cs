using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LormeNix.Reporting.CommonCris.Suite;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The common report items (part 123): a new bar code item's definition, and the properties
    /// that the bar code reads from it.
    /// </summary>
    public class ReportingCommonCrisTests
    {
        private static Dictionary<string, object> PropertiesOf(string itemXml)
        {
            return XElement.Parse(itemXml).Descendants("CustomProperty")
                .ToDictionary(p => (string)p.Element("Name"), p => (object)(string)p.Element("Value"));
        }

        [Fact]
        public void NewBarCodeIsTenByTwoCentimetresOfAbc123InCode39Extended()
        {
            XElement item = XElement.Parse(new BarCodeCri().GetCustomReportItemXml());
            Dictionary<string, object> properties = PropertiesOf(item.ToString());

            Assert.Equal("10cm", (string)item.Element("Width"));
            Assert.Equal("2cm", (string)item.Element("Height"));
            Assert.Equal("Abc-123", properties["Value"]);
            Assert.Equal("Code39Extended", properties["Symbology"]);
        }

        [Fact]
        public void BarCodeWithoutValueThrows()
        {
            Dictionary<string, object> properties = PropertiesOf(new BarCodeCri().GetCustomReportItemXml());
            properties.Remove("Value");

            var error = Assert.Throws<InvalidOperationException>(() => new BarCodeCri().SetProperties(properties));
            Assert.Contains("Value", error.Message);
        }

        [Fact]
        public void BarCodeReadsTheDefinitionItWritesButNoSymbologyOutsideItsNames()
        {
            Dictionary<string, object> properties = PropertiesOf(new BarCodeCri().GetCustomReportItemXml());
            new BarCodeCri().SetProperties(properties);

            properties["Symbology"] = "code39extended";
            Assert.Throws<ArgumentException>(() => new BarCodeCri().SetProperties(properties));
        }
    }
}
