/*
 * Joint contract that adds direction cosine and sine values, a master joint and an analog lead
 * joint, bearing information, connected members, and per-case force and deflection results. It
 * also redeclares position, type, constraints and fixity flags, which hide the base interfaces'
 * members of the same names.
 */
using System;
using System.Collections.Generic;
using LormeNix.Geometry;
using LormeNix.Pieces;

namespace LormeNix.Analogs.Analysis
{
    public interface IAlmedexEngrJoint : IEngrJoint, IJoint2, ICloneable
    {
        new IJointType iType { get; }
        float fCos { get; }
        float fSin { get; }
        new Point2D fpt { get; }
        IAlmedexEngrJoint jntMaster { get; }
        IAlmedexEngrJoint jntAnalogLead { get; }
        List<IBearingInfo> brgInfo { get; }
        MemberCollection mpArray { get; }
        IList<IAlmedexJntForces> JntForcesOP { get; }
        IList<IAlmedexJntForces> JntDeflnsOP { get; }
        new JointConstraint ConstraintX { get; }
        new JointConstraint ConstraintY { get; }
        new JointConstraint ConstraintZ { get; }
        new bool isFixedX { get; set; }
        new bool isFixedY { get; set; }
        new bool isFixedZ { get; set; }
    }
}
