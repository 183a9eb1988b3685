using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Daldaren;
using LormeNix.Plugin.IFCExporter;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The IFC export (part 035): the copyright agreement asked before an export, and the licence.
    /// </summary>
    public class IFCExporterTests
    {
        [Fact]
        public void DecliningTheCopyrightAgreementStopsTheExport()
        {
            var exporter = new IFCExporter();
            var shown = new List<Form>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    shown.Add(form);
                    form.Close();
                }
            };
            timer.Start();
            bool exported = exporter.ExportFile("job.ifc", null);
            timer.Stop();

            Assert.False(exported);
            Assert.Single(shown);
            Assert.Equal("CustomWarningForm", shown[0].GetType().Name);
            Assert.False(exporter.IsLicensed);
        }

        [Fact]
        public void TheExportListOffersIfcAndIfcXmlEachOnceUnderTheFileTypeItWrites()
        {
            // As FileCommandHandler.SaveAs lists the services' exporters, then finds the one for the name chosen.
            var exporters = ServicesFactory.InteropServices.FileExporters;
            Assert.Equal(new[] { "IFC File (*.ifc)", "IFC XML File (*.ifcxml)" }, exporters
                .Where(e => e.GetType().Namespace == "LormeNix.Plugin.IFCExporter")
                .Select(e => string.Format("{0} (*.{1})", e.FileTypeDescription, e.SupportedFileExtension)).OrderBy(s => s));
            Assert.Equal("IFCExporter", exporters.FindExporterForFile("x.ifc").GetType().Name);
            Assert.Equal("IfcXmlExporter", exporters.FindExporterForFile("x.IFCXML").GetType().Name);
        }
    }
}
