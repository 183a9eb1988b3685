using System;
using System.IO;
using System.Reflection;
using System.Windows;
using LormeNix.Configuration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DesignerModel.Facade;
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

        // Job: move an item into a new parent. A size that the move changes shows its new text
        // (what the property grid and the size's ToString give), not the one it had before.
        [Fact]
        public void ASizeAdjustedForANewParentShowsItsNewText()
        {
            var top = new DesignRSize(null, "100pt");
            top.AdjustForNewParent(40, 400, 400);
            Assert.Equal("60pt", top.Original);
            Assert.Equal("60pt", top.ToString());
        }

        // Job: resize a rotated item. Stretched toward the parent's far side, the item stops at
        // that side: here the bottom-right corner of a 30 degree item meets the right side.
        [Fact]
        public void RotatedStretchPastTheFarSideIsClippedThere()
        {
            Type helper = typeof(DesignReport).Assembly.GetType("LormeNix.Reporting.DesignerModel.Helpers.BoundsHelper");
            object bounds = Activator.CreateInstance(helper, new Rect(0, 0, 100, 100), new Rect(10, 50, 20, 10), 30.0);

            Assert.Equal(78.15, (double)helper.GetMethod("AdjustWidthDelta").Invoke(bounds, new object[] { 200.0 }), 2);
        }

        // Job: merge an inserted item. Its path below the source parent is kept under the
        // target parent, also where a segment below the parent repeats the parent's last one.
        [Fact]
        public void MergedPathKeepsEverySegmentBelowTheParent()
        {
            MethodInfo merge = typeof(DesignReport).Assembly.GetType("LormeNix.Reporting.DesignerModel.Helpers.DocumentPathHelper").GetMethod("TryMergeDocumentPaths");
            object[] args = { "Report.Groups[0].Groups[0].Label", "Report.Groups[0]", "Report.Groups[1]", null };

            Assert.True((bool)merge.Invoke(null, args));
            Assert.Equal("Report.Groups[1].Groups[0].Label", args[3]);
        }
    }
}
