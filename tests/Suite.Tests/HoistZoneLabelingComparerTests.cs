using System;
using System.Collections.Generic;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.ServiceManager;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;
using Xunit;

namespace Suite.Tests
{
    // Part 324's hoist zone labelling comparer: trusses told apart for labelling by the
    // hoist zones that break their trusses out into a labelling group of their own.
    public class HoistZoneLabelingComparerTests
    {
        private sealed class HoistZone : IHoistZoneTrussData
        {
            public HoistZone(LabelGroupBreakoutOption breakout)
            {
                LabelBreakoutOption = breakout;
            }

            public Guid HoistZoneID { get; } = Guid.NewGuid();
            public LineSeg2D HoistSegment => null;
            public float HoistMass => 0;
            public float HoistCapacity => 250;
            public LabelGroupBreakoutOption LabelBreakoutOption { get; }
        }

        // A roof truss lying in the given hoist zones (no part puts a truss in a zone yet).
        private sealed class ZonedRoofTruss : RoofTrussEntity, IExposesHoistZoneTrussData
        {
            private readonly List<IHoistZoneTrussData> zones = new List<IHoistZoneTrussData>();

            public ZonedRoofTruss(params IHoistZoneTrussData[] inZones)
            {
                zones.AddRange(inZones);
            }

            IEnumerable<IHoistZoneTrussData> IExposesHoistZoneTrussData.HoistZones => zones;
        }

        [Fact]
        public void TrussesDifferingOnlyByAnIsolatingHoistZoneAreNotConsolidated()
        {
            var comparer = new HoistZoneLabelingComparer();
            var settings = new TrussLabelSettingsGroupInfo();
            var plain = new ZonedRoofTruss();
            var isolated = new ZonedRoofTruss(new HoistZone(LabelGroupBreakoutOption.DifferentLabellingGroup));

            Assert.False(comparer.DoTrussesConsolidate(plain, isolated, settings, out bool consolidate, out bool variant));
            Assert.False(consolidate);
            Assert.False(variant);
            // A zone that asks for no group of its own does not tell the trusses apart.
            Assert.True(comparer.DoTrussesConsolidate(plain, new ZonedRoofTruss(new HoistZone(LabelGroupBreakoutOption.VariantLabellingGroup)), settings, out consolidate, out variant));
            Assert.True(consolidate);
            // Equal counts of isolating zones never compare equal, but a truss compares equal to and
            // consolidates with itself.
            Assert.Equal(0, comparer.Compare(isolated, isolated));
            Assert.True(comparer.DoTrussesConsolidate(isolated, isolated, settings, out consolidate, out variant));
        }

        [Fact]
        public void TwoTrussesWithEqualCountsOfIsolatingZonesAreOrderedOneWayAndStillNotConsolidated()
        {
            var comparer = new HoistZoneLabelingComparer();
            var first = new ZonedRoofTruss(new HoistZone(LabelGroupBreakoutOption.DifferentLabellingGroup));
            var second = new ZonedRoofTruss(new HoistZone(LabelGroupBreakoutOption.DifferentLabellingGroup));

            // Neither equal nor each greater than the other: one comes first.
            int order = comparer.Compare(first, second);
            Assert.NotEqual(0, order);
            Assert.Equal(-order, comparer.Compare(second, first));
            Assert.False(comparer.DoTrussesConsolidate(first, second, new TrussLabelSettingsGroupInfo(), out bool consolidate, out bool variant));
            Assert.False(consolidate);
        }
    }
}
