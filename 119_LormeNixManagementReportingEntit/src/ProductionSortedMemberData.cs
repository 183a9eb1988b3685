/*
 * Holds one member record for a production-sorted report as a flat set of values, with no logic of
 * its own. The constructor takes every value positionally, hands pieceId to the IntData base and
 * copies each other argument into the private field of the same name. The properties return those
 * fields unchanged. Nothing is computed, checked or normalised, so null strings, zero or negative
 * lengths and inconsistent counts reach readers exactly as supplied. Only ParentSpan,
 * ParentBaseSpan and ParentMaxSpan can change after construction; every other value is fixed once
 * the object exists.
 */
namespace LormeNix.Management.Reporting.Entities
{
    public class ProductionSortedMemberData : IntData
    {
        /// <summary>
        /// Kept apart from the piece id, which goes to the base constructor instead of a field
        /// here. The two ids are never compared or related in this class, so nothing stops a caller
        /// passing the same number for both.
        /// </summary>
        private long _parentId;
        private string _workstation;
        /// <summary>
        /// Stored exactly as given. This class does no sorting itself, so any ordering by this
        /// value is done by code that reads ProductionSortOrder, and duplicate or negative values
        /// are accepted.
        /// </summary>
        private int _productionSortOrder;
        private string _externalLabel;
        private string _parentLabel;
        private string _parentEntityType;
        /// <summary>
        /// The numeric type and its display name arrive as two independent arguments and are never
        /// cross-checked. A caller that changes one must supply a matching other, or readers will
        /// see a name that disagrees with the number.
        /// </summary>
        private int _memberType;
        private string _memberTypeName;
        private string _material;
        /// <summary>
        /// An int with no range check, so zero or a negative quantity is stored and returned
        /// unchanged.
        /// </summary>
        private int _quantity;
        /// <summary>
        /// Every length from here through _seatLength is a single-precision float. A caller holding
        /// double values must cast them, which keeps only about seven significant digits; for
        /// example, 1234.56789 comes back as roughly 1234.568.
        /// </summary>
        private float _overallLength;
        private float _topSideLength;
        private float _bottomSideLength;
        private float _longsideLength;
        private float _centerLength;
        private float _l2Length;
        private float _zLength;
        private float _cutFromLength;
        private float _pickingLength;
        private float _plumbLength;
        private float _buttLength;
        private float _scarfLength;
        private float _seatLength;
        /// <summary>
        /// Three counts stored independently. The class does not require left plus right to equal
        /// the total, and does not tie the total to how many of the six cut slots below hold
        /// values; for example, 2, 0 and 0 are accepted together.
        /// </summary>
        private int _numberOfCuts;
        private int _numberOfLeftCuts;
        private int _numberOfRightCuts;
        /// <summary>
        /// Cuts are held in six fixed numbered slots, one each for length and angle, rather than in
        /// a list. A member with more than six cuts has no slot for the seventh, and adding slots
        /// means a new field, argument, assignment and property for each.
        /// </summary>
        private float _cut1Length;
        private float _cut2Length;
        private float _cut3Length;
        private float _cut4Length;
        private float _cut5Length;
        private float _cut6Length;
        private float _cut1Angle;
        private float _cut2Angle;
        private float _cut3Angle;
        private float _cut4Angle;
        private float _cut5Angle;
        private float _cut6Angle;
        /// <summary>
        /// Each end's bevel is a numeric type, its text form, two angles and two offsets; the right
        /// end below mirrors this layout. As with the member type, the number and the text are
        /// stored side by side with no check that they agree.
        /// </summary>
        private int _bevelLeftType;
        private string _bevelLeftTypeText;
        private float _bevelLeftAngle1;
        private float _bevelLeftAngle2;
        private float _bevelLeftOffset1;
        private float _bevelLeftOffset2;
        private int _bevelRightType;
        private string _bevelRightTypeText;
        private float _bevelRightAngle1;
        private float _bevelRightAngle2;
        private float _bevelRightOffset1;
        private float _bevelRightOffset2;
        /// <summary>
        /// Geometry is held as an opaque string that this class never parses. Its format is
        /// whatever the code that builds these records writes and the report code reads, and a null
        /// or empty value is accepted.
        /// </summary>
        private string _cutPolygon;
        /// <summary>
        /// Four independent flags. No combination is rejected, so both TurboWeb flags, or both
        /// rounded ends, may be true at once.
        /// </summary>
        private bool _usesTurboWebCutting;
        private bool _usesTurboWebStockCutting;
        private bool _isRoundedLeft;
        private bool _isRoundedRight;

        /// <summary>
        /// This run of saw settings, through _metracutBevelTypeRight, matches the constructor
        /// arguments one for one in the same order. Most are floats that sit next to each other, so
        /// two swapped arguments would still compile.
        /// </summary>
        private float _turboWebOverallLength;
        private float _topOffsetLeft;
        private float _topOffsetRight;
        private float _secondOffsetLeft;
        private float _secondOffsetRight;
        private float _extensionLeft;
        private float _extensionRight;
        private float _lengthAutoSaw;
        private float _holddownPositionLeft;
        private float _holddownPositionRight;
        private float _infeedPositionLeft;
        private float _infeedPositionRight;
        private float _lumberStop;
        /// <summary>
        /// Each blade has an angle, a centerline and an in-cut flag, held in parallel fields that
        /// share the blade's number. Readers must match the numbers themselves, because nothing
        /// groups blade N's three values into one object.
        /// </summary>
        private float _blade1Angle;
        private float _blade2Angle;
        private float _blade3Angle;
        private float _blade4Angle;
        private float _blade5Angle;
        private float _blade6Angle;
        private float _blade1Centerline;
        private float _blade2Centerline;
        private float _blade3Centerline;
        private float _blade4Centerline;
        private float _blade5Centerline;
        private float _blade6Centerline;
        private bool _isBlade1InCut;
        private bool _isBlade2InCut;
        private bool _isBlade3InCut;
        private bool _isBlade4InCut;
        private bool _isBlade5InCut;
        private bool _isBlade6InCut;
        /// <summary>
        /// Tilt and angle are floats, but the bevel type here is a string, unlike _bevelLeftType
        /// and _bevelRightType, which are ints paired with separate text.
        /// </summary>
        private float _metracutTiltLeft;
        private float _metracutAngleLeft;
        private string _metracutBevelTypeLeft;
        private float _metracutTiltRight;
        private float _metracutAngleRight;
        private string _metracutBevelTypeRight;

        /// <summary>
        /// Material is described twice: by the combined _material string above and by these
        /// separate size, grade, species, depth, width and treatment fields. None is derived from
        /// another here, so they can disagree if the caller supplies them that way.
        /// </summary>
        private string _materialSize;
        private string _materialGrade;
        private string _materialSpecies;
        private float _materialDepth;
        private float _materialWidth;
        private string _materialTreatment;
        /// <summary>
        /// The sort order field is declared before the multi-scheme name, but the constructor takes
        /// multiSchemeName before sortOrderInScheme. Because one is a string and the other an int,
        /// a caller that follows the field order gets a compile error rather than silently swapped
        /// values.
        /// </summary>
        private string _sortName;
        private string _schemeName;
        private int _sortOrderInScheme;
        private string _multiSchemeName;
        /// <summary>
        /// Volumes are doubles, unlike the float lengths and material sizes. They are passed in,
        /// not computed from depth, width and length, so they need not match those values.
        /// </summary>
        private double _actualMemberVolume;
        private double _nominalMemberVolume;
        private string _memberLocationInTruss;
        private string _leftEndLocation;
        private string _bottomSideLocation;
        private string _bowIndicator;
        private float _memberSlope;
        /// <summary>
        /// The two bounds are not checked against each other, so a MinX greater than MaxX is stored
        /// and returned as passed.
        /// </summary>
        private float _jigLocationMinX;
        private float _jigLocationMaxX;
        private string _panelOpeningName;
        private float _lintelJambLocation;
        private float _razerLength;
        private float _multiNailTypeLengthLength;
        private string _multiNailTypeLengthType;
        private string _smiJigCode;
        private string _smiTrussGroup;
        private int _smiTrussSequence;
        /// <summary>
        /// From here through _suppressRepeatedTrussMarks the fields are booleans that arrive as one
        /// long unbroken run of bool arguments. The compiler cannot catch two of them swapped, so
        /// callers must keep the exact constructor order or use named arguments.
        /// </summary>
        private bool _showOnCuttingList;
        private bool _showOnPickingList;
        private bool _showOnCatcherList;
        private bool _pickingListThisSort;
        private bool _pickingListWholeJob;
        private bool _pickingListTrussByTruss;
        private bool _drawCutMember;
        private bool _showDividerLines;
        private bool _useDittoMarksOnCutting;
        private bool _compressionGroupMemberName;
        private bool _compressionGroupTrussName;
        private bool _compressionGroupJobName;
        private bool _bringUpLikeMembers;
        /// <summary>
        /// Five flags are declared in one statement. Each still has its own constructor argument,
        /// assignment and read-only property, in the same order as listed.
        /// </summary>
        private bool _showTForOverallLength, _showZForStockLength, _showRecordNumbersAtDefaultSpacing,
            _showRecordNumbersEveryTenthRecord, _suppressRepeatedTrussMarks;
        private string _workstationType;
        /// <summary>
        /// The notch count and the polygon string are separate arguments. Nothing checks that the
        /// string describes the stated number of notches, so a quantity of zero with a non-empty
        /// string is accepted.
        /// </summary>
        private int _notchQuantity;
        private string _notchPolygons;
        private string _jobAndParentReference;
        /// <summary>
        /// These three spans are the only fields with public setters. Code holding the object can
        /// overwrite them after construction, while every other field keeps its constructor value
        /// for the object's lifetime.
        /// </summary>
        private double _parentSpan;
        private double _parentBaseSpan;
        private double _parentMaxSpan;
        private string _structureReference;

        /// <summary>
        /// These user treatment fields are separate from _materialTreatment and are not merged with
        /// it. The camber radius is stored even when _userIsCambered is false, and nothing zeroes
        /// it in that case.
        /// </summary>
        private string _userTreatmentType;
        private string _userTreatmentCode;
        private bool _userIsCambered;
        private double _userCamberRadius;

        /// <summary>
        /// Takes every value positionally in one fixed order. pieceId goes to the IntData base; the
        /// rest are stored as passed, with no validation, defaulting or conversion. For example,
        /// quantity 0 and overallLength -1 come back as Quantity 0 and OverallLength -1. Adding a
        /// value means adding an argument here, which breaks every existing caller.
        /// </summary>
        public ProductionSortedMemberData(long pieceId, long parentId, string workstation, int productionSortOrder,
                                          string externalLabel, string parentLabel, string parentEntityType,
                                          int memberType, string memberTypeName, string material, int quantity,
                                          float overallLength, float topSideLength, float bottomSideLength,
                                          float longsideLength, float centerLength, float l2Length, float zLength,
                                          float cutFromLength, float pickingLength, float plumbLength, float buttLength,
                                          float scarfLength, float seatLength, int numberOfCuts, int numberOfLeftCuts,
                                          int numberOfRightCuts, float cut1Length, float cut2Length, float cut3Length,
                                          float cut4Length, float cut5Length, float cut6Length, float cut1Angle,
                                          float cut2Angle, float cut3Angle, float cut4Angle, float cut5Angle,
                                          float cut6Angle, int bevelLeftType, string bevelLeftTypeText,
                                          float bevelLeftAngle1, float bevelLeftAngle2, float bevelLeftOffset1,
                                          float bevelLeftOffset2, int bevelRightType, string bevelRightTypeText,
                                          float bevelRightAngle1, float bevelRightAngle2, float bevelRightOffset1,
                                          float bevelRightOffset2, string cutPolygon, bool usesTurboWebCutting,
                                          bool usesTurboWebStockCutting, bool isRoundedLeft, bool isRoundedRight, float turboWebOverallLength,
                                          float topOffsetLeft, float topOffsetRight, float secondOffsetLeft,
                                          float secondOffsetRight, float extensionLeft, float extensionRight,
                                          float lengthAutoSaw, float holddownPositionLeft,
                                          float holddownPositionRight, float infeedPositionLeft,
                                          float infeedPositionRight, float lumberStop, float blade1Angle,
                                          float blade2Angle, float blade3Angle, float blade4Angle, float blade5Angle,
                                          float blade6Angle, float blade1Centerline, float blade2Centerline,
                                          float blade3Centerline, float blade4Centerline, float blade5Centerline,
                                          float blade6Centerline, bool isBlade1InCut, bool isBlade2InCut,
                                          bool isBlade3InCut, bool isBlade4InCut, bool isBlade5InCut, bool isBlade6InCut,
                                          float metracutTiltLeft, float metracutAngleLeft,
                                          string metracutBevelTypeLeft, float metracutTiltRight,
                                          float metracutAngleRight, string metracutBevelTypeRight,
                                          string materialSize, string materialGrade, string materialSpecies,
                                          float materialDepth, float materialWidth, string materialTreatment,
                                          string sortName, string schemeName, string multiSchemeName,
                                          int sortOrderInScheme, double actualMemberVolume,
                                          double nominalMemberVolume, string memberLocationInTruss,
                                          string leftEndLocation, string bottomSideLocation, string bowIndicator,
                                          float memberSlope, float jigLocationMinX, float jigLocationMaxX,
                                          string panelOpeningName, float lintelJambLocation, float razerLength,
                                          float multiNailTypeLengthLength, string multiNailTypeLengthType,
                                          string smiJigCode, string smiTrussGroup, int smiTrussSequence,
                                          bool showOnCuttingList, bool showOnPickingList, bool showOnCatcherList,
                                          bool pickingListThisSort, bool pickingListWholeJob,
                                          bool pickingListTrussByTruss, bool drawCutMember, bool showDividerLines,
                                          bool useDittoMarksOnCutting, bool compressionGroupMemberName,
                                          bool compressionGroupTrussName, bool compressionGroupJobName,
                                          bool bringUpLikeMembers, bool showTForOverallLength,
                                          bool showZForStockLength, bool showRecordNumbersAtDefaultSpacing,
                                          bool showRecordNumbersEveryTenthRecord, bool suppressRepeatedTrussMarks,
                                          string workstationType, int notchQuantity, string notchPolygons,
                                          string jobAndParentReference, double parentSpan, double parentBaseSpan,
                                          double parentMaxSpan, string structureReference, string userTreatmentType,
                                          string userTreatmentCode, bool userIsCambered, double userCamberRadius)
            : base(pieceId)
        {
            // The assignments follow the argument order rather than the field order, which is why
            // _multiSchemeName is set before _sortOrderInScheme. A field added without an
            // assignment here keeps its type's default (null, 0 or false), and its property
            // returns that default.
            _parentId = parentId;
            _workstation = workstation;
            _productionSortOrder = productionSortOrder;
            _externalLabel = externalLabel;
            _parentLabel = parentLabel;
            _parentEntityType = parentEntityType;
            _memberType = memberType;
            _memberTypeName = memberTypeName;
            _material = material;
            _quantity = quantity;
            _overallLength = overallLength;
            _topSideLength = topSideLength;
            _bottomSideLength = bottomSideLength;
            _longsideLength = longsideLength;
            _centerLength = centerLength;
            _l2Length = l2Length;
            _zLength = zLength;
            _cutFromLength = cutFromLength;
            _pickingLength = pickingLength;
            _plumbLength = plumbLength;
            _buttLength = buttLength;
            _scarfLength = scarfLength;
            _seatLength = seatLength;
            _numberOfCuts = numberOfCuts;
            _numberOfLeftCuts = numberOfLeftCuts;
            _numberOfRightCuts = numberOfRightCuts;
            _cut1Length = cut1Length;
            _cut2Length = cut2Length;
            _cut3Length = cut3Length;
            _cut4Length = cut4Length;
            _cut5Length = cut5Length;
            _cut6Length = cut6Length;
            _cut1Angle = cut1Angle;
            _cut2Angle = cut2Angle;
            _cut3Angle = cut3Angle;
            _cut4Angle = cut4Angle;
            _cut5Angle = cut5Angle;
            _cut6Angle = cut6Angle;
            _bevelLeftType = bevelLeftType;
            _bevelLeftTypeText = bevelLeftTypeText;
            _bevelLeftAngle1 = bevelLeftAngle1;
            _bevelLeftAngle2 = bevelLeftAngle2;
            _bevelLeftOffset1 = bevelLeftOffset1;
            _bevelLeftOffset2 = bevelLeftOffset2;
            _bevelRightType = bevelRightType;
            _bevelRightTypeText = bevelRightTypeText;
            _bevelRightAngle1 = bevelRightAngle1;
            _bevelRightAngle2 = bevelRightAngle2;
            _bevelRightOffset1 = bevelRightOffset1;
            _bevelRightOffset2 = bevelRightOffset2;
            _cutPolygon = cutPolygon;
            _usesTurboWebCutting = usesTurboWebCutting;
            _usesTurboWebStockCutting = usesTurboWebStockCutting;
            _isRoundedLeft = isRoundedLeft;
            _isRoundedRight = isRoundedRight;
            _turboWebOverallLength = turboWebOverallLength;
            _topOffsetLeft = topOffsetLeft;
            _topOffsetRight = topOffsetRight;
            _secondOffsetLeft = secondOffsetLeft;
            _secondOffsetRight = secondOffsetRight;
            _extensionLeft = extensionLeft;
            _extensionRight = extensionRight;
            _lengthAutoSaw = lengthAutoSaw;
            _holddownPositionLeft = holddownPositionLeft;
            _holddownPositionRight = holddownPositionRight;
            _infeedPositionLeft = infeedPositionLeft;
            _infeedPositionRight = infeedPositionRight;
            _lumberStop = lumberStop;
            _blade1Angle = blade1Angle;
            _blade2Angle = blade2Angle;
            _blade3Angle = blade3Angle;
            _blade4Angle = blade4Angle;
            _blade5Angle = blade5Angle;
            _blade6Angle = blade6Angle;
            _blade1Centerline = blade1Centerline;
            _blade2Centerline = blade2Centerline;
            _blade3Centerline = blade3Centerline;
            _blade4Centerline = blade4Centerline;
            _blade5Centerline = blade5Centerline;
            _blade6Centerline = blade6Centerline;
            _isBlade1InCut = isBlade1InCut;
            _isBlade2InCut = isBlade2InCut;
            _isBlade3InCut = isBlade3InCut;
            _isBlade4InCut = isBlade4InCut;
            _isBlade5InCut = isBlade5InCut;
            _isBlade6InCut = isBlade6InCut;
            _metracutTiltLeft = metracutTiltLeft;
            _metracutAngleLeft = metracutAngleLeft;
            _metracutBevelTypeLeft = metracutBevelTypeLeft;
            _metracutTiltRight = metracutTiltRight;
            _metracutAngleRight = metracutAngleRight;
            _metracutBevelTypeRight = metracutBevelTypeRight;
            _materialSize = materialSize;
            _materialGrade = materialGrade;
            _materialSpecies = materialSpecies;
            _materialDepth = materialDepth;
            _materialWidth = materialWidth;
            _materialTreatment = materialTreatment;
            _sortName = sortName;
            _schemeName = schemeName;
            _multiSchemeName = multiSchemeName;
            _sortOrderInScheme = sortOrderInScheme;
            _actualMemberVolume = actualMemberVolume;
            _nominalMemberVolume = nominalMemberVolume;
            _memberLocationInTruss = memberLocationInTruss;
            _leftEndLocation = leftEndLocation;
            _bottomSideLocation = bottomSideLocation;
            _bowIndicator = bowIndicator;
            _memberSlope = memberSlope;
            _jigLocationMinX = jigLocationMinX;
            _jigLocationMaxX = jigLocationMaxX;
            _panelOpeningName = panelOpeningName;
            _lintelJambLocation = lintelJambLocation;
            _razerLength = razerLength;
            _multiNailTypeLengthLength = multiNailTypeLengthLength;
            _multiNailTypeLengthType = multiNailTypeLengthType;
            _smiJigCode = smiJigCode;
            _smiTrussGroup = smiTrussGroup;
            _smiTrussSequence = smiTrussSequence;
            _showOnCuttingList = showOnCuttingList;
            _showOnPickingList = showOnPickingList;
            _showOnCatcherList = showOnCatcherList;
            _pickingListThisSort = pickingListThisSort;
            _pickingListWholeJob = pickingListWholeJob;
            _pickingListTrussByTruss = pickingListTrussByTruss;
            _drawCutMember = drawCutMember;
            _showDividerLines = showDividerLines;
            _useDittoMarksOnCutting = useDittoMarksOnCutting;
            _compressionGroupMemberName = compressionGroupMemberName;
            _compressionGroupTrussName = compressionGroupTrussName;
            _compressionGroupJobName = compressionGroupJobName;
            _bringUpLikeMembers = bringUpLikeMembers;
            _showTForOverallLength = showTForOverallLength;
            _showZForStockLength = showZForStockLength;
            _showRecordNumbersAtDefaultSpacing = showRecordNumbersAtDefaultSpacing;
            _showRecordNumbersEveryTenthRecord = showRecordNumbersEveryTenthRecord;
            _suppressRepeatedTrussMarks = suppressRepeatedTrussMarks;
            _workstationType = workstationType;
            _notchQuantity = notchQuantity;
            _notchPolygons = notchPolygons;
            _jobAndParentReference = jobAndParentReference;
            _parentSpan = parentSpan;
            _parentBaseSpan = parentBaseSpan;
            _parentMaxSpan = parentMaxSpan;
            _structureReference = structureReference;
            _userTreatmentType = userTreatmentType;
            _userTreatmentCode = userTreatmentCode;
            _userIsCambered = userIsCambered;
            _userCamberRadius = userCamberRadius;

        }

        /// <summary>
        /// Read-only: once the object is built there is no way to point it at a different parent.
        /// </summary>
        public long ParentId
        {
            get { return _parentId; }
        }

        public string Workstation
        {
            get { return _workstation; }
        }

        public int ProductionSortOrder
        {
            get { return _productionSortOrder; }
        }

        public string ExternalLabel
        {
            get { return _externalLabel; }
        }

        public string ParentLabel
        {
            get { return _parentLabel; }
        }

        public string ParentEntityType
        {
            get { return _parentEntityType; }
        }

        public int MemberType
        {
            get { return _memberType; }
        }

        public string MemberTypeName
        {
            get { return _memberTypeName; }
        }

        public string Material
        {
            get { return _material; }
        }

        public int Quantity
        {
            get { return _quantity; }
        }

        /// <summary>
        /// Returns the float exactly as passed in. Any unit conversion, rounding or formatting for
        /// display is left to the caller.
        /// </summary>
        public float OverallLength
        {
            get { return _overallLength; }
        }

        public float TopSideLength
        {
            get { return _topSideLength; }
        }

        public float BottomSideLength
        {
            get { return _bottomSideLength; }
        }

        public float LongsideLength
        {
            get { return _longsideLength; }
        }

        public float CenterLength
        {
            get { return _centerLength; }
        }

        public float L2Length
        {
            get { return _l2Length; }
        }

        public float ZLength
        {
            get { return _zLength; }
        }

        public float CutFromLength
        {
            get { return _cutFromLength; }
        }

        public float PickingLength
        {
            get { return _pickingLength; }
        }

        public float PlumbLength
        {
            get { return _plumbLength; }
        }

        public float ButtLength
        {
            get { return _buttLength; }
        }

        public float ScarfLength
        {
            get { return _scarfLength; }
        }

        public float SeatLength
        {
            get { return _seatLength; }
        }

        /// <summary>
        /// Returns the stored count as given. Readers walking the cut slots should not assume it is
        /// between zero and six, because the constructor never enforces that.
        /// </summary>
        public int NumberOfCuts
        {
            get { return _numberOfCuts; }
        }

        public int NumberOfLeftCuts
        {
            get { return _numberOfLeftCuts; }
        }

        public int NumberOfRightCuts
        {
            get { return _numberOfRightCuts; }
        }

        /// <summary>
        /// Cut slots are read one property at a time; there is no indexed access. Code that loops
        /// over cuts has to pick among Cut1Length through Cut6Length itself.
        /// </summary>
        public float Cut1Length
        {
            get { return _cut1Length; }
        }

        public float Cut2Length
        {
            get { return _cut2Length; }
        }

        public float Cut3Length
        {
            get { return _cut3Length; }
        }

        public float Cut4Length
        {
            get { return _cut4Length; }
        }

        public float Cut5Length
        {
            get { return _cut5Length; }
        }

        public float Cut6Length
        {
            get { return _cut6Length; }
        }

        public float Cut1Angle
        {
            get { return _cut1Angle; }
        }

        public float Cut2Angle
        {
            get { return _cut2Angle; }
        }

        public float Cut3Angle
        {
            get { return _cut3Angle; }
        }

        public float Cut4Angle
        {
            get { return _cut4Angle; }
        }

        public float Cut5Angle
        {
            get { return _cut5Angle; }
        }

        public float Cut6Angle
        {
            get { return _cut6Angle; }
        }

        /// <summary>
        /// Returns the raw int. BevelLeftTypeText carries the matching text, and only the caller
        /// can relate the two.
        /// </summary>
        public int BevelLeftType
        {
            get { return _bevelLeftType; }
        }

        public string BevelLeftTypeText
        {
            get { return _bevelLeftTypeText; }
        }

        public float BevelLeftAngle1
        {
            get { return _bevelLeftAngle1; }
        }

        public float BevelLeftAngle2
        {
            get { return _bevelLeftAngle2; }
        }

        public float BevelLeftOffset1
        {
            get { return _bevelLeftOffset1; }
        }

        public float BevelLeftOffset2
        {
            get { return _bevelLeftOffset2; }
        }

        public int BevelRightType
        {
            get { return _bevelRightType; }
        }

        public string BevelRightTypeText
        {
            get { return _bevelRightTypeText; }
        }

        public float BevelRightAngle1
        {
            get { return _bevelRightAngle1; }
        }

        public float BevelRightAngle2
        {
            get { return _bevelRightAngle2; }
        }

        public float BevelRightOffset1
        {
            get { return _bevelRightOffset1; }
        }

        public float BevelRightOffset2
        {
            get { return _bevelRightOffset2; }
        }

        /// <summary>
        /// May be null or empty if the caller passed that, because the constructor stores the
        /// string without a check.
        /// </summary>
        public string CutPolygon
        {
            get { return _cutPolygon; }
        }

        public bool UsesTurboWebCutting
        {
            get { return _usesTurboWebCutting; }
        }

        public bool UsesTurboWebStockCutting
        {
            get { return _usesTurboWebStockCutting; }
        }

        public bool IsRoundedLeft
        {
            get { return _isRoundedLeft; }
        }

        public bool IsRoundedRight
        {
            get { return _isRoundedRight; }
        }

        public float TurboWebOverallLength
        {
            get { return _turboWebOverallLength; }
        }

        public float TopOffsetLeft
        {
            get { return _topOffsetLeft; }
        }

        public float TopOffsetRight
        {
            get { return _topOffsetRight; }
        }

        public float SecondOffsetLeft
        {
            get { return _secondOffsetLeft; }
        }

        public float SecondOffsetRight
        {
            get { return _secondOffsetRight; }
        }

        public float ExtensionLeft
        {
            get { return _extensionLeft; }
        }

        public float ExtensionRight
        {
            get { return _extensionRight; }
        }

        public float LengthAutoSaw
        {
            get { return _lengthAutoSaw; }
        }

        public float HolddownPositionLeft
        {
            get { return _holddownPositionLeft; }
        }

        public float HolddownPositionRight
        {
            get { return _holddownPositionRight; }
        }

        public float InfeedPositionLeft
        {
            get { return _infeedPositionLeft; }
        }

        public float InfeedPositionRight
        {
            get { return _infeedPositionRight; }
        }

        public float LumberStop
        {
            get { return _lumberStop; }
        }

        /// <summary>
        /// Blade angles, centerlines and in-cut flags are each exposed as six separate properties.
        /// A reader combining them for one blade must use the same number in all three names.
        /// </summary>
        public float Blade1Angle
        {
            get { return _blade1Angle; }
        }

        public float Blade2Angle
        {
            get { return _blade2Angle; }
        }

        public float Blade3Angle
        {
            get { return _blade3Angle; }
        }

        public float Blade4Angle
        {
            get { return _blade4Angle; }
        }

        public float Blade5Angle
        {
            get { return _blade5Angle; }
        }

        public float Blade6Angle
        {
            get { return _blade6Angle; }
        }

        public float Blade1Centerline
        {
            get { return _blade1Centerline; }
        }

        public float Blade2Centerline
        {
            get { return _blade2Centerline; }
        }

        public float Blade3Centerline
        {
            get { return _blade3Centerline; }
        }

        public float Blade4Centerline
        {
            get { return _blade4Centerline; }
        }

        public float Blade5Centerline
        {
            get { return _blade5Centerline; }
        }

        public float Blade6Centerline
        {
            get { return _blade6Centerline; }
        }

        public bool IsBlade1InCut
        {
            get { return _isBlade1InCut; }
        }

        public bool IsBlade2InCut
        {
            get { return _isBlade2InCut; }
        }

        public bool IsBlade3InCut
        {
            get { return _isBlade3InCut; }
        }

        public bool IsBlade4InCut
        {
            get { return _isBlade4InCut; }
        }

        public bool IsBlade5InCut
        {
            get { return _isBlade5InCut; }
        }

        public bool IsBlade6InCut
        {
            get { return _isBlade6InCut; }
        }

        /// <summary>
        /// Returns the float exactly as stored. The left and right metracut values are independent,
        /// so no symmetry between ends is assumed.
        /// </summary>
        public float MetracutTiltLeft
        {
            get { return _metracutTiltLeft; }
        }

        public float MetracutAngleLeft
        {
            get { return _metracutAngleLeft; }
        }

        public string MetracutBevelTypeLeft
        {
            get { return _metracutBevelTypeLeft; }
        }

        public float MetracutTiltRight
        {
            get { return _metracutTiltRight; }
        }

        public float MetracutAngleRight
        {
            get { return _metracutAngleRight; }
        }

        public string MetracutBevelTypeRight
        {
            get { return _metracutBevelTypeRight; }
        }

        public string MaterialSize
        {
            get { return _materialSize; }
        }

        public string MaterialGrade
        {
            get { return _materialGrade; }
        }

        public string MaterialSpecies
        {
            get { return _materialSpecies; }
        }

        public float MaterialDepth
        {
            get { return _materialDepth; }
        }

        public float MaterialWidth
        {
            get { return _materialWidth; }
        }

        public string MaterialTreatment
        {
            get { return _materialTreatment; }
        }

        public string SortName
        {
            get { return _sortName; }
        }

        public string SchemeName
        {
            get { return _schemeName; }
        }

        public string MultiSchemeName
        {
            get { return _multiSchemeName; }
        }

        public int SortOrderInScheme
        {
            get { return _sortOrderInScheme; }
        }

        /// <summary>
        /// Returns the supplied double and does no calculation. It is not recomputed if ParentSpan
        /// or any other value changes later.
        /// </summary>
        public double ActualMemberVolume
        {
            get { return _actualMemberVolume; }
        }

        public double NominalMemberVolume
        {
            get { return _nominalMemberVolume; }
        }

        public string MemberLocationInTruss
        {
            get { return _memberLocationInTruss; }
        }

        public string LeftEndLocation
        {
            get { return _leftEndLocation; }
        }

        public string BottomSideLocation
        {
            get { return _bottomSideLocation; }
        }

        public string BowIndicator
        {
            get { return _bowIndicator; }
        }

        public float MemberSlope
        {
            get { return _memberSlope; }
        }

        /// <summary>
        /// Returned as stored. JigLocationMaxX is not guaranteed to be greater, because the
        /// constructor accepts the bounds in either order.
        /// </summary>
        public float JigLocationMinX
        {
            get { return _jigLocationMinX; }
        }

        public float JigLocationMaxX
        {
            get { return _jigLocationMaxX; }
        }

        public string PanelOpeningName
        {
            get { return _panelOpeningName; }
        }

        public float LintelJambLocation
        {
            get { return _lintelJambLocation; }
        }

        public float RazerLength
        {
            get { return _razerLength; }
        }

        public float MultiNailTypeLengthLength
        {
            get { return _multiNailTypeLengthLength; }
        }

        public string MultiNailTypeLengthType
        {
            get { return _multiNailTypeLengthType; }
        }

        /// <summary>
        /// The properties spell the prefix SMI in capitals while the fields use lower-case smi.
        /// Callers see SMIJigCode, SMITrussGroup and SMITrussSequence.
        /// </summary>
        public string SMIJigCode
        {
            get { return _smiJigCode; }
        }

        public string SMITrussGroup
        {
            get { return _smiTrussGroup; }
        }

        public int SMITrussSequence
        {
            get { return _smiTrussSequence; }
        }

        /// <summary>
        /// Returns the flag passed at construction. No other flag is consulted, so
        /// ShowOnPickingList and ShowOnCatcherList can each be true or false regardless of this
        /// one.
        /// </summary>
        public bool ShowOnCuttingList
        {
            get { return _showOnCuttingList; }
        }

        public bool ShowOnPickingList
        {
            get { return _showOnPickingList; }
        }

        public bool ShowOnCatcherList
        {
            get { return _showOnCatcherList; }
        }

        public bool PickingListThisSort
        {
            get { return _pickingListThisSort; }
        }

        public bool PickingListWholeJob
        {
            get { return _pickingListWholeJob; }
        }

        public bool PickingListTrussByTruss
        {
            get { return _pickingListTrussByTruss; }
        }

        public bool DrawCutMember
        {
            get { return _drawCutMember; }
        }

        public bool ShowDividerLines
        {
            get { return _showDividerLines; }
        }

        public bool UseDittoMarksOnCutting
        {
            get { return _useDittoMarksOnCutting; }
        }

        public bool CompressionGroupMemberName
        {
            get { return _compressionGroupMemberName; }
        }

        public bool CompressionGroupTrussName
        {
            get { return _compressionGroupTrussName; }
        }

        public bool CompressionGroupJobName
        {
            get { return _compressionGroupJobName; }
        }

        public bool BringUpLikeMembers
        {
            get { return _bringUpLikeMembers; }
        }

        /// <summary>
        /// Each display flag is read-only and returns its constructor argument unchanged; there is
        /// no way to toggle it on an existing record.
        /// </summary>
        public bool ShowTForOverallLength
        {
            get { return _showTForOverallLength; }
        }

        public bool ShowZForStockLength
        {
            get { return _showZForStockLength; }
        }

        public bool ShowRecordNumbersAtDefaultSpacing
        {
            get { return _showRecordNumbersAtDefaultSpacing; }
        }

        public bool ShowRecordNumbersEveryTenthRecord
        {
            get { return _showRecordNumbersEveryTenthRecord; }
        }

        public bool SuppressRepeatedTrussMarks
        {
            get { return _suppressRepeatedTrussMarks; }
        }

        public string WorkstationType
        {
            get { return _workstationType; }
        }

        public int NotchQuantity
        {
            get { return _notchQuantity; }
        }

        public string NotchPolygons
        {
            get { return _notchPolygons; }
        }

        public string JobAndParentReference
        {
            get { return _jobAndParentReference; }
        }

        /// <summary>
        /// The setter assigns any double with no check. Zero, a negative value or NaN is stored and
        /// returned as is.
        /// </summary>
        public double ParentSpan
        {
            get
            {
                return _parentSpan;
            }
            set
            {
                _parentSpan = value;
            }
        }
        /// <summary>
        /// Settable like ParentSpan. Assigning it does not update ParentSpan or ParentMaxSpan.
        /// </summary>
        public double ParentBaseSpan
        {
            get
            {
                return _parentBaseSpan;
            }
            set
            {
                _parentBaseSpan = value;
            }
        }

        /// <summary>
        /// No check keeps this at least as large as ParentSpan or ParentBaseSpan, either in the
        /// constructor or in any of the three setters.
        /// </summary>
        public double ParentMaxSpan
        {
            get
            {
                return _parentMaxSpan;
            }
            set
            {
                _parentMaxSpan = value;
            }
        }

        /// <summary>
        /// Read-only and returned exactly as passed, null included.
        /// </summary>
        public string StructureReference
        {
            get
            {
                return _structureReference;
            }
        }

        public string UserTreatmentType
        {
            get
            {
                return _userTreatmentType;
            }
        }

        public string UserTreatmentCode
        {
            get
            {
                return _userTreatmentCode;
            }
        }

        /// <summary>
        /// Returned as passed. It does not govern UserCamberRadius, which keeps its own stored
        /// value either way.
        /// </summary>
        public bool UserIsCambered
        {
            get { return _userIsCambered; }
        }

        /// <summary>
        /// Returns the stored radius even when UserIsCambered is false, so readers should check the
        /// flag before using it.
        /// </summary>
        public double UserCamberRadius
        {
            get { return _userCamberRadius; }
        }
    }
}
