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

        [Fact]
        public void EfficienciesEnteredForACableAtTheMembersEndBecomeItsSprings()
        {
            if (UnitsAPI.Instance.InternalUnits == null)
                UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            var start = new EngrJoint();
            var end = new EngrJoint();
            // A 96 in panel: E·A/L = 1.6e6 × 5.25 / 96 = 87500 axially, 4·E·I/L = 4 × 1.6e6 × 5.36 / 96 = 357333 in bending.
            var member = new EngrMember { jpStart = start, jpEnd = end, geomProp = new GeomProp(5.25f, 5.36f, 1.2f) };
            member.matlProp.rElMod = 1.6e6f;
            member.matlProp.rElModBend = 1.6e6f;
            var panel = new EngrPanel { ActualLength = 96f };

            var cable = new AnalogFixity
            {
                EndConn = AnalogFixity.EndConnection.CABLE,
                AxialChoice = AnalogFixity.UserSel.DO_EFFICIENCY, AxialEfficiency = 25f,
                RotationalChoice = AnalogFixity.UserSel.DO_EFFICIENCY, RotationalEfficiency = 50f
            };
            Assert.True(FixityUtils.SetMemberEndFixity(end, panel, member, cable));

            // 25 % of the combined stiffness is a spring of 87500 × 25 / 75; 50 % one as stiff as the panel.
            Assert.InRange(member.bcEnd.fStiffX, 29166f, 29167f);
            Assert.InRange(member.bcEnd.fStiffZ, 357333f, 357334f);
            Assert.Equal(ElemType.ELEM_TENSION_ONLY, member.iType);
        }
    }
}
