using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Describes a member
    /// </summary>
    public sealed class EngrMember
    {
        #region Constructors
        /// <summary>
        /// Parameter specific constructor
        /// </summary>
        public EngrMember()
        {
        }

        /// <summary>
        /// Parameter specific constructor
        /// </summary>
        /// <param name="plies"></param>
        /// <param name="forceEvalue"></param>
        /// <param name="totalLoadsLC"></param>
        /// <param name="totalLoadsOP"></param>
        /// <param name="isPlatable"></param>
        /// <param name="isSheathed"></param>
        /// <param name="chord"></param>
        /// <param name="endZoneFraction"></param>
        /// <param name="reducedDepth"></param>
        /// <param name="numberOfMaxMoment"></param>
        /// <param name="iType"></param>
        /// <param name="iId"></param>
        /// <param name="nSections"></param>
        /// <param name="nMbrs"></param>
        /// <param name="mpArray"></param>
        /// <param name="fMidMoment"></param>
        /// <param name="fStartMoment"></param>
        /// <param name="fEndMoment"></param>
        /// <param name="fShearForce"></param>
        /// <param name="fMidForce"></param>
        /// <param name="fStartForce"></param>
        /// <param name="fEndForce"></param>
        /// <param name="fZeroMomLoc"></param>
        /// <param name="pActionStartOP"></param>
        /// <param name="pActionStartLC"></param>
        /// <param name="pActionEndOP"></param>
        /// <param name="pActionEndLC"></param>
        /// <param name="pActionStartPL"></param>
        /// <param name="pActionEndPL"></param>
        /// <param name="loadsOP"></param>
        /// <param name="loadsLC"></param>
        /// <param name="maxMoments"></param>
        /// <param name="fNailsPerDist"></param>
        /// <param name="fLen"></param>
        /// <param name="fAng"></param>
        /// <param name="fSin"></param>
        /// <param name="fCos"></param>
        /// <param name="iForceTag"></param>
        /// <param name="jpStart"></param>
        /// <param name="jpEnd"></param>
        /// <param name="bcStart"></param>
        /// <param name="bcEnd"></param>
        /// <param name="mbrFailFlags"></param>
        /// <param name="csi"></param>
        /// <param name="geomProp"></param>
        /// <param name="matlProp"></param>
        /// <param name="pScab"></param>
        public EngrMember(int? plies, float? forceEvalue, MbrLoads totalLoadsLC, List<MbrLoads> totalLoadsOP, bool? isPlatable, bool? isSheathed, 
                ChordType? chord, float? endZoneFraction, float? reducedDepth, List<int> numberOfMaxMoment, ElemType? iType, int? iId, List<int> nSections, int? nMbrs,
                Member[] mpArray, List<float> fMidMoment, List<float> fStartMoment, List<float> fEndMoment, List<float> fShearForce, List<float> fMidForce,
                List<float> fStartForce, List<float> fEndForce, List<float> fZeroMomLoc, List<EngrAction> pActionStartOP, List<EngrAction> pActionStartLC,
                List<EngrAction> pActionEndOP, List<EngrAction> pActionEndLC, List<EngrAction> pActionStartPL, List<EngrAction> pActionEndPL, List<MbrLoads> loadsOP,
                List<MbrLoads> loadsLC, List<List<MaxMoment>> maxMoments, float? fNailsPerDist, float? fLen, float? fAng, float? fSin, float? fCos, ForceTag? iForceTag,
                EngrJoint jpStart, EngrJoint jpEnd, BoundaryCond bcStart, BoundaryCond bcEnd, MbrFailFlags[] mbrFailFlags, List<CSI> csi, GeomProp geomProp, MatlProp matlProp, 
                Scab pScab, bool? bWet)
        {
            // Every argument is assigned as given with no checks. Counts such as nMbrs are not
            // checked against the length of mpArray, and the per-section lists are not checked
            // against nSections.
            this.Plies = plies;
            this.ForceEvalue = forceEvalue;
            // The totals for the current load case are a single value, while the totals for the
            // envelope form a list, matching the LC and OP split used throughout.
            this.TotalLoadsLC = totalLoadsLC;
            this.TotalLoadsOP = totalLoadsOP;
            this.IsPlatable = isPlatable;
            this.IsSheathed = isSheathed;
            this.Chord = chord;
            this.EndZoneFraction = endZoneFraction;
            this.ReducedDepth = reducedDepth;
            // NumberOfMaxMoment and maxMoments are separate collections; the shown code does not
            // enforce that their lengths match.
            this.NumberOfMaxMoment = numberOfMaxMoment;
            this.iType = iType;
            this.iId = iId;
            this.nSections = nSections;
            this.nMbrs = nMbrs;
            this.mpArray = mpArray;
            // The moment and force lists at the middle, start and end are parallel, with one entry
            // per design case, and they are stored by reference.
            this.fMidMoment = fMidMoment;
            this.fStartMoment = fStartMoment;
            this.fEndMoment = fEndMoment;
            this.fShearForce = fShearForce;
            this.fMidForce = fMidForce;
            this.fStartForce = fStartForce;
            this.fEndForce = fEndForce;
            this.fZeroMomLoc = fZeroMomLoc;
            // The actions at the start and end are grouped by source: OP for load combinations, LC
            // for the current load case and PL for the plate. Each one is a separate list.
            this.pActionStartOP = pActionStartOP;
            this.pActionStartLC = pActionStartLC;
            this.pActionEndOP = pActionEndOP;
            this.pActionEndLC = pActionEndLC;
            this.pActionStartPL = pActionStartPL;
            this.pActionEndPL = pActionEndPL;
            this.loadsOP = loadsOP;
            this.loadsLC = loadsLC;
            this.maxMoments = maxMoments;
            this.fNailsPerDist = fNailsPerDist;
            // The length, angle, sine and cosine are independent inputs; the sine and cosine are
            // not recomputed from the angle.
            this.fLen = fLen;
            this.fAng = fAng;
            this.fSin = fSin;
            this.fCos = fCos;
            this.iForceTag = iForceTag;
            // The start and end joints may be shared with the panel and the chord objects, which
            // creates reference cycles that any serializer must handle.
            this.jpStart = jpStart;
            this.jpEnd = jpEnd;
            this.bcStart = bcStart;
            this.bcEnd = bcEnd;
            // The fail flags are kept as an array grouped by overall capacity analysis for each
            // load case.
            this.mbrFailFlags = mbrFailFlags;
            this.csi = csi;
            this.geomProp = geomProp;
            this.matlProp = matlProp;
            this.pScab = pScab;
            // The wet flag is the only constructor parameter without a matching param doc; it is
            // nullable and stored as given.
            this.bWet = bWet;
        }
        #endregion Constructors

        #region Public properties
        /// <summary>
        /// Gets or sets the number of plies
        /// </summary>
        public int? Plies { get; set; }

        /// <summary>
        /// Gets or sets the design force penalty
        /// </summary>
        public float? ForceEvalue { get; set; }

        /// <summary>
        /// Gets or sets the total loads for the loadcase
        /// </summary>
        public MbrLoads TotalLoadsLC { get; set; }

        /// <summary>
        /// Gets or sets the total loads for the envelope
        /// </summary>
        public List<MbrLoads> TotalLoadsOP { get; set; }

        /// <summary>
        /// Gets or sets whether the member is platable
        /// </summary>
        public bool? IsPlatable { get; set; }

        /// <summary>
        /// Gets or sets whether the member is sheathed
        /// </summary>
        public bool? IsSheathed { get; set; }

        /// <summary>
        /// Gets or sets the chord membership of the member
        /// </summary>
        public ChordType? Chord { get; set; }

        /// <summary>
        /// Gets or sets the endzone factor of the member
        /// </summary>
        public float? EndZoneFraction { get; set; }

        /// <summary>
        /// Gets or sets the reduced depth of the member
        /// </summary>
        public float? ReducedDepth { get; set; }

        /// <summary>
        /// Gets or sets the number of section points with the same moment value
        /// </summary>
        public List<int> NumberOfMaxMoment { get; set; }

        /// <summary>
        /// Gets or sets the type of element
        /// </summary>
        public ElemType? iType { get; set; }

        /// <summary>
        /// Gets or sets the ID of the element
        /// </summary>
        public int? iId { get; set; }

        /// <summary>
        /// Gets or sets the number of internal design sections
        /// </summary>
        public List<int> nSections { get; set; }

        /// <summary>
        /// Gets or sets the number of analysis internal sections
        /// </summary>
        public int? nMbrs { get; set; }

        /// <summary>
        /// Gets or sets the array of analysis internal sections
        /// </summary>
        public Member[] mpArray { get; set; }

        /// <summary>
        /// Gets or sets the maximum positive or negative bending moment produced in the member
        /// </summary>
        public List<float> fMidMoment { get; set; }

        /// <summary>
        /// Gets or sets the maximum positive or negative bending moment produced in the member
        /// </summary>
        public List<float> fStartMoment { get; set; }

        /// <summary>
        /// Gets or sets the maximum positive or negative bending moment produced in the member
        /// </summary>
        public List<float> fEndMoment { get; set; }

        /// <summary>
        /// Gets or sets the maximum shear force in the member
        /// </summary>
        public List<float> fShearForce { get; set; }

        /// <summary>
        /// Gets or sets the maximum force in the member
        /// </summary>
        public List<float> fMidForce { get; set; }

        /// <summary>
        /// Gets or sets the maximum force in the member
        /// </summary>
        public List<float> fStartForce { get; set; }

        /// <summary>
        /// Gets or sets the maximum force in the member
        /// </summary>
        public List<float> fEndForce { get; set; }

        /// <summary>
        /// Gets or sets the location of the zero moment
        /// </summary>
        public List<float> fZeroMomLoc { get; set; }

        /// <summary>
        /// Gets or sets the action at the start for load combinations
        /// </summary>
        public List<EngrAction> pActionStartOP { get; set; }

        /// <summary>
        /// Gets or sets the action at the start for the current loadcase
        /// </summary>
        public List<EngrAction> pActionStartLC { get; set; }

        /// <summary>
        /// Gets or sets the action at the end for load combinations
        /// </summary>
        public List<EngrAction> pActionEndOP { get; set; }

        /// <summary>
        /// Gets or sets the action at the end for the current loadcase
        /// </summary>
        public List<EngrAction> pActionEndLC
        {
            // This is an ordinary auto-property; it behaves the same as the single-line properties
            // around it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the action at the start for the plate
        /// </summary>
        public List<EngrAction> pActionStartPL { get; set; }

        /// <summary>
        /// Gets or sets the action at the end for the plate
        /// </summary>
        public List<EngrAction> pActionEndPL { get; set; }

        /// <summary>
        /// Gets or sets the loads at the start for load combinations
        /// </summary>
        public List<MbrLoads> loadsOP { get; set; }

        /// <summary>
        /// Gets or sets the loads at the end for the current loadcase
        /// </summary>
        public List<MbrLoads> loadsLC { get; set; }

        /// <summary>
        /// Gets or sets the max moment for a member
        /// </summary>
        public List<List<MaxMoment>> maxMoments { get; set; }

        /// <summary>
        /// Gets or sets the fNailsPerDist value
        /// </summary>
        public float? fNailsPerDist { get; set; }

        /// <summary>
        /// Gets or sets the fLen (length) value
        /// </summary>
        public float? fLen { get; set; }

        /// <summary>
        /// Gets or sets the fAng (angle) value
        /// </summary>
        public float? fAng { get; set; }

        /// <summary>
        /// Gets or sets the fSin value
        /// </summary>
        public float? fSin { get; set; }

        /// <summary>
        /// Gets or sets the fCos value
        /// </summary>
        public float? fCos { get; set; }

        /// <summary>
        /// Gets or sets the force tag of the member
        /// </summary>
        public ForceTag? iForceTag { get; set; }

        /// <summary>
        /// Gets or sets the starting joint
        /// </summary>
        public EngrJoint jpStart { get; set; }

        /// <summary>
        /// Gets or sets the ending joint
        /// </summary>
        public EngrJoint jpEnd { get; set; }

        /// <summary>
        /// Gets or sets the boundary condition (fix/release found in the load engine) at the start
        /// </summary>
        public BoundaryCond bcStart { get; set; }

        /// <summary>
        /// Gets or sets the boundary condition (fix/release found in the load engine) at the end
        /// </summary>
        public BoundaryCond bcEnd { get; set; }

        /// <summary>
        /// Gets or sets the fail flags for the member (grouped by overall capacity analysis for each loadcase)
        /// </summary>
        public MbrFailFlags[] mbrFailFlags { get; set; }

        /// <summary>
        /// Gets or sets the CSIs at each load combination
        /// </summary>
        public List<CSI> csi { get; set; }

        /// <summary>
        /// Gets or sets the GeomProp (geometry properties) of the member
        /// </summary>
        public GeomProp geomProp { get; set; }

        /// <summary>
        /// Gets or sets the MatlProp (material properties) of the member
        /// </summary>
        public MatlProp matlProp { get; set; }

        /// <summary>
        /// Gets or sets the scab information
        /// </summary>
        public Scab pScab { get; set; }

        /// <summary>
        /// Gets or sets if the member should be considered wet
        /// </summary>
        public bool? bWet { get; set; }
        #endregion Public properties
    }
}
