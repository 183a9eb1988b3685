using System;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Accessory;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of an outlooker framing set, which no part declares (written from part 004's
    /// outlooker members and their factory, which read them, and part 088's input command, manager and
    /// fabricator, which make, copy and change them): the set's kind, the fabrication types of its
    /// outlookers and heel blocks, its verge (overlap, span material and analysis data, overhang), and
    /// its fascias (eave and rake kinds, the eave fascia's justification, the rake fascia material and
    /// the fascia members' extension). Only the settings part 004 reads so far; part 088 adds its own.
    /// </summary>
    [Serializable]
    public class OutlookerFramingProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        /// <summary>
        /// The settings start as their fields' defaults (the property grid's base asks for this).
        /// </summary>
        public override void InitializeDefaultValues()
        {
        }

        public OutlookerFramingProperties()
        {
        }

        public OutlookerFramingProperties(OutlookerFramingProperties source)
        {
            Type = source.Type;
            OutlookersFabricationType = source.OutlookersFabricationType;
            OutlookersHeelBlockingFabricationType = source.OutlookersHeelBlockingFabricationType;
            VergeOverlap = source.VergeOverlap;
            VergeSpanMaterial = source.VergeSpanMaterial;
            VergeSpanAnalysisInfo = source.VergeSpanAnalysisInfo;
            VergeOverhangDistance = source.VergeOverhangDistance;
            EaveFasciaType = source.EaveFasciaType;
            RakeFasciaType = source.RakeFasciaType;
            EaveFasciaJustification = source.EaveFasciaJustification;
            RakeFasciaMaterial = source.RakeFasciaMaterial;
            FasciaMemberExtension = source.FasciaMemberExtension;
            InfillBlockingRunDirection = source.InfillBlockingRunDirection;
            AutoCalculateBackSpan = source.AutoCalculateBackSpan;
            NumberOfBackspanTrusses = source.NumberOfBackspanTrusses;
            BlockingMaterial = source.BlockingMaterial;
            OutriggerMaterial = source.OutriggerMaterial;
            VergeOverhangMaterial = source.VergeOverhangMaterial;
            EaveFasciaMaterial = source.EaveFasciaMaterial;
            EaveFasciaAnalysisInfo = source.EaveFasciaAnalysisInfo;
            RakeFasciaAnalysisInfo = source.RakeFasciaAnalysisInfo;
            RakeFasciaJustification = source.RakeFasciaJustification;
            FasciaTrimToMembers = source.FasciaTrimToMembers;
            LengthOverrideFacsia = source.LengthOverrideFacsia;
            IncludeMaterials = source.IncludeMaterials;
            CantileverBattenInfillType = source.CantileverBattenInfillType;
            OutriggerBattenInfillType = source.OutriggerBattenInfillType;
            IncludeEaveOverhangInfill = source.IncludeEaveOverhangInfill;
            EaveOverhangInfillOffset = source.EaveOverhangInfillOffset;
            IncludeOutriggerBlocking = source.IncludeOutriggerBlocking;
            IncludeOverhangHeelBlocking = source.IncludeOverhangHeelBlocking;
            ExtendHeelMemberToBackspanMember = source.ExtendHeelMemberToBackspanMember;
            HeelMemberJustification = source.HeelMemberJustification;
            FirstInfillMbrDist = source.FirstInfillMbrDist;
            FirstInfillPly = source.FirstInfillPly;
            InfillPly = source.InfillPly;
            InfillHeelOffset = source.InfillHeelOffset;
            InfillHighHeelOffset = source.InfillHighHeelOffset;
            InfillRidgeOffset = source.InfillRidgeOffset;
            InfillMemberExtension = source.InfillMemberExtension;
            InfillSpacing = source.InfillSpacing;
            InfillOrientation = source.InfillOrientation;
            InfillSpacingOrientation = source.InfillSpacingOrientation;
            InfillStartLocation = source.InfillStartLocation;
            StackedTopChord = source.StackedTopChord;
            ParapetMaterialProperties = source.ParapetMaterialProperties;
            ParapetLeftEndOffset = source.ParapetLeftEndOffset;
            ParapetRightEndOffset = source.ParapetRightEndOffset;
            ParapetVerticalMemberHeight = source.ParapetVerticalMemberHeight;
            ParapetVerticalMemberDropHeight = source.ParapetVerticalMemberDropHeight;
        }

        /// <summary>
        /// How the heel member sits against the heel: flush with its bottom, or short of it.
        /// </summary>
        public enum HeelMemberAlignment
        {
            Flushbottom,
            Shortbottom
        }


        /// <summary>
        /// Which way the set's infill blocking runs (part 088's outlooker fabricator).
        /// </summary>
        public OutlookerInfillBlockingRunDirection InfillBlockingRunDirection { get; set; }

        /// <summary>
        /// Whether the number of back span trusses is worked out from the overhang.
        /// </summary>
        public bool AutoCalculateBackSpan { get; set; }

        /// <summary>
        /// The trusses behind the overhang the outlookers run back over.
        /// </summary>
        public int NumberOfBackspanTrusses { get; set; }

        /// <summary>
        /// The material of the blocking between outlookers.
        /// </summary>
        public DesignMaterialSelection BlockingMaterial { get; set; }

        public DesignMaterialSelection OutriggerMaterial { get; set; }

        public DesignMaterialSelection VergeOverhangMaterial { get; set; }

        public DesignMaterialSelection EaveFasciaMaterial { get; set; }

        public MaterialAnalysisInfo EaveFasciaAnalysisInfo { get; set; }

        public MaterialAnalysisInfo RakeFasciaAnalysisInfo { get; set; }

        public FasciaJustification RakeFasciaJustification { get; set; }

        /// <summary>
        /// Whether the fascias are trimmed to the members, their length override, and whether materials are supplied.
        /// </summary>
        public bool FasciaTrimToMembers { get; set; }

        public float LengthOverrideFacsia { get; set; }

        public bool IncludeMaterials { get; set; }

        public CantileverBattenInfillPlacement CantileverBattenInfillType { get; set; }

        public OutriggerBattenInfillPlacement OutriggerBattenInfillType { get; set; }

        /// <summary>
        /// The infill members: which are made, their offsets from the heel, high heel and ridge, their extension, spacing, plies, orientation and where the run starts.
        /// </summary>
        public bool IncludeEaveOverhangInfill { get; set; }

        public float EaveOverhangInfillOffset { get; set; }

        public bool IncludeOutriggerBlocking { get; set; }

        public bool IncludeOverhangHeelBlocking { get; set; }

        public bool ExtendHeelMemberToBackspanMember { get; set; }

        public HeelMemberAlignment HeelMemberJustification { get; set; }

        /// <summary>
        /// The distance of the first infill member (null: at the spacing).
        /// </summary>
        public float? FirstInfillMbrDist { get; set; }

        public int FirstInfillPly { get; set; }

        public int InfillPly { get; set; }

        public float InfillHeelOffset { get; set; }

        public float InfillHighHeelOffset { get; set; }

        public float InfillRidgeOffset { get; set; }

        public float InfillMemberExtension { get; set; }

        public float InfillSpacing { get; set; }

        public Orientation InfillOrientation { get; set; }

        public RoofMemberSpacingOrientation InfillSpacingOrientation { get; set; }

        public OutlookerInfillStartLocation InfillStartLocation { get; set; }

        /// <summary>
        /// How the outlooker trusses' top chords are stacked.
        /// </summary>
        public TrussStackedChord StackedTopChord { get; set; }

        /// <summary>
        /// The parapet: its members' materials, end offsets and vertical members' height and drop.
        /// </summary>
        public TrussTypeMaterialProperties ParapetMaterialProperties { get; set; }

        public float ParapetLeftEndOffset { get; set; }

        public float ParapetRightEndOffset { get; set; }

        public float ParapetVerticalMemberHeight { get; set; }

        public float ParapetVerticalMemberDropHeight { get; set; }

        public OutlookerSetType Type { get; set; }

        public FabricatedType OutlookersFabricationType { get; set; }

        public FabricatedType OutlookersHeelBlockingFabricationType { get; set; }

        /// <summary>
        /// How far a verge sprocket overlaps the verge span member.
        /// </summary>
        public float VergeOverlap { get; set; }

        public DesignMaterialSelection VergeSpanMaterial { get; set; }

        public MaterialAnalysisInfo VergeSpanAnalysisInfo { get; set; }

        /// <summary>
        /// The verge's overhang from its end support (a vergeside set's; 0 for the other kinds).
        /// </summary>
        public float VergeOverhangDistance { get; set; }

        public OutlookerFasciaType EaveFasciaType { get; set; }

        public OutlookerFasciaType RakeFasciaType { get; set; }

        public FasciaJustification EaveFasciaJustification { get; set; }

        public DesignMaterialSelection RakeFasciaMaterial { get; set; }

        /// <summary>
        /// How far a purlin set's eave fascia runs on past its infill support.
        /// </summary>
        public float FasciaMemberExtension { get; set; }
    }

    /// <summary>
    /// Which way an outlooker set's infill blocking runs: along the members, or across them.
    /// </summary>
    public enum OutlookerInfillBlockingRunDirection
    {
        ParallelToMembers,
        PerpendicularToMembers
    }

    /// <summary>
    /// Where the run of infill members starts: at the run end or at the rise end.
    /// </summary>
    public enum OutlookerInfillStartLocation
    {
        RunEnd,
        RiseEnd
    }

    /// <summary>
    /// Which way the battens of cantilever and outrigger infill run.
    /// </summary>
    public enum CantileverBattenInfillPlacement
    {
        BattensRunDirection,
        BattensRiseDirection
    }

    public enum OutriggerBattenInfillPlacement
    {
        BattensRunDirection,
        BattensRiseDirection
    }
}
