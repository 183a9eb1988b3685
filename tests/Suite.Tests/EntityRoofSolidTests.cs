using System.Linq;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    // Part 127 (EntityRoofSolid.dll): a roof solid carries loads on its top through the support it
    // hands out.
    public class EntityRoofSolidTests
    {
        [Fact]
        public void RoofSolidSupportsLoadsOnItsSlopedTop()
        {
            // A beam rising from 100 to 148 over 96 in plan, 4 wide.
            var edge = new LineSeg3D(new Point3D(0, 0, 100), new Point3D(96, 0, 148));
            var plan = new PolygonN(new FPoint(0, -2), new FPoint(96, -2), new FPoint(96, 2), new FPoint(0, 2));
            var beam = new RoofSolid("RB1", new RoofBeamProperties(), edge, plan) { DesignTag = "B1" };

            ILoadSupport support = ((IAllowLoad)beam).LoadSupportingObjects.Single();

            Assert.Equal(124f, support.GetLoadZValue(new FPoint(48, 1), true), 3);
            Assert.Equal(0f, support.GetLoadZValue(new FPoint(48, 10), true));
            Assert.Equal(148f, ((RoofSolid)support.SupportingEntity).TopHeight);
            Assert.Equal("RB1(B1)", support.SupportName);
            Assert.True(support.SupportsLoadOrientation(LoadOrientations.ProjectedOnPanel));
            Assert.False(support.CanBeMerged(out float height));
            Assert.Equal(148f, height);
        }
    }
}
