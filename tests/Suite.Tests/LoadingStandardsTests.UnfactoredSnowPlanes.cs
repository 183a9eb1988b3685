using System.Collections.Generic;
using System.Linq;
using Daldaren.LoadingStandards.UnfactoredSnow;
using Daldaren.ServiceInterfaces;
using Xunit;

namespace Suite.Tests
{
    public sealed partial class LoadingStandardsTests
    {
        // The planes of a roof carry the same unfactored snow value; each one's pressure acts on its own plane.
        [Fact]
        public void EachUnfactoredSnowZonesPressureActsOnItsOwnPlane()
        {
            var envelope = new BuildingEnvelope(new StructuralSize(), new IRoofEnvelopePolygon[] { new RoofPlane(Roof(20)), new RoofPlane(Roof(30)) });
            List<SnowZoneEntity> zones = new UnfactoredSnowZoneFactory(30).CreateZones(envelope).ToList();

            Assert.Equal(2, zones.Count);
            foreach (SnowZoneEntity zone in zones)
            {
                IPressureZoneDivision division = zone.PressureCases.Single().GetPressureZoneDivisions().Single();
                Assert.Same(division.Polygon, division.GetPressures().Single().PressureGeometry.Poly3D);
            }
        }
    }
}
