using System;
using System.ComponentModel;
using LormeNix.Reporting.ReportEngine.Core;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The report engine (part 289), continued: layout of a multi-column panel, a runtime symbol
    /// inside a sum, and sizes shown as text.
    /// </summary>
    public partial class ReportEngineTests
    {
        private static string BodyReport(string items)
        {
            return @"<Report><ReportPages><ReportPage><Width>6in</Width><PageHeight>11in</PageHeight><PageWidth>8.5in</PageWidth>
  <Body><Height>1in</Height><ReportItems>" + items + @"</ReportItems></Body>
  </ReportPage></ReportPages></Report>";
        }

        [Fact]
        public void MultiColumnPanelWithoutWidthIsLaidOutAndRun()
        {
            string csv = RunToCsv(BodyReport(@"<MultiColumnPanel Name='Cols'><Columns>2</Columns><ReportItems>
  <Textbox Name='Note'><Value>Inside</Value></Textbox></ReportItems></MultiColumnPanel>"));

            Assert.Contains("Inside", csv);
        }

        [Fact]
        public void RuntimeSymbolOfANumberAddsAsANumber()
        {
            string csv = RunToCsv(BodyReport(@"<Textbox Name='Copies'><Value>=SetRuntimeSymbol(""Copies"", ""FilePath"", 2) + 3</Value></Textbox>"));

            Assert.Contains("5", csv);
            Assert.DoesNotContain("23", csv);
        }

        [Fact]
        public void SizeIsShownAsItsTextAndAnUnsetSizeAsEmpty()
        {
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(RSize));

            Assert.Equal("2in", converter.ConvertToString(converter.ConvertFromString("2in")));
            Assert.Equal(string.Empty, converter.ConvertToString(null));
        }
    }
}
