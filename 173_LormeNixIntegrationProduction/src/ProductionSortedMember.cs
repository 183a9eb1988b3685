/*
 * Holds one sorted member as a mutable record. Every public property is a plain get/set over its
 * own private field, with no validation, conversion or cross-field logic. An instance starts from
 * the parameterless constructor with every field at its default (Guid.Empty, zero, false or null).
 * It is then filled in by setting properties, exposed through IProductionSortedMember, and can be
 * gathered into a ProductionSortedMemberGroup with AddMember. Because the properties are
 * independent, values that look related stay consistent only if the populating code keeps them so.
 * Examples are NumberOfCuts and the six Cut*Length values, or MemberType and MemberTypeName.
 */
using LormeNix.EntityTypes;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using System;
using System.Collections.Generic;

namespace LormeNix.Integration.Production
{
    public class ProductionSortedMember : IProductionSortedMember
    {
        /// <summary>
        /// The constructor body is empty, so every field keeps its CLR default until a setter runs.
        /// For example, Quantity reads 0, PieceId reads Guid.Empty, ShowOnCuttingList reads false
        /// and Notches reads null.
        /// </summary>
        public ProductionSortedMember()
        {
        }

        /// <summary>
        /// PieceId and PieceDbId identify the member in two separate forms, a Guid and a long.
        /// Nothing here keeps them in step, so setting one leaves the other unchanged.
        /// </summary>
        private System.Guid _pieceId;
        public System.Guid PieceId
        {
            get { return _pieceId; }
            set { _pieceId = value; }
        }

        private long _pieceDbId;
        public long PieceDbId
        {
            get { return _pieceDbId; }
            set { _pieceDbId = value; }
        }

        /// <summary>
        /// ParentId and ParentDbId repeat the same Guid/long pairing for the owning item.
        /// ParentLabel and ParentEntityType below are separate strings that are not derived from
        /// either identifier.
        /// </summary>
        private System.Guid _parentId;
        public System.Guid ParentId
        {
            get { return _parentId; }
            set { _parentId = value; }
        }

        private long _parentDbId;
        public long ParentDbId
        {
            get { return _parentDbId; }
            set { _parentDbId = value; }
        }

        /// <summary>
        /// ProductionSortOrder is a plain int with no range or uniqueness check. Negative or
        /// duplicate values are stored as given, so any ordering rule belongs to the code that
        /// assigns it.
        /// </summary>
        private int _productionSortOrder;
        public int ProductionSortOrder
        {
            get { return _productionSortOrder; }
            set { _productionSortOrder = value; }
        }

        private string _externalLabel;
        public string ExternalLabel
        {
            get { return _externalLabel; }
            set { _externalLabel = value; }
        }

        private string _parentLabel;
        public string ParentLabel
        {
            get { return _parentLabel; }
            set { _parentLabel = value; }
        }
        
        private string _parentEntityType;
        public string ParentEntityType
        {
            get { return _parentEntityType; }
            set { _parentEntityType = value; }
        }
        
        /// <summary>
        /// MemberType and MemberTypeName are stored separately. Assigning MemberType does not
        /// update MemberTypeName, so both must be set together whenever a member's type changes, or
        /// readers of the two will disagree.
        /// </summary>
        private EntityTypeMember _memberType;
        public EntityTypeMember MemberType
        {
            get { return _memberType; }
            set { _memberType = value; }
        }
        
        private string _memberTypeName;
        public string MemberTypeName
        {
            get { return _memberTypeName; }
            set { _memberTypeName = value; }
        }
        
        /// <summary>
        /// The material descriptors (name, size, grade, species and treatment) are unchecked
        /// strings. They are null until set, so consumers that format them should allow for null.
        /// </summary>
        private string _materialName;
        public string MaterialName
        {
            get { return _materialName; }
            set { _materialName = value; }
        }
        
        private string _materialSize;
        public string MaterialSize
        {
            get { return _materialSize; }
            set { _materialSize = value; }
        }

        private string _materialGrade;
        public string MaterialGrade
        {
            get { return _materialGrade; }
            set { _materialGrade = value; }
        }


        private string _materialSpecies;
        public string MaterialSpecies
        {
            get { return _materialSpecies; }
            set { _materialSpecies = value; }
        }

        /// <summary>
        /// MaterialDepth and MaterialWidth are float, which keeps about seven significant digits.
        /// Assigning a double narrows the value and may round it, and no unit conversion is applied
        /// here.
        /// </summary>
        private float _materialDepth;
        public float MaterialDepth
        {
            get { return _materialDepth; }
            set { _materialDepth = value; }
        }

        private float _materialWidth;
        public float MaterialWidth
        {
            get { return _materialWidth; }
            set { _materialWidth = value; }
        }

        private string _materialTreatment;
        public string MaterialTreatment
        {
            get { return _materialTreatment; }
            set { _materialTreatment = value; }
        }

        /// <summary>
        /// Quantity has no lower bound. Zero and negative counts are accepted and passed on
        /// unchanged to whatever reads this member.
        /// </summary>
        private int _quantity;
        public int Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
        
        /// <summary>
        /// OverallLength and the side, center, L2 and Z lengths that follow are independent floats.
        /// None is computed from another, so setting TopSideLength to 100 and BottomSideLength to
        /// 90 leaves OverallLength at whatever it held, 0 by default.
        /// </summary>
        private float _overallLength;
        public float OverallLength
        {
            get { return _overallLength; }
            set { _overallLength = value; }
        }
        
        private float _topSideLength;
        public float TopSideLength
        {
            get { return _topSideLength; }
            set { _topSideLength = value; }
        }
        
        private float _bottomSideLength;
        public float BottomSideLength
        {
            get { return _bottomSideLength; }
            set { _bottomSideLength = value; }
        }
        
        private float _longsideLength;
        public float LongsideLength
        {
            get { return _longsideLength; }
            set { _longsideLength = value; }
        }

        private float _centerLength;
        public float CenterLength
        {
            get { return _centerLength; }
            set { _centerLength = value; }
        }
        
        private float _l2Length;
        public float L2Length
        {
            get { return _l2Length; }
            set { _l2Length = value; }
        }
        
        private float _zLength;
        public float ZLength
        {
            get { return _zLength; }
            set { _zLength = value; }
        }


        /// <summary>
        /// CutFromLength and PickingLength are stored without reference to OverallLength. A picking
        /// length shorter than the overall length, or the reverse, is accepted as given.
        /// </summary>
        private float _cutFromLength;
        public float CutFromLength
        {
            get { return _cutFromLength; }
            set { _cutFromLength = value; }
        }

        private float _pickingLength;
        public float PickingLength
        {
            get { return _pickingLength; }
            set { _pickingLength = value; }
        }
        
        /// <summary>
        /// PlumbLength, ButtLength, ScarfLength and SeatLength default to 0. Because float has no
        /// unset state, a reader cannot tell a length that was never assigned from one deliberately
        /// set to zero.
        /// </summary>
        private float _plumbLength;
        public float PlumbLength
        {
            get { return _plumbLength; }
            set { _plumbLength = value; }
        }
        
        private float _buttLength;
        public float ButtLength
        {
            get { return _buttLength; }
            set { _buttLength = value; }
        }

        private float _scarfLength;
        public float ScarfLength
        {
            get { return _scarfLength; }
            set { _scarfLength = value; }
        }
        
        private float _seatLength;
        public float SeatLength
        {
            get { return _seatLength; }
            set { _seatLength = value; }
        }
        
        /// <summary>
        /// NumberOfCuts is not derived from NumberOfLeftCuts plus NumberOfRightCuts, nor from how
        /// many Cut*Length slots are non-zero. Setting left to 2 and right to 1 leaves NumberOfCuts
        /// at its own value, 0 unless assigned.
        /// </summary>
        private int _numberOfCuts;
        public int NumberOfCuts
        {
            get { return _numberOfCuts; }
            set { _numberOfCuts = value; }
        }

        private int _numberOfLeftCuts;
        public int NumberOfLeftCuts
        {
            get { return _numberOfLeftCuts; }
            set { _numberOfLeftCuts = value; }
        }
        private int _numberOfRightCuts;
        public int NumberOfRightCuts
        {
            get { return _numberOfRightCuts; }
            set { _numberOfRightCuts = value; }
        }

        /// <summary>
        /// Cut lengths occupy six fixed slots, Cut1Length through Cut6Length, rather than a
        /// collection. More than six cuts cannot be expressed through these properties, and unused
        /// slots simply stay at 0.
        /// </summary>
        private float _cut1Length;
        public float Cut1Length
        {
            get { return _cut1Length; }
            set { _cut1Length = value; }
        }

        private float _cut2Length;
        public float Cut2Length
        {
            get { return _cut2Length; }
            set { _cut2Length = value; }
        }
        
        private float _cut3Length;
        public float Cut3Length
        {
            get { return _cut3Length; }
            set { _cut3Length = value; }
        }

        private float _cut4Length;
        public float Cut4Length
        {
            get { return _cut4Length; }
            set { _cut4Length = value; }
        }

        private float _cut5Length;
        public float Cut5Length
        {
            get { return _cut5Length; }
            set { _cut5Length = value; }
        }

        private float _cut6Length;
        public float Cut6Length
        {
            get { return _cut6Length; }
            set { _cut6Length = value; }
        }

        /// <summary>
        /// Cut1Angle through Cut6Angle share their numbering with Cut1Length through Cut6Length but
        /// are separate fields. Nothing pairs a length with its angle or checks that both are set
        /// for the same slot.
        /// </summary>
        private float _cut1Angle;
        public float Cut1Angle
        {
            get { return _cut1Angle; }
            set { _cut1Angle = value; }
        }

        private float _cut2Angle;
        public float Cut2Angle
        {
            get { return _cut2Angle; }
            set { _cut2Angle = value; }
        }

        private float _cut3Angle;
        public float Cut3Angle
        {
            get { return _cut3Angle; }
            set { _cut3Angle = value; }
        }

        private float _cut4Angle;
        public float Cut4Angle
        {
            get { return _cut4Angle; }
            set { _cut4Angle = value; }
        }

        private float _cut5Angle;
        public float Cut5Angle
        {
            get { return _cut5Angle; }
            set { _cut5Angle = value; }
        }

        private float _cut6Angle;
        public float Cut6Angle
        {
            get { return _cut6Angle; }
            set { _cut6Angle = value; }
        }

        /// <summary>
        /// BevelLeft and BevelRight hold IBevel references that are null until assigned, so readers
        /// should check for null. The assigned object is kept rather than copied, so later changes
        /// to a mutable bevel appear through these properties.
        /// </summary>
        private IBevel _bevelLeft;
        public IBevel BevelLeft
        {
            get { return _bevelLeft; }
            set { _bevelLeft = value; }
        }

        private IBevel _bevelRight;
        public IBevel BevelRight
        {
            get { return _bevelRight; }
            set { _bevelRight = value; }
        }

        /// <summary>
        /// Notches keeps the exact enumerable it is given and is null by default. If a deferred
        /// LINQ query is assigned, each enumeration runs it again, and if a list is assigned, later
        /// additions to that list appear here.
        /// </summary>
        private IEnumerable<INotch> _notches;
        public IEnumerable<INotch> Notches
        {
            get { return _notches; }
            set { _notches = value; }
        }

        /// <summary>
        /// CutPolygon is stored as assigned. The class computes nothing from it and does not
        /// compare it with the length, cut or notch values.
        /// </summary>
        private Polygon2D _cutPolygon;
        public Polygon2D CutPolygon
        {
            get { return _cutPolygon; }
            set { _cutPolygon = value; }
        }
        
        /// <summary>
        /// UsesTurboWebCutting and UsesTurboWebStockCutting are independent flags. Both may be true
        /// or both false at once, because nothing here makes them exclusive.
        /// </summary>
        private bool _usesTurboWebCutting;
        public bool UsesTurboWebCutting
        {
            get { return _usesTurboWebCutting; }
            set { _usesTurboWebCutting = value; }
        }

        private bool _usesTurboWebStockCutting;
        public bool UsesTurboWebStockCutting
        {
            get { return _usesTurboWebStockCutting; }
            set { _usesTurboWebStockCutting = value; }
        }

        /// <summary>
        /// IsRoundedLeft and IsRoundedRight are set per end and do not affect any length or offset
        /// value stored alongside them.
        /// </summary>
        private bool _isRoundedLeft;
        public bool IsRoundedLeft
        {
            get { return _isRoundedLeft; }
            set { _isRoundedLeft = value; }
        }

        private bool _isRoundedRight;
        public bool IsRoundedRight
        {
            get { return _isRoundedRight; }
            set { _isRoundedRight = value; }
        }

        /// <summary>
        /// TurboWebOverallLength is a field of its own. Setting it leaves OverallLength unchanged,
        /// and the reverse is also true, so a consumer must pick the one it needs.
        /// </summary>
        private float _turboWebOverallLength;
        public float TurboWebOverallLength
        {
            get { return _turboWebOverallLength; }
            set { _turboWebOverallLength = value; }
        }

        /// <summary>
        /// The left/right offset and extension pairs that follow are stored exactly as assigned,
        /// including negative values. No pair is mirrored, so setting the left value never fills in
        /// the right.
        /// </summary>
        private float _topOffsetLeft;
        public float TopOffsetLeft
        {
            get { return _topOffsetLeft; }
            set { _topOffsetLeft = value; }
        }

        private float _topOffsetRight;
        public float TopOffsetRight
        {
            get { return _topOffsetRight; }
            set { _topOffsetRight = value; }
        }

        private float _secondOffsetLeft;
        public float SecondOffsetLeft
        {
            get { return _secondOffsetLeft; }
            set { _secondOffsetLeft = value; }
        }

        private float _secondOffsetRight;
        public float SecondOffsetRight
        {
            get { return _secondOffsetRight; }
            set { _secondOffsetRight = value; }
        }

        private float _extensionLeft;
        public float ExtensionLeft
        {
            get { return _extensionLeft; }
            set { _extensionLeft = value; }
        }

        private float _extensionRight;
        public float ExtensionRight
        {
            get { return _extensionRight; }
            set { _extensionRight = value; }
        }

        /// <summary>
        /// LengthAutoSaw is separate from OverallLength and CutFromLength, and none of the three is
        /// checked against the others.
        /// </summary>
        private float _lengthAutoSaw;
        public float LengthAutoSaw
        {
            get { return _lengthAutoSaw; }
            set { _lengthAutoSaw = value; }
        }

        /// <summary>
        /// Hold-down and infeed positions are kept per end, and LumberStop is a single value. All
        /// are raw floats with no range check and default to 0.
        /// </summary>
        private float _holddownPositionLeft;
        public float HolddownPositionLeft
        {
            get { return _holddownPositionLeft; }
            set { _holddownPositionLeft = value; }
        }

        private float _holddownPositionRight;
        public float HolddownPositionRight
        {
            get { return _holddownPositionRight; }
            set { _holddownPositionRight = value; }
        }

        private float _infeedPositionLeft;
        public float InfeedPositionLeft
        {
            get { return _infeedPositionLeft; }
            set { _infeedPositionLeft = value; }
        }

        private float _infeedPositionRight;
        public float InfeedPositionRight
        {
            get { return _infeedPositionRight; }
            set { _infeedPositionRight = value; }
        }

        private float _lumberStop;
        public float LumberStop
        {
            get { return _lumberStop; }
            set { _lumberStop = value; }
        }

        /// <summary>
        /// Blade1Angle through Blade6Angle are six fixed slots, distinct from Cut1Angle through
        /// Cut6Angle. Setting a cut angle does not set the matching blade angle.
        /// </summary>
        private float _blade1Angle;
        public float Blade1Angle
        {
            get { return _blade1Angle; }
            set { _blade1Angle = value; }
        }

        private float _blade2Angle;
        public float Blade2Angle
        {
            get { return _blade2Angle; }
            set { _blade2Angle = value; }
        }
        private float _blade3Angle;
        public float Blade3Angle
        {
            get { return _blade3Angle; }
            set { _blade3Angle = value; }
        }

        private float _blade4Angle;
        public float Blade4Angle
        {
            get { return _blade4Angle; }
            set { _blade4Angle = value; }
        }

        private float _blade5Angle;
        public float Blade5Angle
        {
            get { return _blade5Angle; }
            set { _blade5Angle = value; }
        }

        private float _blade6Angle;
        public float Blade6Angle
        {
            get { return _blade6Angle; }
            set { _blade6Angle = value; }
        }

        /// <summary>
        /// Blade1Centerline through Blade6Centerline share the blade numbering but are stored
        /// independently of the blade angles.
        /// </summary>
        private float _blade1Centerline;
        public float Blade1Centerline
        {
            get { return _blade1Centerline; }
            set { _blade1Centerline = value; }
        }

        private float _blade2Centerline;
        public float Blade2Centerline
        {
            get { return _blade2Centerline; }
            set { _blade2Centerline = value; }
        }

        private float _blade3Centerline;
        public float Blade3Centerline
        {
            get { return _blade3Centerline; }
            set { _blade3Centerline = value; }
        }

        private float _blade4Centerline;
        public float Blade4Centerline
        {
            get { return _blade4Centerline; }
            set { _blade4Centerline = value; }
        }

        private float _blade5Centerline;
        public float Blade5Centerline
        {
            get { return _blade5Centerline; }
            set { _blade5Centerline = value; }
        }

        private float _blade6Centerline;
        public float Blade6Centerline
        {
            get { return _blade6Centerline; }
            set { _blade6Centerline = value; }
        }

        /// <summary>
        /// The IsBlade*InCut flags are not inferred from angle or centerline values. A blade whose
        /// angle is non-zero still reads false here unless its flag is set.
        /// </summary>
        private bool _isBlade1InCut;
        public bool IsBlade1InCut
        {
            get { return _isBlade1InCut; }
            set { _isBlade1InCut = value; }
        }

        private bool _isBlade2InCut;
        public bool IsBlade2InCut
        {
            get { return _isBlade2InCut; }
            set { _isBlade2InCut = value; }
        }

        private bool _isBlade3InCut;
        public bool IsBlade3InCut
        {
            get { return _isBlade3InCut; }
            set { _isBlade3InCut = value; }
        }

        private bool _isBlade4InCut;
        public bool IsBlade4InCut
        {
            get { return _isBlade4InCut; }
            set { _isBlade4InCut = value; }
        }

        private bool _isBlade5InCut;
        public bool IsBlade5InCut
        {
            get { return _isBlade5InCut; }
            set { _isBlade5InCut = value; }
        }

        private bool _isBlade6InCut;
        public bool IsBlade6InCut
        {
            get { return _isBlade6InCut; }
            set { _isBlade6InCut = value; }
        }

        /// <summary>
        /// The Metracut left-end values are a tilt, an angle and a free-text bevel type. The bevel
        /// type is an unchecked string and is null until assigned.
        /// </summary>
        private float _metracutTiltLeft;
        public float MetracutTiltLeft
        {
            get { return _metracutTiltLeft; }
            set { _metracutTiltLeft = value; }
        }

        private float _metracutAngleLeft;
        public float MetracutAngleLeft
        {
            get { return _metracutAngleLeft; }
            set { _metracutAngleLeft = value; }
        }
        
        private string _metracutBevelTypeLeft;
        public string MetracutBevelTypeLeft
        {
            get { return _metracutBevelTypeLeft; }
            set { _metracutBevelTypeLeft = value; }
        }

        /// <summary>
        /// The right-end Metracut values mirror the left-end set and are assigned independently of
        /// it.
        /// </summary>
        private float _metracutTiltRight;
        public float MetracutTiltRight
        {
            get { return _metracutTiltRight; }
            set { _metracutTiltRight = value; }
        }

        private float _metracutAngleRight;
        public float MetracutAngleRight
        {
            get { return _metracutAngleRight; }
            set { _metracutAngleRight = value; }
        }
        private string _metracutBevelTypeRight;
        public string MetracutBevelTypeRight
        {
            get { return _metracutBevelTypeRight; }
            set { _metracutBevelTypeRight = value; }
        }

        /// <summary>
        /// SortName, SchemeName, MultiSchemeName and SortOrderInScheme have the same names as
        /// members of IProductionEntity. They are separate settable fields, though, and nothing
        /// here reads them from an entity, so the building code must copy them across.
        /// </summary>
        private string _sortName;
        public string SortName
        {
            get { return _sortName; }
            set { _sortName = value; }
        }

        private string _schemeName;
        public string SchemeName
        {
            get { return _schemeName; }
            set { _schemeName = value; }
        }

        private string _multiSchemeName;
        public string MultiSchemeName
        {
            get { return _multiSchemeName; }
            set { _multiSchemeName = value; }
        }

        private int _sortOrderInScheme;
        public int SortOrderInScheme
        {
            get { return _sortOrderInScheme; }
            set { _sortOrderInScheme = value; }
        }

        /// <summary>
        /// The volumes are double rather than float. They are not computed from MaterialDepth,
        /// MaterialWidth or any length, so they must be supplied together with those values.
        /// </summary>
        private double _actualMemberVolume;
        public double ActualMemberVolume
        {
            get { return _actualMemberVolume; }
            set { _actualMemberVolume = value; }
        }

        private double _nominalMemberVolume;
        public double NominalMemberVolume
        {
            get { return _nominalMemberVolume; }
            set { _nominalMemberVolume = value; }
        }

        /// <summary>
        /// The location and bow descriptors are unvalidated strings, and any text, including null,
        /// is passed through unchanged.
        /// </summary>
        private string _memberLocationInTruss;
        public string MemberLocationInTruss
        {
            get { return _memberLocationInTruss; }
            set { _memberLocationInTruss = value; }
        }

        private string _leftEndLocation;
        public string LeftEndLocation
        {
            get { return _leftEndLocation; }
            set { _leftEndLocation = value; }
        }

        private string _bottomSideLocation;
        public string BottomSideLocation
        {
            get { return _bottomSideLocation; }
            set { _bottomSideLocation = value; }
        }

        private string _bowIndicator;
        public string BowIndicator
        {
            get { return _bowIndicator; }
            set { _bowIndicator = value; }
        }

        /// <summary>
        /// MemberSlope is a float with no range check, and it is not linked to any cut or blade
        /// angle.
        /// </summary>
        private float _memberSlope;
        public float MemberSlope
        {
            get { return _memberSlope; }
            set { _memberSlope = value; }
        }

        /// <summary>
        /// JigLocationMinX and JigLocationMaxX are not checked against each other. A minimum of 120
        /// with a maximum of 40 is stored as given.
        /// </summary>
        private float _jigLocationMinX;
        public float JigLocationMinX
        {
            get { return _jigLocationMinX; }
            set { _jigLocationMinX = value; }
        }

        private float _jigLocationMaxX;
        public float JigLocationMaxX
        {
            get { return _jigLocationMaxX; }
            set { _jigLocationMaxX = value; }
        }

        /// <summary>
        /// PanelOpeningName and LintelJambLocation are stored separately, and the location is not
        /// looked up from the opening name.
        /// </summary>
        private string _panelOpeningName;
        public string PanelOpeningName
        {
            get { return _panelOpeningName; }
            set { _panelOpeningName = value; }
        }

        private float _lintelJambLocation;
        public float LintelJambLocation
        {
            get { return _lintelJambLocation; }
            set { _lintelJambLocation = value; }
        }

        /// <summary>
        /// RazerLength is another standalone float, unrelated in this class to OverallLength or the
        /// other lengths.
        /// </summary>
        private float _razerLength;
        public float RazerLength
        {
            get { return _razerLength; }
            set { _razerLength = value; }
        }

        /// <summary>
        /// The MultiNailTypeLength value and its type are kept in two fields, a float length and a
        /// string type. Either can be set without the other.
        /// </summary>
        private float _multiNailTypeLengthLength;
        public float MultiNailTypeLengthLength
        {
            get { return _multiNailTypeLengthLength; }
            set { _multiNailTypeLengthLength = value; }
        }

        private string _multiNailTypeLengthType;
        public string MultiNailTypeLengthType
        {
            get { return _multiNailTypeLengthType; }
            set { _multiNailTypeLengthType = value; }
        }

        /// <summary>
        /// SMIJigCode, SMITrussGroup and SMITrussSequence are stored as given. The sequence has no
        /// uniqueness or range check.
        /// </summary>
        private string _smiJigCode;
        public string SMIJigCode
        {
            get { return _smiJigCode; }
            set { _smiJigCode = value; }
        }

        private string _smiTrussGroup;
        public string SMITrussGroup
        {
            get { return _smiTrussGroup; }
            set { _smiTrussGroup = value; }
        }

        private int _smiTrussSequence;
        public int SMITrussSequence
        {
            get { return _smiTrussSequence; }
            set { _smiTrussSequence = value; }
        }

        /// <summary>
        /// The list-visibility flags are independent booleans that default to false. The three
        /// PickingList* choices can all be true at once, because no exclusivity is enforced here.
        /// </summary>
        private bool _showOnCuttingList;
        public bool ShowOnCuttingList
        {
            get { return _showOnCuttingList; }
            set { _showOnCuttingList = value; }
        }

        private bool _showOnPickingList;
        public bool ShowOnPickingList
        {
            get { return _showOnPickingList; }
            set { _showOnPickingList = value; }
        }

        private bool _pickingListThisSort;
        public bool PickingListThisSort
        {
            get { return _pickingListThisSort; }
            set { _pickingListThisSort = value; }
        }

        private bool _pickingListWholeJob;
        public bool PickingListWholeJob
        {
            get { return _pickingListWholeJob; }
            set { _pickingListWholeJob = value; }
        }


        private bool _pickingListTrussByTruss;
        public bool PickingListTrussByTruss
        {
            get { return _pickingListTrussByTruss; }
            set { _pickingListTrussByTruss = value; }
        }

        private bool _showOnCatcherList;
        public bool ShowOnCatcherList
        {
            get { return _showOnCatcherList; }
            set { _showOnCatcherList = value; }
        }

        /// <summary>
        /// DrawCutMember, ShowDividerLines and UseDittoMarksOnCutting are per-member display flags,
        /// each false until set.
        /// </summary>
        private bool _drawCutMember;
        public bool DrawCutMember
        {
            get { return _drawCutMember; }
            set { _drawCutMember = value; }
        }

        private bool _showDividerLines;
        public bool ShowDividerLines
        {
            get { return _showDividerLines; }
            set { _showDividerLines = value; }
        }

        private bool _useDittoMarksOnCutting;
        public bool UseDittoMarksOnCutting
        {
            get { return _useDittoMarksOnCutting; }
            set { _useDittoMarksOnCutting = value; }
        }

        /// <summary>
        /// Despite "Name" in their names, the CompressionGroup* properties are booleans. They hold
        /// on/off choices, not name strings.
        /// </summary>
        private bool _compressionGroupMemberName;
        public bool CompressionGroupMemberName
        {
            get { return _compressionGroupMemberName; }
            set { _compressionGroupMemberName = value; }
        }

        private bool _compressionGroupTrussName;
        public bool CompressionGroupTrussName
        {
            get { return _compressionGroupTrussName; }
            set { _compressionGroupTrussName = value; }
        }

        private bool _compressionGroupJobName;
        public bool CompressionGroupJobName
        {
            get { return _compressionGroupJobName; }
            set { _compressionGroupJobName = value; }
        }

        /// <summary>
        /// These flags are stored independently. For example, ShowTForOverallLength and
        /// ShowZForStockLength may both be true.
        /// </summary>
        private bool _bringUpLikeMembers;
        public bool BringUpLikeMembers
        {
            get { return _bringUpLikeMembers; }
            set { _bringUpLikeMembers = value; }
        }

        private bool _showTForOverallLength;
        public bool ShowTForOverallLength
        {
            get { return _showTForOverallLength; }
            set { _showTForOverallLength = value; }
        }

        private bool _showZForStockLength;
        public bool ShowZForStockLength
        {
            get { return _showZForStockLength; }
            set { _showZForStockLength = value; }
        }

        /// <summary>
        /// Both record-number flags can be true simultaneously, so a consumer has to decide which
        /// one wins when both are set.
        /// </summary>
        private bool _showRecordNumbersAtDefaultSpacing;
        public bool ShowRecordNumbersAtDefaultSpacing
        {
            get { return _showRecordNumbersAtDefaultSpacing; }
            set { _showRecordNumbersAtDefaultSpacing = value; }
        }

        private bool _showRecordNumbersEveryTenthRecord;
        public bool ShowRecordNumbersEveryTenthRecord
        {
            get { return _showRecordNumbersEveryTenthRecord; }
            set { _showRecordNumbersEveryTenthRecord = value; }
        }
        private bool _suppressRepeatedTrussMarks;
        public bool SuppressRepeatedTrussMarks
        {
            get { return _suppressRepeatedTrussMarks; }
            set { _suppressRepeatedTrussMarks = value; }
        }

        /// <summary>
        /// JobAndParentReference is one stored string. It is not built here from
        /// StructureReference, ParentLabel or any job field.
        /// </summary>
        private string _jobAndParentReference;
        public string JobAndParentReference
        {
            get { return _jobAndParentReference; }
            set { _jobAndParentReference = value; }
        }

        /// <summary>
        /// The three parent spans are doubles with no ordering check. ParentMaxSpan may be smaller
        /// than ParentSpan if assigned that way.
        /// </summary>
        private double _parentSpan;
        public double ParentSpan
        {
            get { return _parentSpan; }
            set { _parentSpan = value; }
        }

        private double _parentBaseSpan;
        public double ParentBaseSpan
        {
            get { return _parentBaseSpan; }
            set { _parentBaseSpan = value; }
        }

        private double _parentMaxSpan;
        public double ParentMaxSpan
        {
            get { return _parentMaxSpan; }
            set { _parentMaxSpan = value; }
        }

        /// <summary>
        /// StructureReference shares its name with IProductionItem.StructureReference but is an
        /// independent copy that must be populated explicitly.
        /// </summary>
        private string _structureReference;
        public string StructureReference
        {
            get { return _structureReference; }
            set { _structureReference = value; }
        }

        /// <summary>
        /// The user treatment type and code are separate from MaterialTreatment. Setting one does
        /// not change the other.
        /// </summary>
        private string _userTreatmentType;
        public string UserTreatmentType
        {
            get { return _userTreatmentType; }
            set { _userTreatmentType = value; }
        }

        private string _userTreatmentCode;
        public string UserTreatmentCode
        {
            get { return _userTreatmentCode; }
            set { _userTreatmentCode = value; }
        }

        /// <summary>
        /// UserIsCambered and UserCamberRadius are not linked. The radius may be non-zero while the
        /// flag reads false, so consumers need to check the flag before using the radius.
        /// </summary>
        private bool _userIsCambered;
        public bool UserIsCambered
        {
            get { return _userIsCambered; }
            set { _userIsCambered = value; }
        }

        private double _userCamberRadius;
        public double UserCamberRadius
        {
            get { return _userCamberRadius; }
            set { _userCamberRadius = value; }
        }

    }
}
