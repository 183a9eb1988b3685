using LormeNix.Analogs.Analysis;
using LormeNix.Foundation.Units;
using LormeNix.Modifications;
using LormeNix.Utilities.Analogs;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Analog utilities (part 302): a user's fixity for one end of an analysis member is written
    /// to that end; a cable end makes the member tension-only, a plain end then makes it a truss
    /// member again.
    /// </summary>
    public class AnalogUtilitiesTests
    {
        [Fact]
        public void ACableEndMakesTheMemberTensionOnlyAndARigidEndUndoesIt()
        {
            // The suite sets its internal units at start; a joint's loads are held in them.
            if (UnitsAPI.Instance.InternalUnits == null)
                UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            var start = new EngrJoint();
            var end = new EngrJoint();
            var member = new EngrMember { jpStart = start, jpEnd = end };
            var panel = new EngrPanel();

            var cable = new AnalogFixity { EndConn = AnalogFixity.EndConnection.CABLE, AxialStiff = 500f, RotationalStiff = 7f };
            Assert.True(FixityUtils.SetMemberEndFixity(start, panel, member, cable));
            Assert.Equal(ElemType.ELEM_TENSION_ONLY, member.iType);
            Assert.Equal(500f, member.bcStart.fStiffX);
            Assert.Equal(7f, member.bcStart.fStiffZ);
            Assert.Equal(FixityUtils.FLX_EFFECTIVELY_RIGID, member.bcEnd.fStiffX);

            var rigid = new AnalogFixity { EndConn = AnalogFixity.EndConnection.RIGID };
            Assert.True(FixityUtils.SetMemberEndFixity(start, panel, member, rigid));
            Assert.Equal(ElemType.ELEM_TRUSSMEMBER, member.iType);
            Assert.Equal(BoundaryCondition.RIGID, member.bcStart.iRigidZ);
            Assert.Equal(AnalogFixity.EndConnection.RIGID, FixityUtils.GetEndConnection(member.bcStart.iRigidZ));

            Assert.False(FixityUtils.SetMemberEndFixity(new EngrJoint(), panel, member, rigid));
        }
    }
}
