using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.ModeledTruss;
using Xunit;

namespace Suite.Tests
{
    // Part 202 (EntityTruss.dll): a roof truss built from its chord planes, its span and overhangs,
    // its strutting at an end, and the attic room cut into it.
    public class EntityTrussTests
    {
        // The truss manager that places a truss (its plan lines, 1 apart, along x) is in no part; this
        // places it as that manager does before the truss is built.
        internal sealed class PlacedRoofTruss : RoofTrussEntity
        {
            public PlacedRoofTruss(float length)
            {
                tLineA = new LineSeg(new FPoint(0, 0), new FPoint(length, 0));
                tLineB = new LineSeg(new FPoint(0, 1), new FPoint(length, 1));
                tLineC = new LineSeg(new FPoint(0, 0.5f), new FPoint(length, 0.5f));
                DesignDataCache = new TrussDesignDataCache();
                // New truss properties take their defaults from the materials database (the drop top
                // outlooker's depth), which is not here: the truss gets properties with no values set
                // (no edge, no bottom chord tributary width).
                Properties = (TrussProperties)FormatterServices.GetUninitializedObject(typeof(TrussProperties));
            }

            public TrussDesignDataCache Cache => (TrussDesignDataCache)DesignDataCache;
        }

        private static float Mm(float mm) => UnitsFactory.DefaultInstance.DistanceToInternal(mm, Units.LengthUnits.mm);

        // A common truss 96 long: heels 10 high, peak 40 at the middle; bottom chord at 0.
        private static PlacedRoofTruss CommonTruss()
        {
            var truss = new PlacedRoofTruss(96);
            truss.TCPlanes.Add(new TrussPlane(new Plane3D(new Point3D(0, 0, 10), new Point3D(0, 1, 10), new Point3D(48, 0, 40))));
            truss.TCPlanes.Add(new TrussPlane(new Plane3D(new Point3D(96, 0, 10), new Point3D(96, 1, 10), new Point3D(48, 0, 40))));
            truss.BCPlanes.Add(new TrussPlane(new Plane3D(0, 0, 1, 0)));
            return truss;
        }

        [Fact]
        public void RebuildingATrussLaysItsChordsOnItsPlanes()
        {
            var truss = CommonTruss();

            Assert.True(truss.ReBuildTruss());

            Assert.Equal(new[] { 0f, 48f, 96f }, truss.TCPoints.Cast<Point3D>().Select(p => (float)System.Math.Round(p.X, 3)));
            Assert.Equal(new[] { 10f, 40f, 10f }, truss.TCPoints.Cast<Point3D>().Select(p => (float)System.Math.Round(p.Z, 3)));
            Assert.Equal(2, truss.BCPoints.Count);
            Assert.Equal(10f, truss.LeftHeelHeight(), 3);
            Assert.Equal(10f, truss.RightHeelHeight(), 3);
            Assert.Equal(96f, truss.Span(true), 3);
            // The chord segment of each plane runs from the heel to the peak.
            Assert.Equal(40f, truss.TCPlanes[0].ChordSegment.EndPoint.Z, 3);
            // The design hears that the truss's profile changed.
            Assert.Equal(ModeledTrussChangeType.TrussProfile, truss.Cache.UpdateNotifications[truss]);
            Assert.False(truss.TrussNeedsRebuild);
        }

        [Fact]
        public void ATrussWithoutChordPlanesIsNotBuilt()
        {
            var truss = new PlacedRoofTruss(96);
            RoofTrussEntity.MostRecentTrussBuildInformation.Reset();

            Assert.False(truss.ReBuildTruss());
            Assert.True(RoofTrussEntity.MostRecentTrussBuildInformation.HasBuildFailed);
            Assert.Empty(truss.TCPoints);
        }

        [Fact]
        public void SpanAndOverhangsComeFromTheChords()
        {
            // The top chord runs 12 past the bottom chord at each end.
            var truss = new PlacedRoofTruss(96);
            truss.TCPoints.Add(new Point3D(-12, 0.5f, 6));
            truss.TCPoints.Add(new Point3D(48, 0.5f, 40));
            truss.TCPoints.Add(new Point3D(108, 0.5f, 6));
            truss.BCPoints.Add(new Point3D(0, 0.5f, 0));
            truss.BCPoints.Add(new Point3D(96, 0.5f, 0));
            truss.TopLeftHeel = new Point3D(0, 0.5f, 10);

            Assert.Equal(120f, truss.Span(true), 3);
            Assert.Equal(96f, truss.Span(false), 3);
            Assert.Equal(12f, truss.LeftOH(false), 3);
            Assert.False(truss.IsFlatRoofTruss());
        }

        [Fact]
        public void ATrussIsAsHighAsItsHigherTopHeel()
        {
            // A mono truss whose high top heel stands above every chord point.
            var truss = new PlacedRoofTruss(96);
            truss.TCPoints.Add(new Point3D(0, 0.5f, 10));
            truss.TCPoints.Add(new Point3D(96, 0.5f, 40));
            truss.BCPoints.Add(new Point3D(0, 0.5f, 0));
            truss.BCPoints.Add(new Point3D(96, 0.5f, 0));
            truss.TopLeftHeel = new Point3D(0, 0.5f, 10);
            truss.TopRightHeel = new Point3D(96, 0.5f, 44);
            truss.BottomLeftHeel = new Point3D(0, 0.5f, 0);
            truss.BottomRightHeel = new Point3D(96, 0.5f, 0);

            Assert.Equal(44f, truss.Height(), 3);
        }

        [Fact]
        public void AnEndIsStruttedOnlyWithinTheOverhangLimits()
        {
            var truss = CommonTruss();
            truss.ReBuildTruss();

            // 1000 mm is more than a common truss's 950 mm limit; a hip truss's is 1350 mm.
            Assert.False(truss.StrutGeneralTruss(HitTestDetail.End.Start, false, false, true, Mm(1000)));
            Assert.Equal(StrutType.NO_STRUT, truss.LeftStrutType);
            Assert.True(truss.StrutGeneralTruss(HitTestDetail.End.Start, false, true, true, Mm(1000)));
            Assert.Equal(StrutType.AUTOMATIC_STRUT, truss.LeftStrutType);

            // Less than 350 mm is no overhang to strut, unless only the backspan supports the truss.
            Assert.False(truss.StrutGeneralTruss(HitTestDetail.End.End, false, false, false, Mm(300)));
            Assert.True(truss.StrutGeneralTruss(HitTestDetail.End.End, true, false, false, Mm(300)));
            Assert.Equal(StrutType.MANUAL_STRUT, truss.RightStrutType);

            // Taking a strut off by hand: an automatic one stays off, a manual one is just gone.
            Assert.False(truss.ManualStrut(HitTestDetail.End.Start));
            Assert.Equal(StrutType.FORCE_NO_STRUT, truss.LeftStrutType);
            Assert.True(truss.ManualStrut(HitTestDetail.End.Start));
            Assert.False(truss.ManualStrut(HitTestDetail.End.End));
            Assert.Equal(StrutType.NO_STRUT, truss.RightStrutType);
        }

        [Fact]
        public void AnEndHigherThanTheOtherIsNotStrutted()
        {
            var truss = new PlacedRoofTruss(96);
            truss.TCPlanes.Add(new TrussPlane(new Plane3D(new Point3D(0, 0, 10), new Point3D(0, 1, 10), new Point3D(96, 0, 40))));
            truss.BCPlanes.Add(new TrussPlane(new Plane3D(0, 0, 1, 0)));
            truss.ReBuildTruss();

            Assert.False(truss.StrutGeneralTruss(HitTestDetail.End.End, false, false, true, Mm(600)));
            Assert.True(truss.StrutGeneralTruss(HitTestDetail.End.Start, false, false, true, Mm(600)));
        }

        [Fact]
        public void TheAtticOutlineGivesItsFloorWallsAndCeiling()
        {
            var hole = new[] { new FPoint(0, 0), new FPoint(0, 8), new FPoint(12, 8), new FPoint(12, 0) };
            var attic = new AtticProfileData(hole, 1, AtticInfo.FloorMember.Trusses, 0, 0, 0, 0, 0, null, null, 0, default, null, default, null);

            Assert.Equal(new FPoint(0, 0), attic.GetFloorSegWithDecking().StartPoint, FPointEqualityComparer.Instance);
            Assert.Equal(new FPoint(12, 0), attic.GetFloorSegWithDecking().EndPoint, FPointEqualityComparer.Instance);
            Assert.Equal(new FPoint(0, 8), attic.GetLeftWallSegWithFloorDecking().EndPoint, FPointEqualityComparer.Instance);
            // The walls stand on the decking's underside, one below the floor.
            Assert.Equal(-1f, attic.GetLeftWallSegWithoutDecking().StartPoint.Y, 3);
            Assert.Single(attic.GetCeilingsSegments());
            Assert.False(attic.HasContinuousBottomChord);

            Assert.True(AtticProfileDataComparer.Instance.Equals(attic, new AtticProfileData(attic)));
            var reversed = new AtticProfileData(hole.Reverse().ToArray(), 1, AtticInfo.FloorMember.Trusses, 0, 0, 0, 0, 0, null, null, 0, default, null, default, null);
            Assert.False(AtticProfileDataComparer.Instance.Equals(attic, reversed));
            Assert.False(AtticProfileDataComparer.Instance.Equals(attic, null));
        }
    }
}
