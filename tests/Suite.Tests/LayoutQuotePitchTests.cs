using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LayoutOneQuoteRenreRio;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The layout quote mirror (part 207) saving into the folder the user picks in its dialog: a row
    /// per truss with its top chord pitch as rise over 12.
    /// </summary>
    public class LayoutQuotePitchTests
    {
        // A common truss 96 long with heels 10 high and its top chord at rise/12.
        static RoofTrussEntity Truss(string label, float rise)
        {
            var truss = new EntityTrussTests.PlacedRoofTruss(96);
            var peak = new Point3D(48, 0, 10 + 4 * rise);
            truss.TCPlanes.Add(new TrussPlane(new Plane3D(new Point3D(0, 0, 10), new Point3D(0, 1, 10), peak)));
            truss.TCPlanes.Add(new TrussPlane(new Plane3D(new Point3D(96, 0, 10), new Point3D(96, 1, 10), peak)));
            truss.BCPlanes.Add(new TrussPlane(new Plane3D(0, 0, 1, 0)));
            Assert.True(truss.ReBuildTruss());
            truss.Label = LayoutOneQuoteRenreRioTests.Fake.Of<ILabel>(new Dictionary<string, object> { ["Text"] = label });
            return truss;
        }

        [Fact]
        public void TheQuoteOfThreeTrussesIsWrittenInTheChosenFolderWithTheirPitches()
        {
            var trusses = new EntityCollection();
            trusses.Add(new IEntity[] { Truss("T1", 4), Truss("T2", 6), Truss("T3", 8) });
            string root = Path.Combine(Path.GetTempPath(), "LayoutQuote" + Guid.NewGuid().ToString("N"));
            string chosen = Path.Combine(root, "Quotes");
            Directory.CreateDirectory(chosen);
            var job = LayoutOneQuoteRenreRioTests.Fake.Of<IJob>(new Dictionary<string, object> { ["GetAllEntitiesOfType"] = trusses });
            var portal = LayoutOneQuoteRenreRioTests.Fake.Of<IJobPortalEx>(new Dictionary<string, object>
            {
                ["Job"] = job, ["Name"] = "Lot9.mmdl", ["FullName"] = Path.Combine(root, "Lot9.mmdl"), ["Units"] = UnitsFactory.DefaultInstance,
            });

            using (var timer = new Timer { Interval = 50 })
            {
                // The user types the chosen folder before the suggested name in the save dialog (another
                // test's window may still be open), and saves.
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(form => Controls(form).Any(c => c.Text == "Lot9.dat")).ToList())
                    {
                        Control name = Controls(form).First(c => c.Text == "Lot9.dat");
                        name.Text = Path.Combine(chosen, name.Text);
                        Controls(form).OfType<Button>().First(b => b.Text.Replace("&", "") == "Save").PerformClick();
                    }
                };
                timer.Start();
                new LayoutOneQuoteMirror().DoMirror(portal);
            }

            // Each row: plies, count, span, top and bottom chord pitch, ..., label.
            var pitches = File.ReadAllLines(Path.Combine(chosen, "Lot9.dat")).Select(row => row.Split(','))
                .ToDictionary(cells => cells.Last(), cells => cells[3].Trim());
            Directory.Delete(root, true);
            Assert.Equal(new Dictionary<string, string> { ["T1"] = "4.000", ["T2"] = "6.000", ["T3"] = "8.000" }, pitches);
        }

        static IEnumerable<Control> Controls(Control parent)
            => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
    }
}
