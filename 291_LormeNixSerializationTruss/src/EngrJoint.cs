using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Describes a joint
    /// </summary>
    public sealed class EngrJoint : IJoint2
    {
        #region Constructors
        /// <summary>
        /// Parameter specific constructor
        /// </summary>
        public EngrJoint()
        {
        }

        /// <summary>
        /// Parameter specific constructor
        /// </summary>
        /// <param name="hingeAndFieldDetails"></param>
        /// <param name="bracingPermanent"></param>
        /// <param name="bracingTemporary"></param>
        /// <param name="totalLoadsLC"></param>
        /// <param name="totalLoadsOP"></param>
        /// <param name="jpMaster"></param>
        /// <param name="jpAnalogLeadJt"></param>
        /// <param name="point"></param>
        /// <param name="members"></param>
        /// <param name="loadsOP"></param>
        /// <param name="jntForcesOP"></param>
        /// <param name="jntDeflnsOP"></param>
        /// <param name="leadAnalogJoint"></param>
        /// <param name="masterJoint"></param>
        /// <param name="id"></param>
        /// <param name="mp"></param>
        /// <param name="isFixedX"></param>
        /// <param name="isFixedY"></param>
        /// <param name="isFixedZ"></param>
        /// <param name="fSin"></param>
        /// <param name="fCos"></param>
        /// <param name="fptSpliceCenter"></param>
        /// <param name="fPrintCoord"></param>
        /// <param name="brgInfo"></param>
        /// <param name="constraintX"></param>
        /// <param name="constraintY"></param>
        /// <param name="constraintZ"></param>
        public EngrJoint(List<HingeFieldDetail> hingeAndFieldDetails, JointBracing bracingPermanent, JointBracing bracingTemporary, 
                        JntLoad totalLoadsLC, JntLoad totalLoadsOP, EngrJoint jpMaster, EngrJoint jpAnalogLeadJt, Point2D point, 
                        List<Member> members, IList<JntLoad> loadsOP, IList<IList<EngJntForce>> jntForcesOP, IList<IList<EngJntForce>> jntDeflnsOP, 
                        EngrJoint leadAnalogJoint, EngrJoint masterJoint, int? id, List<Member> mp, bool? isFixedX, bool? isFixedY, bool? isFixedZ, 
                        float? fSin, float? fCos, Point2D fptSpliceCenter, Point2D fPrintCoord, List<BearingInfo> brgInfo, 
                        JointConstraint constraintX, JointConstraint constraintY, JointConstraint constraintZ)
        {
            // Every argument is assigned directly with no validation. The joint type is not a
            // constructor parameter and keeps its default until set.
            this.HingeAndFieldDetails = hingeAndFieldDetails;
            this.BracingPermanent = bracingPermanent;
            this.BracingTemporary = bracingTemporary;
            this.TotalLoadsLC = totalLoadsLC;
            this.TotalLoadsOP = totalLoadsOP;
            // There are two pairs of joint references: jpMaster and MasterJoint, and
            // jpAnalogLeadJt and LeadAnalogJoint. They are filled from separate arguments, so
            // nothing here keeps each pair in step.
            this.jpMaster = jpMaster;
            this.jpAnalogLeadJt = jpAnalogLeadJt;
            // Members and mp are filled from separate lists, so they can hold different contents.
            this.Point = point;
            this.Members = members;
            this.loadsOP = loadsOP;
            // The forces and deflections are nested lists, with an inner list for each outer
            // entry.
            this.JntForcesOP = jntForcesOP;
            this.JntDeflnsOP = jntDeflnsOP;
            this.LeadAnalogJoint = leadAnalogJoint;
            this.MasterJoint = masterJoint;
            this.ID = id;
            this.mp = mp;
            // The fixity flags and the constraint objects are stored separately for each axis, and
            // nothing here checks that they agree.
            this.IsFixedX = isFixedX;
            this.IsFixedY = isFixedY;
            this.IsFixedZ = isFixedZ;
            // The sine and cosine are stored as given and not derived from any angle, so nothing
            // here keeps them consistent with each other.
            this.fSin = fSin;
            this.fCos = fCos;
            // The splice center applies only to splice joints and may be null otherwise.
            this.fptSpliceCenter = fptSpliceCenter;
            this.fPrintCoord = fPrintCoord;
            this.brgInfo = brgInfo;
            this.ConstraintX = constraintX;
            this.ConstraintY = constraintY;
            this.ConstraintZ = constraintZ;
        }
        #endregion Constructors

        #region Public properties
        /// <summary>
        /// Gets or sets the joint number (used to match the hinge and field information with the joints and they are gotten from)
        /// </summary>
        public List<HingeFieldDetail> HingeAndFieldDetails { get; set; }

        /// <summary>
        /// Gets or sets the brace for the permanent joint
        /// </summary>
        public JointBracing BracingPermanent { get; set; }

        /// <summary>
        /// Gets or sets the brace for the temporary joint
        /// </summary>
        public JointBracing BracingTemporary { get; set; }

        /// <summary>
        /// Gets or sets the total loads from the panel to the loadcase
        /// </summary>
        public JntLoad TotalLoadsLC { get; set; }

        /// <summary>
        /// Gets or sets the total loads from the panel to the envelope
        /// </summary>
        public JntLoad TotalLoadsOP { get; set; }

        /// <summary>
        /// Gets or sets the master joint it's analogous to
        /// </summary>
        public EngrJoint jpMaster { get; set; }
        
        /// <summary>
        /// Gets or sets the analog lead joint
        /// </summary>
        public EngrJoint jpAnalogLeadJt { get; set; }

        /// <summary>
        /// Gets or sets the loads
        /// </summary>
        public IList<JntLoad> loadsOP { get; set; }

        /// <summary>
        /// Gets or sets the forces at load combinations
        /// </summary>
        public IList<IList<EngJntForce>> JntForcesOP { get; set; }

        /// <summary>
        /// Gets or sets the defelctions at load combinations
        /// </summary>
        public IList<IList<EngJntForce>> JntDeflnsOP { get; set; }

        /// <summary>
        /// Gets or sets lead analog joint
        /// </summary>
        public EngrJoint LeadAnalogJoint { get; set; }

        /// <summary>
        /// Gets or sets the master joint
        /// </summary>
        public EngrJoint MasterJoint { get; set; }

        /// <summary>
        /// Gets or sets the joint ID
        /// </summary>
        public int? ID { get; set; }

        /// <summary>
        /// Gets or sets they type of joint
        /// </summary>
        public JointType JointType { get; set; }

        /// <summary>
        /// Gets or sets the joint point
        /// </summary>
        public Point2D Point { get; set; }

        /// <summary>
        /// Gets or sets the members associated with the joint
        /// </summary>
        public List<Member> Members { get; set; }

        /// <summary>
        /// Gets or sets the member pointers
        /// </summary>
        public List<Member> mp { get; set; }

        /// <summary>
        /// Gets or sets the sine of the joint
        /// </summary>
        public float? fSin { get; set; }

        /// <summary>
        /// Gets or sets the cosine of the joint
        /// </summary>
        public float? fCos { get; set; }

        /// <summary>
        /// Gets or sets whether or not this joint has Fixed X
        /// </summary>
        public bool? IsFixedX { get; set; }

        /// <summary>
        /// Gets or sets whether or not this joint has Fixed Y
        /// </summary>
        public bool? IsFixedY { get; set; }

        /// <summary>
        /// Gets or sets whether or not this joint has Fixed Z
        /// </summary>
        public bool? IsFixedZ { get; set; }

        /// <summary>
        /// Gets or sets the center of the joint if it's a splice joint
        /// </summary>
        public Point2D fptSpliceCenter { get; set; }

        /// <summary>
        /// Gets or sets the joint constraint in the positive x direction
        /// </summary>
        public JointConstraint ConstraintX { get; set; }

        /// <summary>
        /// Gets or sets the joint constraint in the positive y direction
        /// </summary>
        public JointConstraint ConstraintY { get; set; }

        /// <summary>
        /// Gets or sets the joint constraint in the Z direction
        /// </summary>
        public JointConstraint ConstraintZ { get; set; }

        /// <summary>
        /// Gets or sets the print coordinates for the joint
        /// </summary>
        public Point2D fPrintCoord { get; set; }

        /// <summary>
        /// Gets or sets the information for all connectors at this joint
        /// </summary>
        public List<BearingInfo> brgInfo { get; set; }
        #endregion Public properties
    }
}
