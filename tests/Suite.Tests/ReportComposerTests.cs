using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using LormeNix.Configuration;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.ComposerModel.Document;
using LormeNix.Reporting.DataAccess;
using Xunit;

namespace Suite.Tests
{
    // Part 064 (LormeNix.Reporting.ComposerModel), job "Compose": a ComposedReport is built from
    // its ReportDefinition, and its constructor first lists the definition's categories through
    // part 129's ReportDefinitionCategoryManagerBC.GetCategoriesByReportDefinition. The reporting
    // DAC reads the category ids with [LormeNix].[Get_ReportDefinitionCategoryIds]; the job stops at
    // that read's server call (CreateDatabase), before any block template is loaded,
    // CompileComposedReport or ConvertComposedReport is reached, or a margin can be set
    // (ComposerReport_InvalidPageWidth).
    public class ReportComposerTests
    {
        public sealed class ComposeProgram : MarshalByRefObject
        {
            public string Compose(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                DACFactory.Instance.AddFactories(new IFactory<IDataAccessController>[] { new ReportingDACFactory() });
                BCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new ReportingBCFactory() });
                ManagerBCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new ReportingManagerBCFactory() });
                try
                {
                    var report = new ComposedReport(new ReportDefinition { Name = "Site pack" });
                    return "built " + ReportCompiler.CompileComposedReport(report);
                }
                catch (Exception error)
                {
                    var chain = new List<string>();
                    for (Exception e = error; e != null; e = e.InnerException)
                        chain.Add(e.GetType().Name);
                    string stack = error.ToString();
                    return string.Join(" < ", chain) + " at " + stack.Contains("DatabaseFactoryWrapper.CreateDatabase") + " " + Regex.IsMatch(stack, @"RootEntityDAC`1\S*\.GetIdsByParent")
                        + " " + stack.Contains("ReportDefinitionCategoryManagerBC.GetCategoriesByReportDefinition") + " " + stack.Contains("ComposedReport..ctor");
                }
            }
        }

        [Fact]
        public void ComposingAReportStopsAtTheServerCallOfTheReportCategoriesLookup()
        {
            string ini = Path.Combine(Path.GetTempPath(), "lnxcomposer-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            AppDomain domain = AppDomain.CreateDomain("composer", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                var program = (ComposeProgram)domain.CreateInstanceAndUnwrap(typeof(ComposeProgram).Assembly.FullName, typeof(ComposeProgram).FullName);
                Assert.Equal("ServiceException < DatabaseNotFoundException < SqlException at True True True True", program.Compose(ini));
            }
            finally
            {
                File.Delete(ini);
            }
        }

        // A clashing block name keeps its key free of illegal characters, and the merged
        // code follows blocks added after it was read and is not doubled by a second merge.
        [Fact]
        public void MergedBlockCodeIsKeyedCleanAndRebuiltOnce()
        {
            var merger = new CodeMerger();
            Assert.Equal("MyBlock", merger.AddBlockCodeItems("My Block", "Dim a As Integer", new List<string>(), null));
            Assert.Equal("MyBlock1", merger.AddBlockCodeItems("My Block", "Dim b As Integer", new List<string>(), null));
            Assert.DoesNotContain("Dim c", merger.Output);
            merger.AddBlockCodeItems("Other", "Dim c As Integer", new List<string>(), null);
            string merged = merger.Output;
            Assert.Contains("Dim c", merged);
            Assert.Equal(merged, merger.GetOutput());
        }

        // A margin flag set through its property is in the setting names and the hash,
        // and an empty floating block in a saved report does not take its sibling's offsets.
        [Fact]
        public void MarginFlagsAndEmptyFloatingBlocksReadAsSaved()
        {
            var margins = new DynamicMarginsController { HasDynamicLeftMargin = true };
            Assert.Equal(new[] { "LeftMargin" }, margins.SettingNames);
            Assert.Equal(new DynamicMarginsController(margins).GetHashCode(), margins.GetHashCode());

            using (XmlReader reader = XmlReader.Create(new StringReader("<FloatingBlocks><FloatingBlock/><FloatingBlock><FloatingTop>5pt</FloatingTop></FloatingBlock></FloatingBlocks>")))
            {
                reader.ReadToDescendant("FloatingBlock");
                Assert.Equal("0pt", new FloatingBlock(null, reader).FloatingTop.NeutralSize);
                reader.ReadToNextSibling("FloatingBlock");
                Assert.Equal("5pt", new FloatingBlock(null, reader).FloatingTop.NeutralSize);
            }
        }
    }
}
