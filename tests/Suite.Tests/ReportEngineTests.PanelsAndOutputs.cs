using System;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.ReportEngine.Schemes;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The report engine (part 289), continued: layout of a multi-column panel, a runtime symbol
    /// inside a sum, sizes shown as text, a job's data context read back, and output streams
    /// grouped for delivery.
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

        [Fact]
        public void ReportJobDataContextIsReadBackWithTheParentOfItsSecondaryPart()
        {
            PackagedReportJob job = new PackagedReportJob(Guid.NewGuid(), "Weekly", "Items of the week");
            job.InitializePackageData(Guid.NewGuid(), "Items", "Store");
            job.InitializeDeliveryTarget(FileTargetConfiguration.CreateFromFolderPath(_folder), true);
            DataContextPart project = new DataContextPart(DataContextType.Project, "P-1", DataContextValueType.Reference);
            job.AddPrimaryContext(project);
            job.AddSecondaryContextPart(new DataContextPart(DataContextType.Structure, "S-1", DataContextValueType.Reference) { Parent = project });

            Assert.True(job.TryCreateJobXml(out string xml, out OperationResult created), string.Join(" ", created.Messages));
            Assert.True(PackageReader.TryLoadReportJobFromXmlString(xml, out PackagedReportJob loaded, out string error), error);

            Assert.Equal(2, loaded.DataContext.Count);
            Assert.Same(loaded.DataContext[0], loaded.DataContext[1].Parent);
        }

        [Fact]
        public void OutputStreamsForAnEmailBodyAndForAFileWithAnOpenRepeatAreGrouped()
        {
            PackagedDeliveryTarget email = new PackagedDeliveryTarget { TargetType = TargetType.EmailBody };
            PackagedDeliveryTarget file = new PackagedDeliveryTarget { TargetType = TargetType.File, FileType = FileType.Pdf, FileName = "Items", FileExistsAction = FileExistsAction.AppendTheNewData };
            ReportInstruction opensRepeat = new ReportInstruction(Guid.NewGuid(), Guid.NewGuid(), null, false, false, false, false, null,
                new List<PageNumberingAction> { PageNumberingAction.Repeat }, null, null, new List<DataContextPart>(), null);
            List<PackagedOutputStream> streams = new List<PackagedOutputStream>
            {
                new PackagedOutputStream(new ReportInstruction(Guid.NewGuid(), new List<DataContextPart>()), 0, email, DeliveryFieldSet.None, false, "body.html"),
                new PackagedOutputStream(opensRepeat, 1, file, DeliveryFieldSet.None, false, (Pages)null),
                new PackagedOutputStream(new ReportInstruction(Guid.NewGuid(), new List<DataContextPart>()), 2, file, DeliveryFieldSet.None, false, (Pages)null),
            };

            IList<PackagedOutputStreamGroup> groups = PageNumbering<PackagedOutputStream, PackagedOutputStreamGroup, PackagedDeliveryTarget>.GroupOutputStreams(streams, false, false);

            Assert.Equal(2, groups.Count);
            Assert.Contains(groups, g => g.KeyDeliveryDefinition.TargetType == TargetType.EmailBody && g.OutputStreams.Count == 1);
            Assert.Contains(groups, g => g.KeyDeliveryDefinition.TargetType == TargetType.File && g.OutputStreams.Count == 2);
        }
    }
}
