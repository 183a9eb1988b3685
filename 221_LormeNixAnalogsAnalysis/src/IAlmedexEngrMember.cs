/*
 * Member contract for analysis. It covers identity, end joints typed as IAlmedexEngrJoint,
 * direction cosine, sine and length, end boundary conditions, element type and force tag, and
 * material and geometric properties. It also holds result lists for moments, forces, shear,
 * maximum moments, zero-moment locations and section counts. End actions come in start and end
 * pairs for the LC, OP and PL lists, and factored loads come in LC and OP lists. Only bWet and
 * iForceTag are settable.
 */
using System;
using System.Collections.Generic;
using LormeNix.Defaults;
using LormeNix.Pieces;

namespace LormeNix.Analogs.Analysis
{
    public interface IAlmedexEngrMember : IEngrMember, ICloneable
    {
        int iId { get; }
        new IAlmedexEngrJoint StartJoint { get; }
        new IAlmedexEngrJoint EndJoint { get; }
        float fCos { get; }
        float fSin { get; }
        float fLen { get; }
        BoundaryCond bcStart { get; }
        BoundaryCond bcEnd { get; }
        ElemType iType { get; }
        bool bWet { get; set; }
        MatlProp matlProp { get; }
        GeomProp geomProp { get; }
        MemberCollection mpArray { get; }
        ForceTag iForceTag { get; set; }
        List<float> fMidMoment { get; }
        List<float> fStartMoment { get; }
        List<float> fEndMoment { get; }
        List<float> fMidForce { get; }
        List<float> fStartForce { get; }
        List<float> fEndForce { get; }
        List<float> fShearForce { get; }
        List<MaxMomentCollection> maxMoments { get; }
        List<Locations> fZeroMomLoc { get; }
        List<int> nSections { get; }
        IList<AlmedexEngrAction> ActionStartLC { get; }
        IList<AlmedexEngrAction> ActionEndLC { get; }
        IList<AlmedexEngrAction> ActionStartOP { get; }
        IList<AlmedexEngrAction> ActionEndOP { get; }
        IList<AlmedexEngrAction> ActionStartPL { get; }
        IList<AlmedexEngrAction> ActionEndPL { get; }
        /// <summary>
        /// Per-case factored end loads, with one AlmedexMbrLoads per case.
        /// </summary>
        IList<AlmedexMbrLoads> LoadsLC { get; }
        IList<AlmedexMbrLoads> LoadsOP { get; }
    }
}
