using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Lormenix.Design;
using LormeNix.Engineering.BuildingCode.ASCE;
using LormeNix.Foundation.Units;
using LormeNix.LoadingDefinitions;
using Xunit;

namespace Suite.Tests
{
    // Part 087: the non-modelled beams and joists, with the member problem the engineering makes
    // for them (part 107) and the supports placed on them by hand.
    public class NonModeledSolidTests
    {
        public NonModeledSolidTests()
        {
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            // The suite's units with their tolerances, as the program makes them at its start.
            GC.KeepAlive(Daldaren.Shared.UnitsFactory.DefaultInstance);
        }

        // A selection of one inventory material of that size. The material database (its consider
        // lists, keyed by ids from the suite's string table) is not here, so the selection is put
        // together from its parts.
        internal static DesignMaterialSelection Material(float width, float depth)
        {
            var material = (InventoryMaterial)FormatterServices.GetUninitializedObject(typeof(InventoryMaterial));
            Set(material, "actualWidth", width);
            Set(material, "actualDepth", depth);
            var spacing = (SpacingDesignSelection)FormatterServices.GetUninitializedObject(typeof(SpacingDesignSelection));
            Set(spacing, "_material", material);
            var selection = (DesignMaterialSelection)FormatterServices.GetUninitializedObject(typeof(DesignMaterialSelection));
            Set(selection, "_spacingDesignSelection", spacing);
            return selection;
        }

        static void Set(object target, string field, object value)
            => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        // A 2-ply 1.75 x 11.875 in beam, 10 ft long in plan, overhanging its left support by 1 ft
        // (lengths are held in feet).
        static NonModeledBeam Beam(bool decked = false)
        {
            var beam = new NonModeledBeam(new NonModeledBeamProperties
            {
                Label = "B1",
                HorizontalLength = 10,
                MemberLength = 10,
                Plies = 2,
                Overhang = 1,
                IncludeDeckingMaterial = decked,
                MaterialSelection = Material(1.75f / 12, 11.875f / 12),
            });
            beam.Parent = EngineeringProcessTests.Fake<IEntityParent>.Of(new Dictionary<string, object> { ["EntityChanged"] = null });
            return beam;
        }

        [Fact]
        public void Default_supports_bear_at_the_overhang_and_the_right_end_and_brace_the_beam_between_them()
        {
            NonModeledBeam beam = Beam();

            beam.CreateDefaultManualSupports();
            beam.CreateDefaultManualSupports();

            var supports = beam.MPHorizontal.GetSupports().Cast<IUnlinkedSolidMemberConnection>().ToList();
            Assert.Equal(2, supports.Count);
            const float width = 3.5f / 12;
            Assert.Equal(new[] { 1f, 1 + width }, new[] { supports[0].GetBegPoint().X, supports[0].GetEndPoint().X });
            Assert.Equal(new[] { 10 - width, 10f }, new[] { supports[1].GetBegPoint().X, supports[1].GetEndPoint().X });
            Assert.Equal(width * 3.5f / 12, supports[0].ConnectionArea, 5);
            Assert.Equal(ProblemStatus.ENGINEER_NOT_RUN, ((IDesignTag)beam).DesignStatus);
            // Unbraced between the supports; the 1 ft overhang is shorter.
            Assert.Equal(9 - 2 * width, beam.UnbracedTopLength, 4);
            Assert.Equal(DesignEngineMemberType.FloorBeamUnrestrained, beam.DesignEngineMemberType);
        }

        [Fact]
        public void A_decked_beam_is_braced_along_its_top_and_designed_as_restrained()
        {
            NonModeledBeam beam = Beam(decked: true);

            Assert.Equal(0f, beam.UnbracedTopLength);
            Assert.True(beam.MPHorizontal.LaterallyRestrained);
            Assert.Equal(DesignEngineMemberType.FloorChannel, beam.DesignEngineMemberType);
        }

        [Fact]
        public void Floor_joist_system_loads_spread_the_floor_pressure_over_the_spacing_and_replace_the_old_ones()
        {
            var joist = new NonModeledFloorJoist(new NonModeledFloorJoistProperties
            {
                Label = "J1",
                HorizontalLength = 144,
                MemberLength = 144,
                Plies = 1,
                Spacing = 16,
                FloorLiveLoad = 2,
                FloorDeadLoad = 1,
                MaterialSelection = Material(1.5f, 9.25f),
            });
            var user = new DistLoad(-5, -5, new Point3D(10, 0, 0), new Point3D(20, 0, 0), LoadCaseComponent.Dead, LoadOrigin.ExternalInput);
            joist.MPHorizontal.AddLoad(user);

            joist.RecreateSystemLoad();
            joist.RecreateSystemLoad();

            var loads = joist.MPHorizontal.GetLoads().Cast<DistLoad>().ToList();
            Assert.Equal(3, loads.Count);
            Assert.Same(user, loads[0]);
            var live = loads.Single(l => l.Origin == LoadOrigin.Corporate && l.TypeOfLoad == LoadCaseComponent.Lv);
            var dead = loads.Single(l => l.Origin == LoadOrigin.Corporate && l.TypeOfLoad == LoadCaseComponent.Ld);
            Assert.Equal(new[] { -32f, -32f, -16f, -16f }, new[] { live.BegMagnitude, live.EndMagnitude, dead.BegMagnitude, dead.EndMagnitude });
            Assert.Equal(new[] { 0f, 144f }, new[] { live.StartLocation.X, live.EndLocation.X });
            Assert.Equal(9.25f, live.StartLocation.Y);
        }

        [Fact]
        public void Loads_beyond_the_end_are_drawn_back_onto_the_member_and_those_left_with_no_length_dropped()
        {
            NonModeledBeam beam = Beam();
            Guid across = Guid.NewGuid(), beyond = Guid.NewGuid();
            beam.MPHorizontal.AddLoad(new DistLoad(-1, -1, new Point3D(-1, 0, 0), new Point3D(5, 0, 0), LoadCaseComponent.Dead, LoadOrigin.ExternalInput, ChordTypes.None, "User Input", false, across));
            beam.MPHorizontal.AddLoad(new DistLoad(-1, -1, new Point3D(11, 0, 0), new Point3D(12, 0, 0), LoadCaseComponent.Dead, LoadOrigin.ExternalInput, ChordTypes.None, "User Input", false, beyond));

            beam.RecreateLoadsOutsideMember(10);

            IDistLoad load = Assert.Single(beam.MPHorizontal.GetLoads());
            Assert.Equal(across, load.LoadSourceID);
            Assert.Equal(new[] { 0f, 5f }, new[] { load.StartLocation.X, load.EndLocation.X });
        }

        [Fact]
        public void A_user_point_load_goes_on_each_load_case_the_jobs_loading_standard_offers_at_the_member_end()
        {
            NonModeledBeam beam = Beam();
            // The job's ASCE standard offers the snow and the north primary wind case, not the
            // north-east one (one wind direction).
            var standard = new Daldaren.LoadingStandards.ASCE.ASCELoadingStandardFactory().CreateLoadingStandard(new ASCE722Properties { IsWindLoadingEnabled = true });
            var setup = EngineeringProcessTests.Fake<IEngineeringSetup>.Of(new Dictionary<string, object> { ["LoadingStandard"] = standard });
            beam.Parent = EngineeringProcessTests.Fake<IJob>.Of(new Dictionary<string, object> { ["EngineeringSetup"] = setup, ["EntityChanged"] = null });
            var snow = new UserLoadCaseTable { [LoadCaseType.GroundSnow] = 0.5f };
            var wind = new UserLoadCaseTable { [LoadCaseType.Wind_Primary_North] = 0.25f, [LoadCaseType.Wind_Primary_NorthEast] = 1f };
            var properties = EngineeringProcessTests.Fake<IExposesUserPointLoadProperties>.Of(new Dictionary<string, object>
            {
                ["Dead"] = 1f, ["FloorLive"] = 0f, ["RoofLive"] = 0f, ["SnowTable"] = snow, ["WindTable"] = wind,
                ["LoadFace"] = LormeNix.ModeledTruss.LoadFaces.FrontSide,
            });
            Guid id = Guid.NewGuid();

            beam.RecreatePointUserLoad(id, new Point3D(12, 0, 0), properties);
            beam.RecreatePointUserLoad(id, new Point3D(12, 0, 0), properties);

            // Each force is spread over half an inch, acting down, at the end the point lay beyond.
            float perLength = 1 / Daldaren.Shared.Units.TolHalfInchToInternal;
            var loads = beam.MPHorizontal.GetLoads().Cast<DistLoad>().ToList();
            Assert.Equal(new[] { LoadCaseComponent.Dead, LoadCaseComponent.RoofSnow, LoadCaseComponent.Wind_Primary_PlanNorth_Pos }, loads.Select(l => l.TypeOfLoad).ToArray());
            Assert.Equal(new[] { -perLength, -0.5f * perLength, -0.25f * perLength }, loads.Select(l => l.BegMagnitude).ToArray());
            Assert.All(loads, l => Assert.True(l.IsPointLoad && l.StartLocation.X == 10 && l.LoadSourceID == id));

            beam.RemoveUserLoad(id);
            Assert.Empty(beam.MPHorizontal.GetLoads());
        }
    }
}
