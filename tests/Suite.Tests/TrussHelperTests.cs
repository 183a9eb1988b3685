using System.IO;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.Parts;
using LormeNix.TrussHelper;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Truss helper (part 188): the factory loads its helpers from LormeNix.TrussHelper.*.dll
    /// plug-ins in the AddIns folder, where part 189's North American helper is copied.
    /// </summary>
    public class TrussHelperTests
    {
        [Fact]
        public void FactoryFindsTheNorthAmericanHelperAsTheIntegratedOne()
        {
            ITrussHelper integrated = TrussHelperFactory.CreateTrussHelper(true);

            // Loaded from bin/AddIns/, so compared by name rather than by type.
            Assert.NotNull(integrated);
            Assert.Equal("LormeNix.TrussHelper.NorthAmericaPlugin.TrussHelper", integrated.GetType().FullName);
            Assert.Equal("LormeNix.TrussHelper.NorthAmericaPlugin", integrated.GetType().Assembly.GetName().Name);
            // The helper does not support non-integrated design, so there is no such helper.
            Assert.Null(TrussHelperFactory.CreateTrussHelper(false));
            // The scan runs once: a second request gives the same helper.
            Assert.Same(integrated, TrussHelperFactory.CreateTrussHelper(true));
        }

        [Fact]
        public void RemovingTheDesignConnectionClearsPathsAndKeepsTheFileLines()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "T01\r\nROOF BASICS\r\n1 2 3 4 5 6 7 8 9 0 1\r\nPath=C:\\Jobs\\T01.dsn\r\nEND\r\n");

                Assert.True(TrussHelperFactory.CreateTrussHelper(true).RemoveDesignConnection(file));
                Assert.Equal("T01\r\nROOF BASICS\r\n1 2 3 4 5 6 7 8 9 8 1\r\nPath=\r\nEND\r\n", File.ReadAllText(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ABlockStandingOnAChordBetweenItsCornersOverlapsIt()
        {
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            var chord = new TrussMember { Exist = true };
            var block = new TrussMember { Exist = true };
            chord.Polygon.AddRange(new[] { new Point2D(0, 0), new Point2D(240, 0), new Point2D(240, 3.5f), new Point2D(0, 3.5f) });
            block.Polygon.AddRange(new[] { new Point2D(100, 3.5f), new Point2D(110, 3.5f), new Point2D(110, 10), new Point2D(100, 10) });

            Assert.True(TrussHelperFactory.CreateTrussHelper(true).DoMembersOverlap(chord, block, out _));
        }
    }
}
