using System;
using System.Collections.Generic;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Parts.RepairParts;
using MemberProblem.TrussDesignEngine.Properties.Repairs;
using Xunit;

namespace Suite.Tests
{
    // Part 215's repair properties: a scab part's properties and grid (280's RepairScab through
    // IRepairScab), and the gusset grid's offset rows.
    public class TrussDesignRepairPropertiesTests
    {
        static RepairScab Scab()
        {
            var scab = new RepairScab();
            scab.SetScabLabel("R1");
            scab.Angle = (float)(Math.PI / 2);
            scab.RefPoint1 = new Point2D(10f, 5f);
            scab.ParallelOffset = 3f;
            scab.PerpendicularOffset = 1.5f;
            scab.RepairSizeDetermination = RepairSize.GrainCut;
            scab.Material = EngineeringProcessTests.Fake<IMaterial>.Of(new Dictionary<string, object> { ["Name"] = "2x4 SPF #2", ["Id"] = Guid.NewGuid() });
            return scab;
        }

        [Fact]
        public void A_scab_parts_grid_shows_its_label_and_origin_along_its_angle()
        {
            Guid considerList = Guid.NewGuid();
            var props = new TrussDesignRepairScabProperties(Scab(), considerList);
            var display = new DisplayTrussDesignRepairScabProperties(props);

            RepairScabInfo info = display.ContainedProps.ScabInfo;
            // Three along the scab's angle (straight up) from its reference point.
            Assert.Equal(10f, info.Origin.X, 3);
            Assert.Equal(8f, info.Origin.Y, 3);
            Assert.Equal(new Point2D(10f, 5f), info.RefPoint1);
            Assert.Equal(1.5f, info.PerpendicularOffset);
            Assert.Equal("2x4 SPF #2", info.MaterialName);
            Assert.Equal(RepairOffsetDir.Negative, info.OffsetDirection);
            Assert.Equal(considerList, info.ConsiderListID);
            Assert.Equal("R1Scab", display.DisplayLabel);
            Assert.Same(props, display.GetBaseProperties());
        }

        [Fact]
        public void A_scabs_length_is_edited_only_at_a_fixed_length_and_its_offset_along_the_member_sets_along_rake()
        {
            var display = new DisplayTrussDesignRepairScabProperties(new TrussDesignRepairScabProperties(Scab(), Guid.Empty));
            Assert.False(display.EditLength);

            display.DisplaySizeDetermination = new LormeNix.DisplayProperties.EnumPicker(RepairSize.FixedLength);
            Assert.True(display.EditLength);
            Assert.Equal(RepairSize.FixedLength, display.ContainedProps.ScabInfo.RepairSizeDetermination);

            display.DisplayOffsetDir = new LormeNix.DisplayProperties.EnumPicker(RepairOffsetDir.ParallelToMember);
            Assert.True(display.OffsetSetAlongRake);
            display.DisplayOffsetDir = new LormeNix.DisplayProperties.EnumPicker(RepairOffsetDir.FromReferenceLine);
            Assert.True(display.OffsetSetOrthogonal);
        }

        [Fact]
        public void A_gusset_offset_along_its_angle_shows_the_parallel_offset_rows()
        {
            // The gusset properties give a gusset with no orthogonal offset the Polar direction.
            var info = new GussetInfo { OffsetDirection = RepairOffsetDir.Polar, HorizOffset = 2f, LineType = RepairLineType.Angled };
            var display = new DisplayTrussDesignRepairGussetProperties(new TrussDesignRepairGussetProperties(null, info, null));

            Assert.True(display.ShowParallel);
            Assert.False(display.ShowOrthogonal);
            Assert.True(display.ShowAngle);
            Assert.False(display.ShowSlope);

            info.OffsetDirection = RepairOffsetDir.Orthogonal;
            Assert.False(display.ShowParallel);
            Assert.True(display.ShowOrthogonal);
        }
    }
}
