using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using LormeNix.Foundation.Units;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Core.DxfWriter;
using LormeNix.Reporting.ReportEngine.Core.Render;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.ReportEngine.Units;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The report engine (part 289): reports run to CSV over the test data provider
    /// (UnitTestOutputDataProvider.dll, region UnitTest), lengths read in a units set, job
    /// packages written and read back, and DXF drawings.
    /// </summary>
    public partial class ReportEngineTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "lnxrep-" + Guid.NewGuid().ToString("N"));

        public ReportEngineTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private const string ItemsReport = @"<Report>
  <DataSources>
    <DataSource Name='DS'><ConnectionProperties><DataProvider>LormeNix</DataProvider><ConnectString>Region=UnitTest</ConnectString></ConnectionProperties></DataSource>
  </DataSources>
  <DataSets>
    <DataSet Name='Items'>
      <Query><DataSourceName>DS</DataSourceName><CommandText>Items</CommandText></Query>
      <Fields><Field Name='Name'><DataField>Name</DataField></Field><Field Name='Qty'><DataField>Qty</DataField></Field></Fields>
    </DataSet>
  </DataSets>
  <ReportPages><ReportPage><Width>6in</Width><PageHeight>11in</PageHeight><PageWidth>8.5in</PageWidth>
  <Body><Height>1in</Height><ReportItems>
    <Table Name='ItemTable'><DataSetName>Items</DataSetName>
      <TableColumns><TableColumn><Width>2in</Width></TableColumn><TableColumn><Width>1in</Width></TableColumn></TableColumns>
      <Details><TableRows><TableRow><Height>12pt</Height><TableCells>
        <TableCell><ReportItems><Textbox Name='ItemName'><Value>=Fields!Name.Value</Value></Textbox></ReportItems></TableCell>
        <TableCell><ReportItems><Textbox Name='ItemQty'><Value>=Fields!Qty.Value</Value></Textbox></ReportItems></TableCell>
      </TableCells></TableRow></TableRows></Details>
      <Footer><TableRows><TableRow><Height>12pt</Height><TableCells>
        <TableCell><ReportItems><Textbox Name='TotalLabel'><Value>Total</Value></Textbox></ReportItems></TableCell>
        <TableCell><ReportItems><Textbox Name='TotalQty'><Value>=Sum(Fields!Qty.Value)</Value></Textbox></ReportItems></TableCell>
      </TableCells></TableRow></TableRows></Footer>
    </Table>
  </ReportItems></Body>
  </ReportPage></ReportPages>
</Report>";

        private string RunToCsv(string rdl)
        {
            Report report = new RDLParser(rdl, Guid.NewGuid()).Parse(false);
            report.RunGetData(null);
            report.LayoutFinalPass();
            string file = Path.Combine(_folder, "items.csv");
            using (IStreamGen streamGenerator = BasicFileHandler.Instance.GetStreamGenerator(file, true, null))
                report.RunRender(streamGenerator, new OutputPresentationParameters(OutputPresentationType.CSV, TargetType.File, _folder));
            return File.ReadAllText(file);
        }

        [Fact]
        public void ReportRunsToCsvWithTheRowsAndTheirSum()
        {
            string csv = RunToCsv(ItemsReport);

            Assert.Contains("Alpha,2", csv);
            Assert.Contains("Beta,3", csv);
            Assert.Contains("Gamma,5", csv);
            Assert.Contains("Total,10", csv);
        }

        [Fact]
        public void DataProviderOfAnUnknownRegionIsRefusedNamingTheRegion()
        {
            Exception refused = Assert.ThrowsAny<Exception>(() => DataProviderHelper.LoadDataProvider("Region=Nowhere"));

            Assert.Contains("nowhere", refused.Message);
            Assert.IsType<InvalidOperationException>(refused.InnerException);
        }
    
        [Fact]
        public void LengthIsReadInTheUnitsSet()
        {
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            UnitsSet imperial = new UnitsSet(UnitsConstants.DefaultImperialId, "Imperial", "SelectionLists_IUnit_FIS", string.Empty);

            Assert.Equal(30, UnitsManager.ConvertLengthString("2' 6\"", imperial));
            Assert.Throws<ArgumentException>(() => UnitsManager.ConvertLengthString("abc", imperial));
        }

        [Fact]
        public void ReportJobPackageIsReadBackWithItsPackageUnitsAndLanguage()
        {
            Guid packageId = Guid.NewGuid();
            Guid languageId = Guid.NewGuid();
            PackagedReportJob job = new PackagedReportJob(Guid.NewGuid(), "Weekly", "Items of the week");
            job.InitializePackageData(packageId, "Items", "Store");
            job.UnitsSetId = UnitsConstants.DefaultImperialId;
            job.LanguageId = languageId;
            job.InitializeDeliveryTarget(FileTargetConfiguration.CreateFromFolderPath(_folder), true);

            Assert.True(job.TryCreateJobXml(out string xml, out OperationResult created), string.Join(" ", created.Messages));
            Assert.True(PackageReader.TryLoadReportJobFromXmlString(xml, out PackagedReportJob loaded, out string error), error);

            Assert.Equal(job.JobId, loaded.JobId);
            Assert.Equal(packageId, loaded.PackageId);
            Assert.Equal("Items", loaded.PackageItemName);
            Assert.Equal(UnitsConstants.DefaultImperialId, loaded.UnitsSetId);
            Assert.Equal(languageId, loaded.LanguageId);
            Assert.Equal(_folder, loaded.FileDeliveryTarget.Description);
        }

        [Fact]
        public void PackageFileNameWithAnUnknownSuffixIsRefused()
        {
            Guid id = Guid.NewGuid();

            Assert.True(PackageWriter.TryParseFileName(id + "~Items~ui.xml", out Guid parsedId, out string name, out string suffix));
            Assert.Equal(id, parsedId);
            Assert.Equal("Items", name);
            Assert.Equal(PackageWriter.UiRequirementsFileSuffix, suffix);
            Assert.False(PackageWriter.TryParseFileName(id + "~Items~UI.xml", out parsedId, out name, out suffix));
        }

        [Fact]
        public void DxfDrawingHoldsItsLineAndRefusesAnUnknownLineType()
        {
            DxfDocument drawing = new DxfDocument();
            Assert.False(drawing.UseLineType("none"));
            drawing.AddLine(new Point(0, 0), new Point(10, 5));
            string file = Path.Combine(_folder, "drawing.dxf");

            Assert.True(drawing.WriteToFile(file));

            string[] lines = File.ReadAllLines(file).Select(l => l.Trim()).ToArray();
            int entities = Array.IndexOf(lines, "ENTITIES");
            Assert.True(entities > 0);
            Assert.Contains("LINE", lines.Skip(entities));
        }

        [Fact]
        public void DxfDrawingWritesDecimalPointsWhateverTheCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            string file = Path.Combine(_folder, "decimals.dxf");
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                DxfDocument drawing = new DxfDocument();
                drawing.AddLine(new Point(0, 0), new Point(1.5, 2.25));
                Assert.True(drawing.WriteToFile(file));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            string[] lines = File.ReadAllLines(file).Select(l => l.Trim()).ToArray();
            Assert.Contains("1.5", lines);
            Assert.Contains("2.25", lines);
        }

        [Fact]
        public void FlowListWithoutRepeatSizesRunsItsRows()
        {
            int table = ItemsReport.IndexOf("<Table ");
            int tableEnd = ItemsReport.IndexOf("</Table>") + "</Table>".Length;
            string csv = RunToCsv(ItemsReport.Substring(0, table) + @"<FlowList Name='Cards'><DataSetName>Items</DataSetName><Width>2in</Width><Direction>TopDown</Direction>
      <ReportItems><Textbox Name='Card'><Value>=Fields!Qty.Value * 10</Value></Textbox></ReportItems></FlowList>" + ItemsReport.Substring(tableEnd));

            Assert.Contains("20", csv);
            Assert.Contains("50", csv);
        }

        [Fact]
        public void ContextStringsJoinedByAPlusOrEndingInNestedGroupsAreReadWhole()
        {
            Assert.True(DataContextHelper.TryParseContextString("Project={A}+Project={B}", out IEnumerable<ExternalDataContext> joined, out string error), error);
            Assert.Equal(new[] { "A", "B" }, joined.Select(c => c.PrimaryContext.ContextValue));

            Assert.True(DataContextHelper.TryParseContextString("Project={A}(Structure={B}(Item={C}))", out IEnumerable<ExternalDataContext> nested, out error), error);
            Assert.Equal(new[] { "B", "C" }, nested.Single().SecondaryContext.Select(p => p.ContextValue));
        }

        [Fact]
        public void PdfAppendedToAMissingFileFailsOnTheMissingFile()
        {
            string missing = Path.Combine(_folder, "missing.pdf");

            Exception failed = Record.Exception(() => Report.RunAppendRenderPdfPages(null, "Items", "Store", missing, new List<Pages>(), 0, 0, 0, "Author", "Creator", null));

            Assert.IsType<FileNotFoundException>(failed);
        }

        [Fact]
        public void PageWatermarkWithoutAPageStyleIsLaidOnThePage()
        {
            Report report = new RDLParser(@"<Report><ReportPages><ReportPage><Width>6in</Width><PageHeight>11in</PageHeight><PageWidth>8.5in</PageWidth>
  <Watermark>Draft</Watermark><Body><Height>1in</Height></Body></ReportPage></ReportPages></Report>", Guid.NewGuid()).Parse(false);
            report.RunGetData(null);
            report.LayoutFinalPass();

            Pages pages = report.BuildPages();

            PageText watermark = Assert.Single(pages[0].OfType<PageText>());
            Assert.Equal("Draft", watermark.Text);
            Assert.NotNull(watermark.SI);
        }
}
}
