using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// What the truss manager needs to place a truss (AutoCreateTruss): its reference segment and the side
    /// of it the truss stands on, its plies, chord planes and ends, its kind, profile methods, girder
    /// status, end cuts and the entities it may be trimmed to. Written from the callers of part 088 (the
    /// auto-frame runs, fill-gap, gable and outlooker framing). A copy has its own planes and ends; the
    /// entities it names are shared.
    /// </summary>
    public class TrussCreationDataContainer
    {
        public TrussCreationDataContainer()
        {
        }

        public TrussCreationDataContainer(TrussCreationDataContainer source)
        {
            ReferenceSegment = source.ReferenceSegment == null ? null : new LineSeg(source.ReferenceSegment);
            SpliceLineSegment = source.SpliceLineSegment == null ? null : new LineSeg(source.SpliceLineSegment);
            Justification = source.Justification;
            Plies = source.Plies;
            TopChordsPlanes = CopyPlanes(source.TopChordsPlanes);
            BottomChordsPlanes = CopyPlanes(source.BottomChordsPlanes);
            AltTopChordsPlanes = CopyPlanes(source.AltTopChordsPlanes);
            AltBottomChordsPlanes = CopyPlanes(source.AltBottomChordsPlanes);
            TrussEnds = source.TrussEnds == null ? new TrussEndGroup() : new TrussEndGroup(source.TrussEnds);
            AllPlanes = source.AllPlanes;
            EntitiesAlreadyCreated = source.EntitiesAlreadyCreated;
            SetdownMasterTruss = source.SetdownMasterTruss;
            Type = source.Type;
            InputDesiredShapeTrussType = source.InputDesiredShapeTrussType;
            RafterType = source.RafterType;
            TopAutoProfile = source.TopAutoProfile;
            BottomAutoProfile = source.BottomAutoProfile;
            TopProfileIncludeNonIntersectedPlanes = source.TopProfileIncludeNonIntersectedPlanes;
            BottomProfileIncludeNonIntersectedPlanes = source.BottomProfileIncludeNonIntersectedPlanes;
            TwoEdgeDef = source.TwoEdgeDef;
            RespectPiggyBackPlane = source.RespectPiggyBackPlane;
            IsRafterEndLevel = source.IsRafterEndLevel;
            BottomChordTributaryWidth = source.BottomChordTributaryWidth;
            BottomHeight = source.BottomHeight;
            TrussDepth = source.TrussDepth;
            MaterialProperties = source.MaterialProperties;
            IsGirder = source.IsGirder;
            ForceGirderFlag = source.ForceGirderFlag;
            TCLeftEndCut = source.TCLeftEndCut;
            TCRightEndCut = source.TCRightEndCut;
            BCLeftEndCut = source.BCLeftEndCut;
            BCRightEndCut = source.BCRightEndCut;
            MaintainOverhangAtInternalCornersStart = source.MaintainOverhangAtInternalCornersStart;
            MaintainOverhangAtInternalCornersEnd = source.MaintainOverhangAtInternalCornersEnd;
            IsTrimmed = source.IsTrimmed;
            IsTrimmedToNonGirder = source.IsTrimmedToNonGirder;
            IsStartTrimmed = source.IsStartTrimmed;
            IsEndTrimmed = source.IsEndTrimmed;
            DetailTrussGapData = source.DetailTrussGapData == null ? null : new DetailTrussGapData(source.DetailTrussGapData);
        }

        /// <summary>
        /// The line the truss is placed along (its first plan line, or its centre line where it is
        /// justified to the middle of the line).
        /// </summary>
        public LineSeg ReferenceSegment { get; set; }

        /// <summary>
        /// Which side of the reference segment the truss's plies stand on.
        /// </summary>
        public TrussEdge Justification { get; set; }

        public int Plies { get; set; } = 1;

        public TrussPlaneCollection TopChordsPlanes { get; set; } = new TrussPlaneCollection();

        public TrussPlaneCollection BottomChordsPlanes { get; set; } = new TrussPlaneCollection();

        public TrussPlaneCollection AltTopChordsPlanes { get; set; } = new TrussPlaneCollection();

        public TrussPlaneCollection AltBottomChordsPlanes { get; set; } = new TrussPlaneCollection();

        public TrussEndGroup TrussEnds { get; set; } = new TrussEndGroup();

        /// <summary>
        /// The job's planes, for the caller's profile and reverse checks.
        /// </summary>
        public EntityCollection AllPlanes { get; set; }

        /// <summary>
        /// The trusses made before this one in the same run, which it may be trimmed to.
        /// </summary>
        public EntityCollection EntitiesAlreadyCreated { get; set; }

        /// <summary>
        /// The truss whose top chord this one's set-down top chord follows, or null.
        /// </summary>
        public ITruss SetdownMasterTruss { get; set; }

        public UserInputTrussType Type { get; set; }

        public ShapeClass InputDesiredShapeTrussType { get; set; }

        public TrussProperties.RafterTypes RafterType { get; set; }

        public TopChordAutoProfile TopAutoProfile { get; set; }

        public BottomChordAutoProfile BottomAutoProfile { get; set; }

        public bool TopProfileIncludeNonIntersectedPlanes { get; set; }

        public bool BottomProfileIncludeNonIntersectedPlanes { get; set; }

        public bool TwoEdgeDef { get; set; }

        public bool RespectPiggyBackPlane { get; set; }

        public bool IsRafterEndLevel { get; set; }

        /// <summary>
        /// The width of roof the truss's bottom chord carries; not positive: the job's.
        /// </summary>
        public float BottomChordTributaryWidth { get; set; }

        /// <summary>
        /// The height of a level bottom chord where no bottom chord plane is given.
        /// </summary>
        public float BottomHeight { get; set; }

        /// <summary>
        /// The truss's depth; not positive: the job's.
        /// </summary>
        public float TrussDepth { get; set; }

        /// <summary>
        /// The truss's materials; null: the job's.
        /// </summary>
        public TrussTypeMaterialProperties MaterialProperties { get; set; }

        public bool IsGirder { get; set; }

        /// <summary>
        /// The girder status is the caller's, not worked out again by the program.
        /// </summary>
        public bool ForceGirderFlag { get; set; }

        public TrussProperties.TrussEndCut TCLeftEndCut { get; set; }

        public TrussProperties.TrussEndCut TCRightEndCut { get; set; }

        public TrussProperties.TrussEndCut BCLeftEndCut { get; set; }

        public TrussProperties.TrussEndCut BCRightEndCut { get; set; }

        public bool MaintainOverhangAtInternalCornersStart { get; set; }

        public bool MaintainOverhangAtInternalCornersEnd { get; set; }

        /// <summary>
        /// Whether the truss is cut back where it runs into a girder made before it (or any truss where
        /// trimmed to non-girders too), at its start and end as asked.
        /// </summary>
        public bool IsTrimmed { get; set; }

        public bool IsTrimmedToNonGirder { get; set; }

        public bool IsStartTrimmed { get; set; } = true;

        public bool IsEndTrimmed { get; set; } = true;

        /// <summary>
        /// Where a spliced rafter is spliced.
        /// </summary>
        public LineSeg SpliceLineSegment { get; set; }

        public DetailTrussGapData DetailTrussGapData { get; set; }

        private static TrussPlaneCollection CopyPlanes(TrussPlaneCollection planes)
        {
            TrussPlaneCollection copy = new TrussPlaneCollection();
            if (planes != null)
            {
                foreach (TrussPlane plane in planes)
                {
                    copy.Add(new TrussPlane(plane));
                }
            }
            return copy;
        }
    }
}
