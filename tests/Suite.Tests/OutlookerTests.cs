using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Accessory;
using Daldaren.ServiceInterfaces.Messages;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Foundation.Units;
using Xunit;

namespace Suite.Tests
{
    // Part 004: an outlooker set's members, as its factory makes them between their trim lines on
    // the set's plane, and the structure check they then run.
    public class OutlookerTests
    {
        public OutlookerTests()
        {
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            GC.KeepAlive(Daldaren.Shared.UnitsFactory.DefaultInstance);
        }

        // A 1.5 x 3.5 in member (lengths are held in feet), on a roof plane rising 1 in 4 along x
        // from 8 ft.
        static OutlookerInfillBase Create(float endX)
        {
            var material = (InventoryMaterial)FormatterServices.GetUninitializedObject(typeof(InventoryMaterial));
            Set(material, "actualWidth", 1.5f / 12);
            Set(material, "actualDepth", 3.5f / 12);
            Set(material, "_matType", MaterialType.DimensionLumber);
            Set(material, "manufacturer", new MaterialManufacturer(Guid.NewGuid(), "Mill", DateTime.Now, DateTime.Now, string.Empty, "USD"));
            var spacing = (SpacingDesignSelection)FormatterServices.GetUninitializedObject(typeof(SpacingDesignSelection));
            Set(spacing, "_material", material);
            var selection = (DesignMaterialSelection)FormatterServices.GetUninitializedObject(typeof(DesignMaterialSelection));
            Set(selection, "_spacingDesignSelection", spacing);

            var roof = EngineeringProcessTests.Fake<IPlane>.Of(new Dictionary<string, object>
            {
                ["PlaneEqn"] = new Plane3D(new Point3D(0, 0, 8), new Point3D(4, 0, 9), new Point3D(0, 4, 8)),
            });
            var props = new OutlookerInfillEntityProperties(null, null, OutlookerSetType.Standard, Orientation.Vertical, default(Daldaren.Member.OoPlaneRefAxis), true)
            {
                Material = selection,
            };
            return OutlookerInfillFactory.Create(new OutlookerFramingProperties { Type = OutlookerSetType.Standard }, props,
                new OutlookerPlane(roof, FamilyType.Plane), new LineEq(new FPoint(0, 1), new FPoint(1, 1)),
                null, new LineEq(new FPoint(0, 0), new FPoint(0, 1)), null, new LineEq(new FPoint(endX, 0), new FPoint(endX, 1)),
                0, 0, false, false, new List<IBackspanSupport>(), new LineEq(new FPoint(0, 0), new FPoint(1, 0)));
        }

        static void Set(object target, string field, object value)
            => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        [Fact]
        public void An_outlooker_is_built_between_its_trim_lines_on_the_roof_plane_and_wants_two_full_bearings()
        {
            OutlookerInfillBase outlooker = Create(2);

            Assert.Equal("Outlooker", outlooker.GetType().Name);
            Assert.Equal(0, outlooker.RefSegment.StartPoint.X, 4);
            Assert.Equal(2, outlooker.RefSegment.EndPoint.X, 4);

            outlooker.Fabricate();
            // The member's top follows the plane up to 8.5 ft over its end, 2 ft out in plan (its
            // square end cut takes a little off the top corner).
            Assert.Single(outlooker.Members);
            Assert.InRange(outlooker.TopHeight, 8.45f, 8.5001f);
            Assert.Equal((float)Math.Sqrt(4 + 0.25), outlooker.LongestLength, 2);

            // Standing on nothing, it is not fully supported, so it is checked for its two bearings.
            outlooker.RunPDSChecks(EngineeringProcessTests.Fake<IStructureCheckSettings>.Of(new Dictionary<string, object> { ["OutlookersCantilever"] = 0f }));
            IMessage message = Assert.Single(outlooker.GetMessages(Severity.Error));
            Assert.Equal(MessageTypeID.BearingCountCheck, message.Type.ID);
        }

        [Fact]
        public void No_outlooker_is_made_shorter_than_the_minimum_length()
        {
            Assert.Null(Create(0.5f / 12));
        }

        [Fact]
        public void A_fascia_outside_an_outlooker_set_has_no_fascia_type_and_takes_the_supporting_label_line()
        {
            // The obsolete fascia (read from older jobs) can't be named in code; it is made as its own
            // constructor makes it, with no parent set.
            Type type = typeof(OutlookerFraming).Assembly.GetType("Daldaren.Entity.OutlookerFascia", true);
            object fascia = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[]
            {
                new LineEq(new FPoint(0, 0), new FPoint(0, 1)), new LineEq(new FPoint(2, 0), new FPoint(2, 1)),
                new LineSeg(new FPoint(0, 0), new FPoint(2, 0)), new Plane3D(0, 0, 1, -8), false,
            }, null);

            Assert.Equal(OutlookerFasciaType.None, type.GetProperty("FasciaType").GetValue(fascia));
            Assert.Equal(Types.MaskDetail(FamilyType.OutlookerFascia, RoofFasciaLineID.OutlookerEdgeFasciaSupport), type.GetMethod("GetLabelMask").Invoke(fascia, null));
        }
    }
}
