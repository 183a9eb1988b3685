using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.IFCExporter;
using Daldaren.ServiceInterfaces.IFCExporter.Complex;
using Daldaren.ServiceInterfaces.IFCExporter.Enums;
using Daldaren.ServiceInterfaces.IFCExporter.Interfaces;
using Daldaren.ServiceInterfaces.IFCExporter.Walls;
using LormeNix.Plugin.IFCExporter;
using Xunit;
using static Suite.Tests.EngineeringProcessTests;

namespace Suite.Tests
{
    /// <summary>An entity of a job that the IFC export asks for its arguments.</summary>
    public interface IIfcExportedEntity : IEntity, IExportIFC
    {
    }

    /// <summary>
    /// The IFC export (part 035) of a job, once the user agrees to the copyright notice: the file
    /// declares the units of the chosen system.
    /// </summary>
    public class IfcExportUnitsTests
    {
        [Theory]
        [InlineData(IFCExportUnits.Imperial, new[] { "'inch'", "'square inch'", "'cubic inch'", "'pound'" })]
        [InlineData(IFCExportUnits.Metric, new[] { "'degree'" })]
        public void A_job_with_a_truss_and_a_wall_is_written_with_its_units_names(IFCExportUnits units, string[] names)
        {
            string text = Exported(units);

            Assert.Contains("IFCBUILDINGSTOREY(", text);
            Assert.All(names, name => Assert.Contains(name, text));
        }

        // Square and cubic inches are converted from square and cubic millimetres, not
        // from millimetres of length.
        [Fact]
        public void The_imperial_area_and_volume_units_are_measured_in_square_and_cubic_millimetres()
        {
            string[] siUnits = Exported(IFCExportUnits.Imperial).Split('\n').Where(line => line.Contains("=IFCSIUNIT(")).ToArray();

            Assert.Contains(siUnits, line => line.Contains(".AREAUNIT.") && line.Contains(".MILLI.") && line.Contains(".SQUARE_METRE."));
            Assert.Contains(siUnits, line => line.Contains(".VOLUMEUNIT.") && line.Contains(".MILLI.") && line.Contains(".CUBIC_METRE."));
        }

        // The IFC file of a job with a truss and a wall, exported in the units once the user agrees
        // to the notice.
        private static string Exported(IFCExportUnits units)
        {
            var level = new BribeLio { Name = "Level 1" };
            level.Entities.Add(Fake<IIfcExportedEntity>.Of(new Dictionary<string, object> { ["GetIFCExportArgs"] = new ComplexIfcExportArgs { Type = ComplexType.Truss, Name = "T1" } }));
            level.Entities.Add(Fake<IIfcExportedEntity>.Of(new Dictionary<string, object> { ["GetIFCExportArgs"] = new WallCollectionIFCExportArgs { Name = "W1" } }));
            var job = Fake<IJob>.Of(new Dictionary<string, object>
            {
                ["Name"] = "House", ["LayeringContainer"] = null, ["ReleaseGroupingContainer"] = null, ["GetLevels"] = new[] { level },
            });
            var portal = Fake<IJobPortalEx>.Of(new Dictionary<string, object> { ["Job"] = job, ["Name"] = "House" });
            string path = Path.Combine(Path.GetTempPath(), "House-" + units + ".ifc");
            // The user agrees to the notice with its OK button.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    form.Controls.OfType<Button>().First(b => b.DialogResult == DialogResult.OK).PerformClick();
            };
            timer.Start();
            var exporter = new IFCExporter();
            bool exported = exporter.ExportFileBase(path, portal, false, new IFCExportCreationArgs(IFCVersion.IFC4, IFCLOD.LOD2, IFCLOD.LOD2, units, null, null));
            timer.Stop();

            Assert.True(exported);
            Assert.Empty(exporter.ErrorMessages);
            string text = File.ReadAllText(path);
            File.Delete(path);
            return text;
        }
    }
}
