using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Xunit;
using Fascia = Daldaren.EntityManager.Utilities;
using ShippingLengthValidator = Daldaren.EntityManager.ShippingLengthValidator;

namespace Suite.Tests
{
    /// <summary>
    /// Part 024 (ManagerRoofSolid.dll): the roof fascia helpers and the shipping length check.
    /// </summary>
    public class ManagerRoofSolidTests
    {
        // A job whose structure check settings limit dimension lumber to 240 (internal units).
        static IJobPortalEx JobWithLumberLimit(float limit)
        {
            var settings = new StructureCheckSettings();
            settings.MaxShippingLengths[MaterialCategory.DimensionLumber] = limit;
            var setup = EngineeringProcessTests.Fake<IEngineeringSetup>.Of(new Dictionary<string, object> { ["StructureCheckSettings"] = settings });
            var job = EngineeringProcessTests.Fake<IJob>.Of(new Dictionary<string, object> { ["EngineeringSetup"] = setup });
            return EngineeringProcessTests.Fake<IJobPortalEx>.Of(new Dictionary<string, object> { ["Job"] = job });
        }

        static readonly IMaterial Lumber = EngineeringProcessTests.Fake<IMaterial>.Of(new Dictionary<string, object> { ["MaterialCategory"] = MaterialCategory.DimensionLumber });

        [Fact]
        public void RoofFasciaPitchDirectionAndShippingLength()
        {
            Assert.Equal(0.6435f, Fascia.GetPlanePitch(new Plane3D(0, 0.6f, 0.8f, 0)), 4);
            Assert.Equal(RoofAccessoryPropDirection.Outwards, Fascia.Convert(RoofAccessoryDirection.Plumb));
            Assert.False(ShippingLengthValidator.PassShippingLength(241f, Lumber, MaterialEntityType.RoofFascia, JobWithLumberLimit(240f)));
        }

        [Fact]
        public void InwardsStaysInwardsAndALengthAtTheLimitShips()
        {
            Assert.Equal(RoofAccessoryPropDirection.Inwards, Fascia.Convert(RoofAccessoryDirection.Inwards));
            Assert.True(ShippingLengthValidator.PassShippingLength(240f, Lumber, MaterialEntityType.RoofFascia, JobWithLumberLimit(240f)));
        }
    }
}
