using System.Collections.Generic;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using LormeNix.Analogs;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;
using Xunit;

namespace Suite.Tests
{
    // Part 215's entity creator: the design joints of a truss's elevation made from its analog.
    public class TrussDesignEntityCreatorTests
    {
        static IJoint2 Joint(int number, Point2D point)
            => EngineeringProcessTests.Fake<IJoint2>.Of(new Dictionary<string, object> { ["iID"] = number, ["Point"] = point });

        static IDesignTruss Design(params IJoint2[] joints)
            => EngineeringProcessTests.Fake<IDesignTruss>.Of(new Dictionary<string, object>
            {
                ["AnalogModel"] = EngineeringProcessTests.Fake<IAnalogModel>.Of(new Dictionary<string, object> { ["Joints"] = joints }),
            });

        [Fact]
        public void A_cached_joint_is_taken_once_and_a_second_joint_of_its_number_gets_its_own()
        {
            LormeNix.Foundation.Units.UnitsAPI.Instance.SetInternalUnits(LormeNix.Foundation.Units.InternalUnits.Imperial);
            IJoint2 heel = Joint(1, new Point2D(12f, 0f));
            var cached = new TrussDesignJoint(heel);
            // The same joint number again: a second analog joint at the heel.
            IJoint2 heelAgain = Joint(1, new Point2D(12f, 0f));

            List<TrussDesignJoint> joints = TrussDesignEntityCreator.Instance.CreateTrussDesignJoints(
                Design(heel, heelAgain), null, new IEntity[] { cached });
            TrussDesignJointUtility.ClearCompareInfo();

            Assert.Equal(2, joints.Count);
            Assert.Same(cached, joints[0]);
            Assert.Same(heelAgain, joints[1].Joint);
        }
    }
}
