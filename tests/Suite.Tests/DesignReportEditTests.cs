using System;
using System.IO;
using LormeNix.Configuration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using Xunit;

namespace Suite.Tests
{
    // Part 115 (the report designer's document): editing a design.
    public sealed class DesignReportEditTests
    {
        // Runs in a domain of its own: the ini location and the components set up are kept for
        // the life of the process.
        public sealed class EditProgram : MarshalByRefObject
        {
            public string Open(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                DBVersionChecker.CheckDBCompatibility(DataContextBuilder.DefaultContext, false);
                SystemInitializer.Initialize<LormeNix.Common.BusinessManagers.Initializer>();
                var definition = new ReportDefinition { Name = "Edited", Template = "<Report xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition\"><Body><Height>2cm</Height></Body><Width>10cm</Width></Report>" };
                try
                {
                    var report = new DesignReport(definition, null, new RepairLog());
                    return "opened " + (report.UndoRedo.Undo() == null);
                }
                catch (Exception error)
                {
                    string chain = error.GetType().Name;
                    for (Exception inner = error.InnerException; inner != null; inner = inner.InnerException)
                        chain += " < " + inner.GetType().Name;
                    string trace = error.ToString();
                    return chain + " " + trace.Contains("ReportingSettingsManagerBC.GetOwnerTypesRange") + " " + trace.Contains("OrganizationDAC.GetRootOrganization");
                }
            }
        }

        // Job: edit a design. The document's first step, before its template is parsed, asks
        // which settings owners the user may have (GetOwnerTypesRange), and that asks the
        // database whether the organization is a single company: with no server it stops at the
        // root organization's read (OrganizationDAC.GetRootOrganization).
        [Fact]
        public void OpeningADesignStopsAtTheRootOrganizationWithoutAServer()
        {
            string ini = Path.Combine(Path.GetTempPath(), "lnxdesign-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            try
            {
                AppDomain domain = AppDomain.CreateDomain("design report", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                var program = (EditProgram)domain.CreateInstanceAndUnwrap(typeof(EditProgram).Assembly.FullName, typeof(EditProgram).FullName);
                Assert.Equal("ServiceException < DatabaseNotFoundException < SqlException True True", program.Open(ini));
            }
            finally
            {
                File.Delete(ini);
            }
        }
    }
}
