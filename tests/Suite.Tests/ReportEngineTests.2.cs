using System;
using System.ComponentModel;
using System.IO;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Core.Render;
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

        private string RunBodyToCsv(string items)
        {
            Report report = new RDLParser(BodyReport(items), Guid.NewGuid()).Parse(false);
            report.RunGetData(null);
            report.LayoutFinalPass();
            string file = Path.Combine(_folder, "body.csv");
            using (IStreamGen streamGenerator = BasicFileHandler.Instance.GetStreamGenerator(file, true, null))
                report.RunRender(streamGenerator, new OutputPresentationParameters(OutputPresentationType.CSV, TargetType.File, _folder));
            return File.ReadAllText(file);
        }

        [Fact]
        public void MultiColumnPanelWithoutWidthIsLaidOutAndRun()
        {
            string csv = RunBodyToCsv(@"<MultiColumnPanel Name='Cols'><Columns>2</Columns><ReportItems>
  <Textbox Name='Note'><Value>Inside</Value></Textbox></ReportItems></MultiColumnPanel>");

            Assert.Contains("Inside", csv);
        }

        [Fact]
        public void RuntimeSymbolOfANumberAddsAsANumber()
        {
            string csv = RunBodyToCsv(@"<Textbox Name='Copies'><Value>=SetRuntimeSymbol(""Copies"", ""FilePath"", 2) + 3</Value></Textbox>");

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
