using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Bearings;
using LormeNix.Geometry;
using LormeNix.Settings;
using LormeNix.Truss;
using LormeNix.TrussBase;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Truss model (part 168): two trusses' chord profiles are compared segment by segment, to a
    /// sixteenth of an inch, forward or against a mirrored truss.
    /// </summary>
    public class TrussModelTests
    {
        private static List<Point2D> Profile(params float[] xy)
        {
            var points = new List<Point2D>();
            for (int i = 0; i < xy.Length; i += 2)
                points.Add(new Point2D(xy[i], xy[i + 1]));
            return points;
        }

        [Fact]
        public void ChordProfilesMatchWithinASixteenthButNotRisesOfOppositeSign()
        {
            var peak = Profile(0, 0, 60, 30, 120, 0);

            Assert.True(StructureGeometry.IsChordProfileSame(peak, Profile(0, 0, 60, 30.05f, 120, 0), false, true));
            Assert.False(StructureGeometry.IsChordProfileSame(peak, Profile(0, 0, 60, 30.1f, 120, 0), false, true));
            Assert.False(StructureGeometry.IsChordProfileSame(peak, Profile(0, 0, 60, -30, 120, 0), false, true));
        }

        [Fact]
        public void AMirroredChordMatchesOnlyBackwardsAndOtherPointCountsNever()
        {
            var left = Profile(0, 0, 40, 20, 120, 0);
            var mirrored = Profile(0, 0, 80, 20, 120, 0);

            Assert.False(StructureGeometry.IsChordProfileSame(left, mirrored, false, true));
            Assert.True(StructureGeometry.IsChordProfileSame(left, mirrored, false, false));
            Assert.False(StructureGeometry.IsChordProfileSame(left, Profile(0, 0, 40, 20, 80, 10, 120, 0), false, true));
        }

        private static Truss NewTruss(string name)
        {
            // As the truss file tests make one: in the viewer, whose materials need no server.
            ApplicationSettings.IsViewerApplication = true;
            try
            {
                return TrussReaderWriterTests.NewTruss(name);
            }
            finally
            {
                ApplicationSettings.IsViewerApplication = false;
            }
        }

        [Fact]
        public void ATrussListCopiedThroughItsInterfaceHoldsItsTrusses()
        {
            var trusses = new MDSMTrussList { NewTruss("T01"), NewTruss("G02") };

            // A list made from an ICollection<T> (as ToList makes it) is filled through CopyTo.
            var copy = new List<ITruss>((ITrussList)trusses);

            Assert.Equal(trusses.Cast<ITruss>(), copy);
        }

        [Fact]
        public void ARemovedLastMemberLeavesTheMemberChain()
        {
            var members = NewTruss("T01").Pieces.Members;
            var web = members.GetMember("W1");

            members.Remove(web);

            Assert.Null(members.GetMember("W1"));
            Assert.Equal("B1", members.LastMember.InternalLabel);
        }

        [Fact]
        public void TwoEqualDesignConditionsWithoutLoadingOptionsShareOneEntry()
        {
            DesignCondition Condition() => new DesignCondition(new StructureLoads(), 24, "T01", false, new BearingCollection(),
                new List<StandaloneBearingData>(), null, new StructureTrussConnections(), null);
            var conditions = new DesignConditionsManager();
            Guid first = Guid.NewGuid(), second = Guid.NewGuid();

            conditions.AddCondition(Condition(), first);
            conditions.AddCondition(Condition(), second);

            Assert.Single(conditions.Conditions);
            Assert.Equal(new[] { first, second }, conditions.IdsForCondition(conditions.CurrentCondition));
        }

        private static StructureBearing Bearing(float startX, float startY, float endX, float endY)
        {
            var start = new Point2D(startX, startY);
            var end = new Point2D(endX, endY);
            return new StructureBearing(start, end, start, end, default(LormeNix.ModeledTruss.TrussConnectionChordType),
                default(LormeNix.ModeledTruss.SupportType), default(LormeNix.ModeledTruss.SnapDirection), default(LormeNix.ModeledTruss.SupportingEntityType),
                System.Guid.Empty, "", new System.Guid[0], new float[0], false, false);
        }

        [Fact]
        public void ASupportWhoseEndMovesInBothDirectionsIsNotTheSame()
        {
            // The suite sets its internal units at start; the location tolerance is held in them.
            if (LormeNix.Foundation.Units.UnitsAPI.Instance.InternalUnits == null)
                LormeNix.Foundation.Units.UnitsAPI.Instance.SetInternalUnits(LormeNix.Foundation.Units.InternalUnits.Imperial);
            var bearings = new StructureBearings { Bearings = new List<StructureBearing> { Bearing(0, 0, 4, 0) } };
            var moved = new StructureInformation { StructureGeometry = new StructureGeometry() };
            moved.StructureBearings.Bearings.Add(Bearing(0, 0, 10, 6));

            Assert.False(bearings.AreSame(moved, new Point2D(0, 0), false));
            Assert.False(bearings.IsStructurallySame(moved, new Point2D(0, 0), false));
        }

        [Fact]
        public void LoadsPairEachValueAndLocationOnce()
        {
            Point2D[] span = { new Point2D(0, 0), new Point2D(10, 0) };
            var tapered = new StructureLoad { Load = new[] { 5f, 2f }, Location = span };

            Assert.True(tapered.AreSame(new StructureLoad { Load = new[] { 2f, 5f }, Location = span }));
            Assert.False(tapered.AreSame(new StructureLoad { Load = new[] { 5f, 5f }, Location = span }));
            Assert.False(tapered.AreSame(new StructureLoad { Load = new[] { 5f, 2f }, Location = new[] { span[0], span[0] } }));
        }
    }
}
