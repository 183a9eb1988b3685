/*
 * Defines plain data holders for serialized truss design data: fastening parts, floor end details
 * and their geometry zones, member forces, general design preferences, finish floor properties,
 * and fixings with their nail fixes and fixity settings. Each class has an empty constructor and
 * one that assigns every argument to the matching property without validation or copying, so a
 * list passed in is shared with the caller. Every int, float, double, bool and Guid property is
 * nullable, letting a value stay unassigned. The classes nest: Fixing holds Fix objects, and
 * FloorDetail holds Member lists and bearing details.
 */
using System;
using System.Collections.Generic;



namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Collects the fastening groups of one truss. Scabs, bearing blocks and lumber repairs share
    /// the ScabFastenings type, while top chords, bottom chords and webs each get their own
    /// PlyToPlyFastenings.
    /// </summary>
    public sealed class FasteningParts
    {
        public ScabFastenings Scabs { get; set; }
        public ScabFastenings BearingBlocks { get; set; }
        public ScabFastenings LumberRepairs { get; set; }
        public BraceFastening Braces { get; set; }
        public PlyToPlyFastenings PlyToPlyTopChords { get; set; }
        public PlyToPlyFastenings PlyToPlyBottomChords { get; set; }
        public PlyToPlyFastenings PlyToPlyWebs { get; set; }
        /// <summary>
        /// NumberOfBolts is stored on its own. Nothing here sums the web, bottom chord and top
        /// chord counts into it or checks that they agree.
        /// </summary>
        public int? NumberOfBolts { get; set; }
        public int? NumberOfWebBolts { get; set; }
        public int? NumberOfBCBolts { get; set; }
        public int? NumberOfTCBolts { get; set; }
        public PlyToPlyStatus Status { get; set; }
        /// <summary>
        /// Shared with whoever supplied the list; the empty constructor leaves it null.
        /// </summary>
        public List<VerticalTransferItem> VerticalTransferItems { get; set; }
        public FasteningParts()
        { }
        public FasteningParts(ScabFastenings scabs, ScabFastenings bearingBlocks, ScabFastenings lumberRepairs, BraceFastening braces, PlyToPlyFastenings plyToPlyTopChords, PlyToPlyFastenings plyToPlyBottomChords, PlyToPlyFastenings plyToPlyWebs, int? numberOfBolts, int? numberOfWebBolts, int? numberOfBCBolts, int? numberOfTCBolts, PlyToPlyStatus status, List<VerticalTransferItem> verticalTransferItems)
        {
            Scabs = scabs;
            BearingBlocks = bearingBlocks;
            LumberRepairs = lumberRepairs;
            Braces = braces;
            PlyToPlyTopChords = plyToPlyTopChords;
            PlyToPlyBottomChords = plyToPlyBottomChords;
            PlyToPlyWebs = plyToPlyWebs;
            NumberOfBolts = numberOfBolts;
            NumberOfWebBolts = numberOfWebBolts;
            NumberOfBCBolts = numberOfBCBolts;
            NumberOfTCBolts = numberOfTCBolts;
            Status = status;
            VerticalTransferItems = verticalTransferItems;
        }
    }

    /// <summary>
    /// Describes one floor truss detail. It covers its type, an optional mod file, placement,
    /// vertical counts, chord recuts, rafter geometry, trimming and short chord settings, plus
    /// detail members and top, bottom and interior bearing details.
    /// </summary>
    public sealed class FloorDetail
    {
        public DetailType? Type { get; set; }
        /// <summary>
        /// ModFile and ModFileRead are independent, so setting the path does not change the flag.
        /// </summary>
        public string ModFile { get; set; }
        public bool? ModFileRead { get; set; }
        public float? XLocation { get; set; }
        /// <summary>
        /// The vertical counts and ShortEndVerticalCounts are kept apart. Nothing checks that the
        /// list length or its entries match EndVerticals or FullEndVerticals.
        /// </summary>
        public int? EndVerticals { get; set; }
        public int? FullEndVerticals { get; set; }
        public List<int> ShortEndVerticalCounts { get; set; }
        public string IconToDraw { get; set; }
        public bool? IsTrimmableEnd { get; set; }
        public int? WhichEnd { get; set; }
        public int? RecutTC { get; set; }
        public int? RecutBC { get; set; }
        public float? FirecutTCExt { get; set; }
        public bool? AddVertToFirecut { get; set; }
        public bool? SquareCutTC { get; set; }
        public List<Member> DetailMembers { get; set; }
        /// <summary>
        /// Top, Bottom and Interior can all be set at once; the class does not restrict a detail to
        /// one bearing kind.
        /// </summary>
        public TopBearingFloorDetail Top { get; set; }
        public BottomBearingFloorDetail Bottom { get; set; }
        public InteriorBearingFloorDetail Interior { get; set; }
        public float? RafterHeelHeight { get; set; }
        public float? RafterSlope { get; set; }
        public float? RafterTCExt { get; set; }
        public int? Webs { get; set; }
        public float? RafterHoldback { get; set; }
        public bool? PlateExtendPastRafter { get; set; }
        public int? InteriorVerticals { get; set; }
        public float? DistToFirstVert { get; set; }
        public bool? UseSlopeMethod { get; set; }
        public AnalyticalDesignMethodEndChoice? AnalyticalDesignMethodEnd { get; set; }
        public TrimEndType? TrimType { get; set; }
        /// <summary>
        /// An int kept alongside the typed Type property; the two are not linked.
        /// </summary>
        public int? TopBearingDetailType { get; set; }
        public float? LowerBottomChordHoldBack { get; set; }
        public float? ShortBottomChordLength { get; set; }
        public int? ShortBottomChords { get; set; }
        public float? EndVerticalOffset { get; set; }
        public float? EndVerticalGap { get; set; }
        public Guid? ShortEndVerticalMaterialID { get; set; }

        public FloorDetail()
        { }
        /// <summary>
        /// Takes thirty-seven arguments in declaration order and assigns each unchanged. Neighbours
        /// often share a type, for example rafterHeelHeight, rafterSlope and rafterTCExt are
        /// consecutive float? parameters, so swapping two of them still compiles.
        /// </summary>
        public FloorDetail(DetailType? type, string modFile, bool? modFileRead, float? xLocation, int? endVerticals, int? fullEndVerticals, List<int> shortEndVerticalCounts, string iconToDraw, bool? isTrimmableEnd, int? whichEnd, int? recutTC, int? recutBC, float? firecutTCExt, bool? addVertToFirecut, bool? squareCutTC, List<Member> detailMembers, TopBearingFloorDetail top, BottomBearingFloorDetail bottom, InteriorBearingFloorDetail interior, float? rafterHeelHeight, float? rafterSlope, float? rafterTCExt, int? webs, float? rafterHoldback, bool? plateExtendPastRafter, int? interiorVerticals, float? distToFirstVert, bool? useSlopeMethod, AnalyticalDesignMethodEndChoice? analyticalDesignMethodEnd, TrimEndType? trimType, int? topBearingDetailType, float? lowerBottomChordHoldBack, float? shortBottomChordLength, int? shortBottomChords, float? endVerticalOffset, float? endVerticalGap, Guid? shortEndVerticalMaterialID)
        {
            Type = type;
            ModFile = modFile;
            ModFileRead = modFileRead;
            XLocation = xLocation;
            EndVerticals = endVerticals;
            FullEndVerticals = fullEndVerticals;
            ShortEndVerticalCounts = shortEndVerticalCounts;
            IconToDraw = iconToDraw;
            IsTrimmableEnd = isTrimmableEnd;
            WhichEnd = whichEnd;
            RecutTC = recutTC;
            RecutBC = recutBC;
            FirecutTCExt = firecutTCExt;
            AddVertToFirecut = addVertToFirecut;
            SquareCutTC = squareCutTC;
            DetailMembers = detailMembers;
            Top = top;
            Bottom = bottom;
            Interior = interior;
            RafterHeelHeight = rafterHeelHeight;
            RafterSlope = rafterSlope;
            RafterTCExt = rafterTCExt;
            Webs = webs;
            RafterHoldback = rafterHoldback;
            PlateExtendPastRafter = plateExtendPastRafter;
            InteriorVerticals = interiorVerticals;
            DistToFirstVert = distToFirstVert;
            UseSlopeMethod = useSlopeMethod;
            AnalyticalDesignMethodEnd = analyticalDesignMethodEnd;
            TrimType = trimType;
            TopBearingDetailType = topBearingDetailType;
            LowerBottomChordHoldBack = lowerBottomChordHoldBack;
            ShortBottomChordLength = shortBottomChordLength;
            ShortBottomChords = shortBottomChords;
            EndVerticalOffset = endVerticalOffset;
            EndVerticalGap = endVerticalGap;
            ShortEndVerticalMaterialID = shortEndVerticalMaterialID;
        }
    }
    /// <summary>
    /// Holds the geometry of one floor zone: left and right boundary lines, a point polygon, lists
    /// of top, bottom and web-start lines, lines for the opposite Posi region, and web pattern
    /// info.
    /// </summary>
    public sealed class FloorZone
    {
        public bool? Posi { get; set; }
        public MLine LineLeft { get; set; }
        public MLine LineRight { get; set; }
        /// <summary>
        /// The Point2D list is stored as given; nothing here closes or orders the polygon.
        /// </summary>
        public List<Point2D> Fpoly { get; set; }
        /// <summary>
        /// Each line list is kept by reference and stays null after the empty constructor.
        /// </summary>
        public List<MLine> LineTop { get; set; }
        public List<MLine> LineBottom { get; set; }
        public List<MLine> LineWebStart { get; set; }
        public List<MLine> OppositePosiRegion { get; set; }
        public WebPatInfo WebInfo { get; set; }
        public FloorZone()
        { }

        public FloorZone(bool? posi, MLine lineLeft, MLine lineRight, List<Point2D> fpoly, List<MLine> lineTop, List<MLine> lineBottom, List<MLine> lineWebStart, List<MLine> oppositePosiRegion, WebPatInfo webInfo)
        {
            Posi = posi;
            LineLeft = lineLeft;
            LineRight = lineRight;
            Fpoly = fpoly;
            LineTop = lineTop;
            LineBottom = lineBottom;
            LineWebStart = lineWebStart;
            OppositePosiRegion = oppositePosiRegion;
            WebInfo = webInfo;
        }
    }
    public sealed class Forces
    {
        public Forces()
        {
        }
        /// <summary>
        /// Assigns the values in the order stress, axial, shear, moment, type. The four floats
        /// share a type, so swapped arguments still compile.
        /// </summary>
        public Forces(float? fStress, float? fAxial, float? fShear, float? fMoment, ForceType? iFType)
        {
            FStress = fStress;
            FAxial = fAxial;
            FShear = fShear;
            FMoment = fMoment;
            IFType = iFType;
        }
        public float? FStress { get; set; }
        public float? FAxial { get; set; }
        public float? FShear { get; set; }
        public float? FMoment { get; set; }
        public ForceType? IFType { get; set; }
    }
    /// <summary>
    /// Gathers general truss design preferences. These include the continuity code, splice and
    /// lumber-cycling flags, analysis method choices, four lateral restraint settings, heel and
    /// vibration options, and per-member maximum CSI limits, plus the persisted-setting trio also
    /// used by FastenerSettings and FixityModel.
    /// </summary>
    public sealed class GeneralPreferences
    {
        public int? ContinuityCode { get; set; }
        public bool? DesignDeflection { get; set; }
        public bool? CheckStockLength { get; set; }
        public bool? StepLumber { get; set; }
        public bool? WetService { get; set; }
        public bool? LongSpanDesign { get; set; }
        public bool? PinnedSplices { get; set; }
        public bool? SpliceLocationsNeedChecking { get; set; }
        public bool? RevertPinnedSplices { get; set; }
        public bool? PinnedFieldSplices { get; set; }
        public bool? IgnorePartNumberForTimberContinuity { get; set; }
        public bool? UseShearForceForLumberCycling { get; set; }
        public AnalysisType? DesignMethodSelected { get; set; }
        public AnalogMethod? AnalogMethod { get; set; }
        public bool? AutoDoublePosi { get; set; }
        public bool? UseModBendCapacityFactor { get; set; }
        /// <summary>
        /// The four restraint values are assigned independently, with no relation kept between
        /// them.
        /// </summary>
        public LateralRestraint RestraintFlatTC { get; set; }
        public LateralRestraint RestraintTC { get; set; }
        public LateralRestraint RestraintBC { get; set; }
        public LateralRestraint TrussSheathing { get; set; }
        public bool? CycleHeelSolutionBeforeChordSizes { get; set; }
        public bool? DesignForVibration { get; set; }
        public int? ForintekTrussOverRide { get; set; }
        public bool? IgnoreFlatRoofPart9Factor { get; set; }
        public bool? CreateTrussesAutomatically { get; set; }
        public bool? EnableAdvancedHeelEditing { get; set; }
        public bool? ExcludeOverhangMoment { get; set; }
        public bool? CheckHangerFastenerInterference { get; set; }
        public PersistedPropertiesFlags? SettingFlags { get; set; }
        public string SettingName { get; set; }
        /// <summary>
        /// The three CSI limits are stored without range checks, and a null limit stays null.
        /// </summary>
        public float? MaxTopChordCSI { get; set; }
        public float? MaxBottomChordCSI { get; set; }
        public float? MaxWebCSI { get; set; }
        public bool? Unique { get; set; }
        public GeneralPreferences()
        {
        }

        /// <summary>
        /// Thirty-four arguments are assigned in order. Parameters two to twelve, designDeflection
        /// through useShearForceForLumberCycling, are eleven consecutive bool? values, so a
        /// misplaced one still compiles.
        /// </summary>
        public GeneralPreferences(int? continuityCode, bool? designDeflection, bool? checkStockLength, bool? stepLumber, bool? wetService, bool? longSpanDesign, bool? pinnedSplices, bool? spliceLocationsNeedChecking, bool? revertPinnedSplices, bool? pinnedFieldSplices, bool? ignorePartNumberForTimberContinuity, bool? useShearForceForLumberCycling, AnalysisType? designMethodSelected, AnalogMethod? analogMethod, bool? autoDoublePosi, bool? useModBendCapacityFactor, LateralRestraint restraintFlatTC, LateralRestraint restraintTC, LateralRestraint restraintBC, LateralRestraint trussSheathing, bool? cycleHeelSolutionBeforeChordSizes, bool? designForVibration, int? forintekTrussOverRide, bool? ignoreFlatRoofPart9Factor, bool? createTrussesAutomatically, bool? enableAdvancedHeelEditing, bool? excludeOverhangMoment, bool? checkHangerFastenerInterference, PersistedPropertiesFlags? settingFlags, string settingName, float? maxTopChordCSI, float? maxBottomChordCSI, float? maxWebCSI, bool? unique)
        {
            ContinuityCode = continuityCode;
            DesignDeflection = designDeflection;
            CheckStockLength = checkStockLength;
            StepLumber = stepLumber;
            WetService = wetService;
            LongSpanDesign = longSpanDesign;
            PinnedSplices = pinnedSplices;
            SpliceLocationsNeedChecking = spliceLocationsNeedChecking;
            RevertPinnedSplices = revertPinnedSplices;
            PinnedFieldSplices = pinnedFieldSplices;
            IgnorePartNumberForTimberContinuity = ignorePartNumberForTimberContinuity;
            UseShearForceForLumberCycling = useShearForceForLumberCycling;
            DesignMethodSelected = designMethodSelected;
            AnalogMethod = analogMethod;
            AutoDoublePosi = autoDoublePosi;
            UseModBendCapacityFactor = useModBendCapacityFactor;
            RestraintFlatTC = restraintFlatTC;
            RestraintTC = restraintTC;
            RestraintBC = restraintBC;
            TrussSheathing = trussSheathing;
            CycleHeelSolutionBeforeChordSizes = cycleHeelSolutionBeforeChordSizes;
            DesignForVibration = designForVibration;
            ForintekTrussOverRide = forintekTrussOverRide;
            IgnoreFlatRoofPart9Factor = ignoreFlatRoofPart9Factor;
            CreateTrussesAutomatically = createTrussesAutomatically;
            EnableAdvancedHeelEditing = enableAdvancedHeelEditing;
            ExcludeOverhangMoment = excludeOverhangMoment;
            CheckHangerFastenerInterference = checkHangerFastenerInterference;
            SettingFlags = settingFlags;
            SettingName = settingName;
            MaxTopChordCSI = maxTopChordCSI;
            MaxBottomChordCSI = maxBottomChordCSI;
            MaxWebCSI = maxWebCSI;
            Unique = unique;
        }
    }
    /// <summary>
    /// Describes an optional finish floor layer: whether it exists, its material name, thickness,
    /// spring constant and RE. The numbers use double rather than the float used elsewhere in this
    /// file.
    /// </summary>
    public sealed class FinishFloor
    {
        public double? SpringConstant { get; set; }
        /// <summary>
        /// Exists is independent of the other values, so a material or thickness can be set while
        /// Exists is false or null.
        /// </summary>
        public bool? Exists { get; set; }
        public string Material { get; set; }
        public double? Thick { get; set; }
        public double? RE { get; set; }
        public FinishFloor()
        {
        }

        public FinishFloor(double? springConstant, bool? exists, string material, double? thick, double? re)
        {
            SpringConstant = springConstant;
            Exists = exists;
            Material = material;
            Thick = thick;
            RE = re;
        }
    }

    /// <summary>
    /// Pairs a list of nail locations with a free-text condition string.
    /// </summary>
    public sealed class Fix
    {
        /// <summary>
        /// This is a List despite its name, stored by reference as passed.
        /// </summary>
        public List<NailLocation> NailLocationArray { get; set; }
        public string Condition { get; set; }
        public Fix()
        {
        }

        public Fix(List<NailLocation> nailLocationArray, string condition)
        {
            NailLocationArray = nailLocationArray;
            Condition = condition;
        }
    }
    /// <summary>
    /// Describes one fixing: an id and description, a support material code, the Fix for the
    /// girder, a list of Fix entries for trusses, an effective height and solution notes.
    /// </summary>
    public sealed class Fixing
    {
        public string Id { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// A bare int code; no enum or range limits it here.
        /// </summary>
        public int? SupportMaterial { get; set; }
        public Fix GirderFix { get; set; }
        public List<Fix> TrussFixArray { get; set; }
        /// <summary>
        /// Defaults to 0, and SolutionNotes to string.Empty. These initializers run before any
        /// constructor body, so the empty constructor keeps them. The full constructor overwrites
        /// both: passing null for effectiveHeight leaves it null, not 0.
        /// </summary>
        public float? EffectiveHeight { get; set; } = 0;
        public string SolutionNotes { get; set; } = string.Empty;
        public Fixing()
        {
        }

        public Fixing(string id, string description, int? supportMaterial, Fix girderFix, List<Fix> trussFixArray, float? effectiveHeight, string solutionNotes)
        {
            Id = id;
            Description = description;
            SupportMaterial = supportMaterial;
            GirderFix = girderFix;
            TrussFixArray = trussFixArray;
            EffectiveHeight = effectiveHeight;
            SolutionNotes = solutionNotes;
        }
    }
    /// <summary>
    /// Serialization mechanism for the FixityModel class in LormeNix.Truss (v12.3+)
    /// </summary>
    public sealed class FixityModel
    {
        /// <summary>
        /// ChordEndFixityForMatrix and the minimum span are stored as given. AutoFixUnstables is a
        /// separate flag with no link to them.
        /// </summary>
        public ChordEndFixities? ChordEndFixityForMatrix { get; set; }
        public float? MinSpanForFixedPitchBreaksOrHeels { get; set; }
        public bool? AutoFixUnstables { get; set; }
        public PersistedPropertiesFlags? SettingFlags { get; set; }
        public string SettingName { get; set; }
        public bool? Unique { get; set; }
        public FixityModel()
        {
        }
        /// <summary>
        /// Assigns the six arguments in order, ending with the persisted-setting trio shared with
        /// GeneralPreferences and FastenerSettings.
        /// </summary>
        public FixityModel(ChordEndFixities? chordEndFixityForMatrix, float? minSpanForFixedPitchBreaksOrHeels, bool? autoFixUnstables, PersistedPropertiesFlags? settingFlags, string settingName, bool? unique)
        {
            ChordEndFixityForMatrix = chordEndFixityForMatrix;
            MinSpanForFixedPitchBreaksOrHeels = minSpanForFixedPitchBreaksOrHeels;
            AutoFixUnstables = autoFixUnstables;
            SettingFlags = settingFlags;
            SettingName = settingName;
            Unique = unique;
        }
    }

    /// <summary>
    /// Pairs a MAT_FIXITY value with depth and thickness bounds. Each bound is stored as given, and
    /// nothing checks that a minimum is at most its maximum.
    /// </summary>
    public sealed class FixityToken
    {
        public MAT_FIXITY? FixityEnumValue { get; set; }
        public float? MaxDepth { get; set; }
        public float? MinDepth { get; set; }
        public float? MaxThickness { get; set; }
        public float? MinThickness { get; set; }

        public FixityToken()
        {
        }

        /// <summary>
        /// The argument order puts each maximum before its minimum: maxDepth, minDepth,
        /// maxThickness, minThickness. All four are float?, so passing a minimum first still
        /// compiles.
        /// </summary>
        public FixityToken(MAT_FIXITY? fixityEnumValue, float? maxDepth, float? minDepth, float? maxThickness, float? minThickness)
        {
            FixityEnumValue = fixityEnumValue;
            MaxDepth = maxDepth;
            MinDepth = minDepth;
            MaxThickness = maxThickness;
            MinThickness = minThickness;
        }
    }
}
