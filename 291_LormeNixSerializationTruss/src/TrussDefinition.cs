/*
 * Defines sealed, mutable data classes for truss settings, bracing, bearings, chords, ceilings and
 * connections. Each class has a parameterless constructor that leaves its properties at their
 * defaults. Each also has a constructor that assigns every argument to its property without
 * validation or copying. Every numeric and boolean property is nullable except those in
 * BirdBlockInfo, so an unset value reads as null rather than zero or false. Classes refer to each
 * other only through properties, for example ChordBracing holding two ChordBracingInfo objects and
 * Connection pointing to a next Connection, so no call order is required.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class BearingOptions
    {
        /// <summary>
        /// The preference list is stored exactly as passed and shared with whoever built it; null
        /// and an empty list remain distinct states.
        /// </summary>
        public List<BearingDesignOption> BearingDesignPref { get; set; }
        public Guid? BearingConsiderListID { get; set; }
        public Guid? BearingMatID { get; set; }
        /// <summary>
        /// CheckBearing and BearingCapacity are plain int? values with no range check; zero,
        /// negative and null are all stored as given.
        /// </summary>
        public int? CheckBearing { get; set; }
        public int? BearingCapacity { get; set; }
        public bool? UseBearingSizeKzcpFactor { get; set; }
        public float? BearingSupportDepth { get; set; }
        /// <summary>
        /// SettingFlags, SettingName and Unique also appear on BracingOptions with the same types,
        /// but each options object carries its own values and nothing here keeps the two in step.
        /// </summary>
        public PersistedPropertiesFlags? SettingFlags { get; set; }
        public string SettingName { get; set; }
        public BearingMaterialChoiceTypeEnum? BearingMaterialChoiceType { get; set; }
        public bool? IsDesignHangerAsStandardBearing { get; set; }
        public bool? Unique { get; set; }
        public BearingOptions()
        {
        }
        /// <summary>
        /// Twelve parameters follow property declaration order. bearingConsiderListID and
        /// bearingMatID are adjacent Guid? values, so swapping them in a positional call compiles
        /// without error; named arguments avoid that.
        /// </summary>
        public BearingOptions(List<BearingDesignOption> bearingDesignPref, Guid? bearingConsiderListID, Guid? bearingMatID, int? checkBearing, int? bearingCapacity, bool? useBearingSizeKzcpFactor,
            float? bearingSupportDepth, PersistedPropertiesFlags? settingFlags, string settingName, BearingMaterialChoiceTypeEnum? bearingMaterialChoiceType, bool? isDesignHangerAsStandardBearing, bool? unique)
        {
            BearingDesignPref = bearingDesignPref;
            BearingConsiderListID = bearingConsiderListID;
            BearingMatID = bearingMatID;
            CheckBearing = checkBearing;
            BearingCapacity = bearingCapacity;
            UseBearingSizeKzcpFactor = useBearingSizeKzcpFactor;
            BearingSupportDepth = bearingSupportDepth;
            SettingFlags = settingFlags;
            SettingName = settingName;
            BearingMaterialChoiceType = bearingMaterialChoiceType;
            IsDesignHangerAsStandardBearing = isDesignHangerAsStandardBearing;
            Unique = unique;
        }
    }

    /// <summary>
    /// Unlike the other classes here, these properties are plain bool and float. A default instance
    /// therefore reads as no rip on either chord with depths of 0, not as unset.
    /// </summary>
    public sealed class BirdBlockInfo
    {
        public bool RipTopChord { get; set; }
        public float RipTopChordDepth { get; set; }
        public bool RipBottomChord { get; set; }
        public float RipBottomChordDepth { get; set; }

        public BirdBlockInfo()
        {
        }

        /// <summary>
        /// Each depth is stored even when its matching rip flag is false. Nothing here ties a depth
        /// to its flag or rejects a negative depth.
        /// </summary>
        public BirdBlockInfo(bool ripTopChord, float ripTopChordDepth, bool ripBottomChord, float ripBottomChordDepth)
        {
            RipTopChord = ripTopChord;
            RipTopChordDepth = ripTopChordDepth;
            RipBottomChord = ripBottomChord;
            RipBottomChordDepth = ripBottomChordDepth;
        }
    }

    public sealed class BottomBearingFloorDetail
    {
        public float? FireCutOffset { get; set; }
        /// <summary>
        /// NumberRibbonNotches is stored separately from TopRibbonDepths, so nothing keeps the
        /// count equal to TopRibbonDepths.Count.
        /// </summary>
        public int? NumberRibbonNotches { get; set; }
        public List<float> TopRibbonDepths { get; set; }
        public float? BottomRibbonDepth { get; set; }
        public float? DoubleBCLength { get; set; }

        public BottomBearingFloorDetail()
        {
        }

        public BottomBearingFloorDetail(float? fireCutOffset, int? numberRibbonNotches, List<float> topRibbonDepths, float? bottomRibbonDepth, float? doubleBCLength)
        {
            FireCutOffset = fireCutOffset;
            NumberRibbonNotches = numberRibbonNotches;
            TopRibbonDepths = topRibbonDepths;
            BottomRibbonDepth = bottomRibbonDepth;
            DoubleBCLength = doubleBCLength;
        }
    }
    /// <summary>
    /// Holds one rigidity setting and one stiffness value for each of the X, Y and Z axes; each of
    /// the six may be null independently of the others.
    /// </summary>
    public sealed class BoundaryCond
    {
        public BoundaryCond()
        {
        }

        /// <summary>
        /// Arguments come as three rigidity values and then three stiffness values, each group
        /// ordered X, Y, Z. The this. prefix is required because each parameter name matches its
        /// property name exactly.
        /// </summary>
        public BoundaryCond(BoundaryCondition? iRigidX, BoundaryCondition? iRigidY, BoundaryCondition? iRigidZ, float? fStiffX, float? fStiffY, float? fStiffZ)
        {
            this.iRigidX = iRigidX;
            this.iRigidY = iRigidY;
            this.iRigidZ = iRigidZ;
            this.fStiffX = fStiffX;
            this.fStiffY = fStiffY;
            this.fStiffZ = fStiffZ;
        }

        public BoundaryCondition? iRigidX { get; set; }
        public BoundaryCondition? iRigidY { get; set; }
        public BoundaryCondition? iRigidZ { get; set; }
        public float? fStiffX { get; set; }
        public float? fStiffY { get; set; }
        public float? fStiffZ { get; set; }
    }

    public sealed class BraceFastening
    {
        public Guid? ID { get; set; }
        public Guid? FastenerID { get; set; }
        public int? Count { get; set; }

        public BraceFastening()
        {
        }

        /// <summary>
        /// ID and FastenerID are both Guid?, so passing them in the wrong order compiles silently.
        /// Count is stored without a range check.
        /// </summary>
        public BraceFastening(Guid? id, Guid? fastenerID, int? count)
        {
            ID = id;
            FastenerID = fastenerID;
            Count = count;
        }
    }
    public sealed class BracingOptions
    {
        /// <summary>
        /// MaxBraces is stored as given even when IsDesignLateralBrace is false or null; nothing
        /// here links the two.
        /// </summary>
        public bool? IsDesignLateralBrace { get; set; }
        public int? MaxBraces { get; set; }
        public Guid? LateralBraFinalMatID { get; set; }
        public Guid? BraceInvID { get; set; }
        public FixityToken MatFixityBrcToken { get; set; }
        public Guid? LateralBraStartMatID { get; set; }
        public BracingTypeFlag? OpPermBracing { get; set; }
        public BracingTypeFlag? IpPermanentBracing { get; set; }
        public BracingTypeFlag? OpTempTCBracing { get; set; }
        public BracingTypeFlag? OpTempBCBracing { get; set; }
        public int? LateralBracingNailType { get; set; }
        public PersistedPropertiesFlags? SettingFlags { get; set; }
        public string SettingName { get; set; }
        public bool? ShouldDisableAdvanced { get; set; }
        public bool? Unique { get; set; }

        public BracingOptions()
        {
        }

        /// <summary>
        /// Parameters follow declaration order, so lateralBraFinalMatID comes before
        /// lateralBraStartMatID, with braceInvID and matFixityBrcToken between them. The four
        /// BracingTypeFlag? arguments are adjacent and same-typed, so a positional call can swap
        /// them without a compile error.
        /// </summary>
        public BracingOptions(bool? isDesignLateralBrace, int? maxBraces, Guid? lateralBraFinalMatID, Guid? braceInvID, FixityToken matFixityBrcToken, Guid? lateralBraStartMatID,
            BracingTypeFlag? opPermBracing, BracingTypeFlag? ipPermanentBracing, BracingTypeFlag? opTempTCBracing, BracingTypeFlag? opTempBCBracing,
            int? lateralBracingNailType, PersistedPropertiesFlags? settingFlags, string settingName, bool? shouldDisableAdvanced, bool? unique)
        {
            IsDesignLateralBrace = isDesignLateralBrace;
            MaxBraces = maxBraces;
            LateralBraFinalMatID = lateralBraFinalMatID;
            BraceInvID = braceInvID;
            MatFixityBrcToken = matFixityBrcToken;
            LateralBraStartMatID = lateralBraStartMatID;
            OpPermBracing = opPermBracing;
            IpPermanentBracing = ipPermanentBracing;
            OpTempTCBracing = opTempTCBracing;
            OpTempBCBracing = opTempBCBracing;
            LateralBracingNailType = lateralBracingNailType;
            SettingFlags = settingFlags;
            SettingName = settingName;
            ShouldDisableAdvanced = shouldDisableAdvanced;
            Unique = unique;
        }
    }

    /// <summary>
    /// CamMethod and CamFinesse are declared without ?, unlike the other four properties. The
    /// parameterless constructor therefore leaves them at their types' default values rather than
    /// null.
    /// </summary>
    public sealed class CAMdeflection
    {
        public CAMdeflection()
        {
        }

        public CAMdeflection(CAMMethod camMethod, CAMFinesse camFinesse, bool? isCambered, int? deflLoadCase, float? mxAbsolute, bool? isSingleSpan)
        {
            CamMethod = camMethod;
            CamFinesse = camFinesse;
            IsCambered = isCambered;
            DeflLoadCase = deflLoadCase;
            MxAbsolute = mxAbsolute;
            IsSingleSpan = isSingleSpan;
        }

        public CAMMethod CamMethod { get; set; }
        public CAMFinesse CamFinesse { get; set; }
        public bool? IsCambered { get; set; }
        /// <summary>
        /// DeflLoadCase holds a load case only as an int? number; nothing here checks that it
        /// matches an existing case.
        /// </summary>
        public int? DeflLoadCase { get; set; }
        public float? MxAbsolute { get; set; }
        public bool? IsSingleSpan { get; set; }
    }

    public sealed class CantiLeverOptions
    {
        /// <summary>
        /// The left and right web options are independent int? codes; a null on one side has no
        /// effect on the other.
        /// </summary>
        public int? LeftWebOption { get; set; }
        public int? RightWebOption { get; set; }

        public CantiLeverOptions()
        {
        }
        public CantiLeverOptions(int? leftWebOption, int? rightWebOption)
        {
            LeftWebOption = leftWebOption;
            RightWebOption = rightWebOption;
        }
    }

    public sealed class CarriedTruss
    {
        /// <summary>
        /// Id and ModeledTrussID are separate Guid? values; nothing in this class links or compares
        /// them.
        /// </summary>
        public Guid? Id { get; set; }
        public Guid? ModeledTrussID { get; set; }
        public string Name { get; set; }
        public Guid? EntityTypeID { get; set; }
        public string MemberLabel { get; set; }
        public string Species { get; set; }
        /// <summary>
        /// IsSkewed, SkewAngle and Skew are stored independently. A skew angle can be set while
        /// IsSkewed is false or null, and nothing here reconciles them.
        /// </summary>
        public bool? IsSkewed { get; set; }
        public bool? IsSloped { get; set; }
        public bool? IsCalcHeel { get; set; }
        public bool? IsWall { get; set; }
        public bool? IsHoldDown { get; set; }
        public bool? IsUseActualJointGroup { get; set; }
        public bool? IsMainTrussOutrigger { get; set; }
        public bool? IsInFill { get; set; }
        public int? Quantity { get; set; }
        public int? Plies { get; set; }
        public int? FailType { get; set; }
        public int? BearingIndex { get; set; }
        /// <summary>
        /// WallWoodGroup is long? and MatInvID is uint?, the only properties of those types here. A
        /// uint? cannot hold a negative number, so values coming from signed sources need care.
        /// </summary>
        public long? WallWoodGroup { get; set; }
        public uint? MatInvID { get; set; }
        public float? SupportSpan { get; set; }
        public float? SkewAngle { get; set; }
        public float? Angle { get; set; }
        public float? VerticalAngle { get; set; }
        public float? Depth { get; set; }
        public float? Thickness { get; set; }
        public float? BearingMbrHeelOff { get; set; }
        /// <summary>
        /// TrussLoc, BearingLoc and MainTrussLoc are three separate locations; none is computed
        /// from another.
        /// </summary>
        public Point2D TrussLoc { get; set; }
        public Point2D BearingLoc { get; set; }
        public Point2D MainTrussLoc { get; set; }
        public TrussSkew? Skew { get; set; }
        public TrussHorzDir? HorzDir { get; set; }
        public TrussVertDir? VertDir { get; set; }
        public TrussPosition? TrussPos { get; set; }
        public ChordType? ChordType { get; set; }
        public ChordType? GirderChordType { get; set; }
        public List<MemberPoly> MemberPolyCollection { get; set; }
        public List<HangerLoadCase> LoadCaseList { get; set; }
        public Guid? MaterialID { get; set; }
        public int? TimberGroup { get; set; }
        public List<MinimumSideNailingValue> MinimumSideNailingRequirements { get; set; }
        /// <summary>
        /// LoadCaseList and HangerLoadList share the element type HangerLoadCase but are separate
        /// properties. Filling one does not fill the other.
        /// </summary>
        public List<HangerLoadCase> HangerLoadList { get; set; }
        /// <summary>
        /// LoadingIsCorrupted is only a stored flag; nothing in this class reads it or uses it to
        /// guard the load lists.
        /// </summary>
        public bool? LoadingIsCorrupted { get; set; }
        public Guid? ConsiderListID { get; set; }

        public bool? IsFlat { get; set; }

        public float? BearingModFactor { get; set; }

        public CarriedTruss()
        {
        }

        /// <summary>
        /// Takes all 46 values with no defaults, in property order. It includes runs of eight bool?
        /// and seven float? parameters, so a positional call can shift a value into its neighbour
        /// without a compile error; named arguments avoid this.
        /// </summary>
        public CarriedTruss(Guid? id, Guid? modeledTrussID, string name, Guid? entityTypeID,
        string memberLabel, string species, bool? isSkewed, bool? isSloped, bool? isCalcHeel,
        bool? isWall, bool? isHoldDown, bool? isUseActualJointGroup,
        bool? isMainTrussOutrigger, bool? isInFill, int? quantity, int? plies, int? failType, int? bearingIndex,
        long? wallWoodGroup, uint? matInvID, float? supportSpan, float? skewAngle, float? angle, float? verticalAngle,
        float? depth, float? thickness, float? bearingMbrHeelOff, Point2D trussLoc, Point2D bearingLoc, Point2D mainTrussLoc,
        TrussSkew? skew, TrussHorzDir? horzDir, TrussVertDir? vertDir, TrussPosition? trussPos, ChordType? chordType,
        ChordType? girderChordType, List<MemberPoly> memberPolyCollection, List<HangerLoadCase> loadCaseList, Guid? materialID,
        int? timberGroup, List<MinimumSideNailingValue> minimumSideNailingRequirements, List<HangerLoadCase> hangerLoadList, bool? loadingIsCorrupted, Guid? considerListID, bool? isFlat, float? bearingModFactor)
        {
            this.Id = id;
            this.ModeledTrussID = modeledTrussID;
            this.Name = name;
            this.EntityTypeID = entityTypeID;
            this.MemberLabel = memberLabel;
            this.Species = species;
            this.IsSkewed = isSkewed;
            this.IsSloped = isSloped;
            this.IsCalcHeel = isCalcHeel;
            this.IsWall = isWall;
            this.IsHoldDown = isHoldDown;
            this.IsUseActualJointGroup = isUseActualJointGroup;
            this.IsMainTrussOutrigger = isMainTrussOutrigger;
            this.IsInFill = isInFill;
            this.Quantity = quantity;
            this.Plies = plies;
            this.FailType = failType;
            this.BearingIndex = bearingIndex;
            this.WallWoodGroup = wallWoodGroup;
            this.MatInvID = matInvID;
            this.SupportSpan = supportSpan;
            this.SkewAngle = skewAngle;
            this.Angle = angle;
            this.VerticalAngle = verticalAngle;
            this.Depth = depth;
            this.Thickness = thickness;
            this.BearingMbrHeelOff = bearingMbrHeelOff;
            this.TrussLoc = trussLoc;
            this.BearingLoc = bearingLoc;
            this.MainTrussLoc = mainTrussLoc;
            this.Skew = skew;
            this.HorzDir = horzDir;
            this.VertDir = vertDir;
            this.TrussPos = trussPos;
            this.ChordType = chordType;
            this.GirderChordType = girderChordType;
            this.MemberPolyCollection = memberPolyCollection;
            this.LoadCaseList = loadCaseList;
            this.MaterialID = materialID;
            this.TimberGroup = timberGroup;
            this.MinimumSideNailingRequirements = minimumSideNailingRequirements;
            this.HangerLoadList = hangerLoadList;
            this.LoadingIsCorrupted = loadingIsCorrupted;
            this.ConsiderListID = considerListID;
            // IsFlat and BearingModFactor are the last two parameters, so any positional call must
            // supply every earlier argument to reach them.
            this.IsFlat = isFlat;
            this.BearingModFactor = bearingModFactor;
        }
    }

    public sealed class Ceiling
    {
        public double? SpringConstant { get; set; }
        public bool? Exists { get; set; }
        /// <summary>
        /// Thickness is held twice, as StringThick and DoubleThick, with no conversion between
        /// them; setting one leaves the other unchanged.
        /// </summary>
        public string StringThick { get; set; }
        public double? DoubleThick { get; set; }
        public double? REAPerp { get; set; }
        public double? REIPerp { get; set; }

        public double? REIPara { get; set; }

        public Ceiling()
        { }

        /// <summary>
        /// Argument order differs from declaration order: rEIPara is sixth and rEIPerp seventh,
        /// right after rEAPerp. Positional callers must therefore pass the parallel value before
        /// the perpendicular one.
        /// </summary>
        public Ceiling(double? springConstant, bool? exists, string stringThick, double? doubleThick, double? rEAPerp, double? rEIPara, double? rEIPerp)
        {
            SpringConstant = springConstant;
            Exists = exists;
            StringThick = stringThick;
            DoubleThick = doubleThick;
            REAPerp = rEAPerp;
            REIPara = rEIPara;
            REIPerp = rEIPerp;
        }
    }
    public sealed class Chord2
    {
        public Chord2() { }
        /// <summary>
        /// iID, iType, fAngle and panels use the same names as their properties, so this. is needed
        /// to assign them. StartJoint and EndJoint need no prefix because their parameters differ
        /// in case.
        /// </summary>
        public Chord2(Joint2 startJoint, Joint2 endJoint, int? iID, ChordType? iType, float? fAngle, List<Panel2> panels)
        {
            StartJoint = startJoint;
            EndJoint = endJoint;
            this.iID = iID;
            this.iType = iType;
            this.fAngle = fAngle;
            this.panels = panels;
        }

        public Joint2 StartJoint { get; set; }
        public Joint2 EndJoint { get; set; }
        public int? iID { get; set; }
        public ChordType? iType { get; set; }
        public float? fAngle { get; set; }
        /// <summary>
        /// The Panel2 list is stored as given; nothing checks its order or that its panels relate
        /// to StartJoint and EndJoint.
        /// </summary>
        public List<Panel2> panels { get; set; }
    }

    public sealed class ChordBracing
    {
        public ChordBracing() { }
        /// <summary>
        /// Permanent and temporary bracing are kept as two separate ChordBracingInfo objects,
        /// either of which may be null. End1 and End2 values are independent, so an offset can be
        /// set for an end whose brace flag is false.
        /// </summary>
        public ChordBracing(ChordBracingInfo braceInfoPermanent, ChordBracingInfo braceInfoTemporary, bool? braceAtEnd1, bool? braceAtEnd2, float? offsetEnd1, float? offsetEnd2)
        {
            BraceInfoPermanent = braceInfoPermanent;
            BraceInfoTemporary = braceInfoTemporary;
            BraceAtEnd1 = braceAtEnd1;
            BraceAtEnd2 = braceAtEnd2;
            OffsetEnd1 = offsetEnd1;
            OffsetEnd2 = offsetEnd2;
        }
        public ChordBracingInfo BraceInfoPermanent { get; set; }
        public ChordBracingInfo BraceInfoTemporary { get; set; }
        public bool? BraceAtEnd1 { get; set; }
        public bool? BraceAtEnd2 { get; set; }
        public float? OffsetEnd1 { get; set; }
        public float? OffsetEnd2 { get; set; }
    }

    public sealed class ChordBracingInfo
    {
        public ChordBracingInfo() { }
        public ChordBracingInfo(BracingTypeFlag? braceType, int? locationCount, int? bracesPerLocation, float? maxUnbrLen, float? diagonalBraceSpacing, Material latBrcMat, bool? isDiagonalBracingFailed) 
        {
            BraceType = braceType;
            LocationCount = locationCount;
            BracesPerLocation = bracesPerLocation;
            MaxUnbrLen = maxUnbrLen;
            DiagonalBraceSpacing = diagonalBraceSpacing;
            LatBrcMat = latBrcMat;
            IsDiagonalBracingFailed = isDiagonalBracingFailed;
        }
        public BracingTypeFlag? BraceType { get; set; }
        /// <summary>
        /// LocationCount and BracesPerLocation are stored separately with no range checks; nothing
        /// here derives a total from them.
        /// </summary>
        public int? LocationCount { get; set; }
        public int? BracesPerLocation { get; set; }
        public float? MaxUnbrLen { get; set; }
        public float? DiagonalBraceSpacing { get; set; }
        public Material LatBrcMat { get; set; }
        public bool? IsDiagonalBracingFailed { get; set; }
    }

    public sealed class ChordFailFlags
    {
        public ChordFailFlags() { }
        /// <summary>
        /// Parameter names drop the Is prefix: stockLengthFailed sets IsStockLengthFailed and
        /// lSLLengthExceeded sets IsLSLLengthExceeded.
        /// </summary>
        public ChordFailFlags(bool? stockLengthFailed, bool? lSLLengthExceeded)
        {
            IsStockLengthFailed = stockLengthFailed;
            IsLSLLengthExceeded = lSLLengthExceeded;
        }
        public bool? IsStockLengthFailed { get; set; }
        public bool? IsLSLLengthExceeded { get; set; }
    }

    public sealed class ComparisonBearing
    {
        public ComparisonBearing()
        {
        }

        /// <summary>
        /// Start and End are stored as given; nothing orders them or checks that they differ.
        /// </summary>
        public ComparisonBearing(Point2D start, Point2D end, SupportType? supportType, SnapDirection? snap, Justification? justification, SupportingEntityType? supportingEntityType)
        {
            Start = start;
            End = end;
            SupportType = supportType;
            Snap = snap;
            Justification = justification;
            SupportingEntityType = supportingEntityType;
        }

        public Point2D Start { get; set; }
        public Point2D End { get; set; }
        public SupportType? SupportType { get; set; }
        public SnapDirection? Snap { get; set; }
        public Justification? Justification { get; set; }
        public SupportingEntityType? SupportingEntityType { get; set; }
    }
    public sealed class ComPnt
    {
        public ComPnt() { }
        /// <summary>
        /// NComPts is passed separately from the point array, so nothing here ties it to
        /// FptComPnts.Length.
        /// </summary>
        public ComPnt(JntMem pjmem1, JntMem pjmem2, Point2D[] fptComPnts, int? nComPts)
        {
            Pjmem1 = pjmem1;
            Pjmem2 = pjmem2;
            FptComPnts = fptComPnts;
            NComPts = nComPts;
        }
        public JntMem Pjmem1 { get; set; }
        public JntMem Pjmem2 { get; set; }
        public Point2D[] FptComPnts { get; set; }
        public int? NComPts { get; set; }
    }

    public sealed class Connection
    {
        public Connection() { }
        /// <summary>
        /// Lines and Poly are stored by reference and stay shared with the caller. NextConnection
        /// links Connection objects into a chain, which ends where NextConnection is null.
        /// </summary>
        public Connection(Line[] lines, int? side, Member member, List<Point2D> poly, Connection nextConnection)
        {
            Lines = lines;
            Side = side;
            this.Member = member;
            Poly = poly;
            NextConnection = nextConnection;
        }
        public Line[] Lines { get; set; }
        public int? Side { get; set; }
        public Member Member { get; set; }
        public List<Point2D> Poly { get; set; }
        public Connection NextConnection { get; set; }
    }
}
