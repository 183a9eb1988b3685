using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Analogs;
using LormeNix.Bearings;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss;
using Xunit;

namespace Suite.Tests
{
    // Part 072 (LormeNix.Bearings.dll): a truss's bearing, placed by the designer or filled from the
    // modelled support, and handed on as plain bearing data.
    public class BearingTests
    {
        public BearingTests()
        {
            // A bearing's defaults and angles are in internal units; lengths here are inches.
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
        }

        // A support of the model as the truss hands it to a bearing (part 168's structure bearing).
        private sealed class ModelledSupport : IMemberBearing
        {
            public string ConnectingEntityName => "Wall 1";
            public Point2D Start { get; set; }
            public Point2D End { get; set; }
            public Point2D ContactStart => Start;
            public Point2D ContactEnd => End;
            public IEnumerable<Guid> ConnectingEntityIds => Enumerable.Empty<Guid>();
            public SupportType SupportType { get; set; }
            public SnapDirection SnapDirection { get; set; }
            public SupportingEntityType SupportingEntityType { get; set; }
            public Guid ID => Guid.Empty;
            public bool IsReleasedBearing => false;
            public bool IsReleasedAtWall => false;
        }

        private static float Degrees(float degrees)
        {
            return UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(degrees, AngleMeasurementUnit.Degrees);
        }

        [Fact]
        public void A_placed_bearing_bears_over_its_size_and_joins_the_truss_bearings()
        {
            var bearing = new Bearing(10, 4, 2, BearingFixity.Continuous, BearingLocation.Right);
            bearing.Point = new Point2D(10, 5);

            Assert.Equal(4f, bearing.ContactLength);
            var outline = bearing.BearingRectF(1);
            Assert.Equal(new[] { 9f, 6f, 6f, 4f }, new[] { outline.X, outline.Y, outline.Width, outline.Height });

            IBearingCollection bearings = new BearingCollection { bearing };
            Assert.Same(bearing, bearings.Single());
            Assert.True(bearings.Remove(bearing));
            Assert.False(bearings.Remove(bearing));
        }

        [Fact]
        public void A_bearing_is_handed_on_as_plain_data_around_its_point()
        {
            var bearing = new Bearing(10, 3.5f, 2, BearingFixity.Uplift, BearingLocation.Middle, BearingSymbol.SymbolSteel);
            bearing.SnapDir = BearingSnapDir.BRG_SNAP_X_POS;

            StandaloneBearingData data = bearing.StandaloneBearingData();

            Assert.Equal(new[] { 8.25f, 11.75f }, new[] { data.Start.X, data.End.X });
            Assert.Equal(Justification.Center, data.Justification);
            Assert.Equal(SupportType.Uplift, data.SupportType);
            Assert.Equal(SnapDirection.Right, data.SnapDirection);
            Assert.Equal(SupportingEntityType.Steel, data.SupportingEntityType);

            // A left bearing starts at its point; kinds with no counterpart fall back.
            data = new Bearing(10, 3.5f, 2, BearingFixity.Fixed, BearingLocation.Left, BearingSymbol.Plate).StandaloneBearingData();
            Assert.Equal(new[] { 10f, 13.5f }, new[] { data.Start.X, data.End.X });
            Assert.Equal(SupportType.ContinuousBearing, data.SupportType);
            Assert.Equal(SupportingEntityType.Wood, data.SupportingEntityType);
        }

        [Fact]
        public void A_bearing_filled_from_a_modelled_support_is_centred_on_it_and_nudged_to_its_snap_side()
        {
            var support = new ModelledSupport
            {
                Start = new Point2D(100, 0),
                End = new Point2D(103.5f, 0),
                SupportType = SupportType.Outrigger,
                SnapDirection = SnapDirection.Left,
                SupportingEntityType = SupportingEntityType.Hanger
            };
            var bearing = new Bearing();
            bearing.FillFromIMemberBearing(support, TrussConnectionChordType.TopChord);

            Assert.Equal(101.75f - Tolerance.Distance, bearing.Point.X, 4);
            Assert.Equal(BearingLocation.Middle, bearing.Location);
            Assert.Equal(3.5f, bearing.Size);
            Assert.Equal(BearingSnapDir.BRG_SNAP_X_NEG, bearing.SnapDir);
            Assert.Equal((int)AttachedEdge.Top, bearing.SnapToMbrType);
            Assert.Equal(BearingFixity.Outrigger, bearing.FixityType);
            Assert.Equal(BearingSymbol.Hanger, bearing.SymbolType);
            Assert.True(bearing.UserModified);

            // A support of no width is a jack stud, whatever it came in as.
            support.End = support.Start;
            bearing.FillFromIMemberBearing(support, TrussConnectionChordType.BottomChord);
            Assert.Equal(BearingSymbol.SymbolJackStud, bearing.SymbolType);
            Assert.Equal((int)AttachedEdge.Bottom, bearing.SnapToMbrType);
        }

        [Fact]
        public void The_connection_angle_is_ninety_degrees_until_one_angle_or_a_manual_one_is_given()
        {
            var bearing = new Bearing();
            Assert.Equal(Degrees(90), bearing.ConnectionAngle, 4);

            bearing.CloneAndSetConnectionAngles(new[] { Degrees(30), Degrees(45) });
            Assert.Equal(Degrees(90), bearing.ConnectionAngle, 4);
            bearing.CloneAndSetConnectionAngles(new[] { Degrees(120) });
            Assert.Equal(Degrees(120), bearing.ConnectionAngle, 4);
            // Folded into 0 to 90 degrees against the wall.
            Assert.Equal(Degrees(60), bearing.EquivalentAcuteBearingWallAngle, 4);

            bearing.ConnectionAngle = Degrees(200);
            Assert.Equal(Degrees(20), bearing.EquivalentAcuteBearingWallAngle, 4);
            // A negative value brings back the angle taken from the connection angles.
            bearing.ConnectionAngle = -1;
            Assert.Equal(Degrees(120), bearing.ConnectionAngle, 4);
        }

        [Fact]
        public void The_bearing_takes_its_id_and_label_from_the_analog_joint_it_links_to()
        {
            var bearing = new Bearing();
            Assert.Equal(string.Empty, bearing.BearingID);

            bearing.vpFromJoint = new ConnectionJoint { joint2 = new Joint2 { iID = 5 } };
            Assert.Equal("5", bearing.BearingID);
            Assert.Equal("5", bearing.BearingLabel);
        }

        [Fact]
        public void A_bearing_with_connecting_entities_differs_from_one_without()
        {
            var connected = new Bearing(10, 4, 2, BearingFixity.Continuous, BearingLocation.Right) { ConnectingEntityIDs = new[] { Guid.NewGuid() } };
            var unconnected = new Bearing(10, 4, 2, BearingFixity.Continuous, BearingLocation.Right);

            Assert.False(connected.Equals(unconnected));
        }

        [Fact]
        public void The_material_choice_maps_to_its_text_and_back()
        {
            string userDefined = Bearing.MapBearingMaterialChoiceTypeEnumToString(BearingMaterialChoiceTypeEnum.UserDefined);

            Assert.Equal("User Defined", userDefined);
            Assert.Equal(BearingMaterialChoiceTypeEnum.UserDefined, Bearing.MapBearingMaterialChoiceTypeStringToEnum(userDefined));
            Assert.Equal(BearingMaterialChoiceTypeEnum.NoChoice, Bearing.MapBearingMaterialChoiceTypeStringToEnum(""));
            Assert.Equal(BearingMaterialChoiceTypeEnum.BetterMaterial, Bearing.MapBearingMaterialChoiceTypeStringToEnum("Same As Truss Or Better"));
        }
    }
}
