using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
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
    }
}
