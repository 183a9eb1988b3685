using LormeNix.ConnectionDesign.Engine;
using LormeNix.ConnectionDesign.Utilities.Trusses;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using Xunit;
using ConnectionType = LormeNix.ConnectionDesign.Objects.ConnectionType;
using ExternalConnectionType = LormeNix.Defaults.ExternalConnectionType;

namespace Suite.Tests
{
    // Part 108: the truss side of the connection design.
    public class ConnectionDesignTrussesTests
    {
        public ConnectionDesignTrussesTests()
        {
            // The TPI limits (3 in, 400 and 800 lbf) are read in inches and pounds.
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
        }

        private static TpiCalculatorHSE GirderCheck(float distFromChordEnd, bool nearBearing = false)
        {
            // A 10 in girder chord, 1.5 in thick, Fv 100 psi, a fixing 8 in deep, 1000 lbf hanging.
            var tpi = new TpiCalculatorHSE();
            tpi.GirderChordDepthUS(1f, -1000f, 8f, true, new Point2D(0, 0), 10f, 1.5f, 100f, distFromChordEnd, nearBearing, false);
            return tpi;
        }

        [Fact]
        public void GirderTpiRuleScalesTheCapacityNearTheChordEnd()
        {
            // 5 d or more from the end: x = 1 - 100 * 2 * 12 / 3000 = 0.2, and y = 3 > 5 * sqrt(0.2).
            var far = GirderCheck(50f);
            Assert.Equal(TpiCalculatorHSE.Situation.p_GT_800, far.situation);
            Assert.Equal(0.2f, far.x, 4);
            Assert.True(far.success);

            // Nearer the end the capacity is scaled by (de/d)^2: x = 1 - 0.8 * 0.64, and y = 3 < 5 * sqrt(x).
            var near = GirderCheck(49f);
            Assert.Equal(TpiCalculatorHSE.Situation.p_GT_400, near.situation);
            Assert.Equal(0.488f, near.x, 4);
            Assert.False(near.success);

            // A connection near a supporting bearing is not checked.
            var atBearing = GirderCheck(49f, nearBearing: true);
            Assert.Equal(TpiCalculatorHSE.Situation.IsConnectionNearSupportingBearing, atBearing.situation);
            Assert.True(atBearing.success);
        }

        [Fact]
        public void ExternalConnectionTypesMapToTheDesignConnectionTypes()
        {
            Assert.Equal(ConnectionType.Standard, ConnectionDesignUtils.GetConnectionType(ExternalConnectionType.External));
            Assert.Equal(ConnectionType.Multi, ConnectionDesignUtils.GetConnectionType(ExternalConnectionType.Multi));
            // A type with no mapping gives -1, which callers check for.
            Assert.Equal(-1, (int)ConnectionDesignUtils.GetConnectionType(ExternalConnectionType.Butt));
        }

        [Fact]
        public void AProjectedSideForceKeepsNoneOfTheForceItCameFrom()
        {
            // A left force of 100 on a truss at 30 degrees becomes 86.6 right and 50 back; at 90
            // degrees it becomes 100 back. The left force is gone both times.
            var at30 = new LormeNix.ConnectionDesign.Objects.EngineeredLoad { ForceLeft = 100f };
            ConnectionDesignUtils.ProjectForcesIntoSupportingCoordinateSystem(at30, 30f);
            Assert.Equal(0f, at30.ForceLeft.Value);
            Assert.Equal(86.603f, at30.ForceRight.Value, 3);
            Assert.Equal(50f, at30.ForceBack.Value, 3);

            var at90 = new LormeNix.ConnectionDesign.Objects.EngineeredLoad { ForceLeft = 100f };
            ConnectionDesignUtils.ProjectForcesIntoSupportingCoordinateSystem(at90, 90f);
            Assert.Equal(0f, at90.ForceLeft.Value);
            Assert.Equal(100f, at90.ForceBack.Value, 3);
        }
    }
}
