using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using LormeNix.Configuration;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.ComposerModel;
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
    }
}
