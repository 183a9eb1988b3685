/*
 * Describes one truss bearing: sizes and required sizes, capacity, location and point, support
 * depth, fixity and spring values, snap settings against a truss member, reference pieces on each
 * side, material IDs, and many nullable flags. The parameterless constructor leaves all 52 members
 * null or at their default. The other constructor takes them in declaration order and assigns each
 * unchanged, with no checks. ConnectingEntityIDs, SnapEdgeMbr and the two side pieces are held by
 * reference, so changes made through those objects after construction show here.
 */
using System.Collections.Generic;
using System;

namespace LormeNix.Serialization.Truss {
    public sealed class Bearing {

    public Bearing() { }
    /// <summary>
    /// SnapEdgeMbr, LeftSideRefMbr and RightSideRefMbr are assigned here from the matching
    /// arguments, like every other property.
    /// </summary>
    public Bearing(float? bearingPlateIncreaseFactor, bool? isGravityBearing, bool? releasedAtWall, bool? isShearBearing, bool? useBearingSizeKzcpFactor, float? bearingSupportDepth, float? bearingSizeKzcpFactor, TrussZone? trussZone, float? topChordGap, float? bottomChordExtend, BearingMaterialChoiceTypeEnum? bearingMaterialChoiceType, ApplyFlushPlate? applyFlushPlate, float? requiredSizeOnGeometry, Guid? memberBearingID, float? connectionAngleManuallySetByUser, bool? unique, bool? isDesignHangerAsStandardBearing, IEnumerable<Guid> connectingEntityIDs, DrawingStyle? drawStatus, BearingSymbol? symbolType, float? contactLength, float? sizeYReq, bool? exist, bool? big, int? joint, float? rollerAngle, float? xSpring, float? ySpring, float? zSpring, ITrussMember snapEdgeMbr, int? snapMbrFacet, BearingSnapDir? snapDir, int? snapToMbrType, bool? pinPanels, IPiece leftSideRefMbr, IPiece rightSideRefMbr, float? depth, BearingCreator? createdBy, bool? isBearingTrussButt, Guid? materialID, Guid? considerListID, BearingFixity? fixityType, float? size, float? sizeY, float? bearingCapacity, Point2D point, float? requiredSize, BearingLocation? location, bool? isECB, int? userDefinedForcePerpToGrain, bool? userModified, bool? isTopChordBearing) {
      BearingPlateIncreaseFactor = bearingPlateIncreaseFactor;
      IsGravityBearing = isGravityBearing;
      ReleasedAtWall = releasedAtWall;
      IsShearBearing = isShearBearing;
      UseBearingSizeKzcpFactor = useBearingSizeKzcpFactor;
      BearingSupportDepth = bearingSupportDepth;
      BearingSizeKzcpFactor = bearingSizeKzcpFactor;
      TrussZone = trussZone;
      TopChordGap = topChordGap;
      BottomChordExtend = bottomChordExtend;
      BearingMaterialChoiceType = bearingMaterialChoiceType;
      ApplyFlushPlate = applyFlushPlate;
      RequiredSizeOnGeometry = requiredSizeOnGeometry;
      MemberBearingID = memberBearingID;
      ConnectionAngleManuallySetByUser = connectionAngleManuallySetByUser;
      Unique = unique;
      IsDesignHangerAsStandardBearing = isDesignHangerAsStandardBearing;
      // This stores the sequence object itself, not a snapshot; if a deferred LINQ query is passed
      // in, each enumeration re-runs it against its current source.
      ConnectingEntityIDs = connectingEntityIDs;
      DrawStatus = drawStatus;
      SymbolType = symbolType;
      ContactLength = contactLength;
      SizeYReq = sizeYReq;
      Exist = exist;
      Big = big;
      Joint = joint;
      RollerAngle = rollerAngle;
      XSpring = xSpring;
      YSpring = ySpring;
      ZSpring = zSpring;
      SnapEdgeMbr = snapEdgeMbr;
      SnapMbrFacet = snapMbrFacet;
      SnapDir = snapDir;
      SnapToMbrType = snapToMbrType;
      PinPanels = pinPanels;
      LeftSideRefMbr = leftSideRefMbr;
      RightSideRefMbr = rightSideRefMbr;
      Depth = depth;
      CreatedBy = createdBy;
      IsBearingTrussButt = isBearingTrussButt;
      MaterialID = materialID;
      ConsiderListID = considerListID;
      FixityType = fixityType;
      Size = size;
      SizeY = sizeY;
      BearingCapacity = bearingCapacity;
      Point = point;
      RequiredSize = requiredSize;
      Location = location;
      IsECB = isECB;
      UserDefinedForcePerpToGrain = userDefinedForcePerpToGrain;
      UserModified = userModified;
      IsTopChordBearing = isTopChordBearing;
    }
    /// <summary>
    /// Like most members here, this is nullable so an unset value reads as null rather than zero or
    /// false.
    /// </summary>
    public float? BearingPlateIncreaseFactor { get; set; }

    public bool? IsGravityBearing { get; set; }

    public bool? ReleasedAtWall { get; set; }

    public bool? IsShearBearing { get; set; }

    public bool? UseBearingSizeKzcpFactor { get; set; }

    public float? BearingSupportDepth { get; set; }

    public float? BearingSizeKzcpFactor { get; set; }

    public TrussZone? TrussZone { get; set; }

    public float? TopChordGap { get; set; }

    public float? BottomChordExtend { get; set; }

    public BearingMaterialChoiceTypeEnum? BearingMaterialChoiceType { get; set; }

    public ApplyFlushPlate? ApplyFlushPlate { get; set; }

    /// <summary>
    /// RequiredSizeOnGeometry, RequiredSize and SizeYReq are kept apart from Size and SizeY; none
    /// of them is computed from another in this class.
    /// </summary>
    public float? RequiredSizeOnGeometry { get; set; }

    /// <summary>
    /// MemberBearingID, MaterialID and ConsiderListID are nullable Guids, so an unset ID is null.
    /// </summary>
    public Guid? MemberBearingID { get; set; }

    public float? ConnectionAngleManuallySetByUser { get; set; }

    public bool? Unique { get; set; }

    public bool? IsDesignHangerAsStandardBearing { get; set; }

    public IEnumerable<Guid> ConnectingEntityIDs { get; set; }

    public DrawingStyle? DrawStatus { get; set; }

    public BearingSymbol? SymbolType { get; set; }

    public float? ContactLength { get; set; }

    public float? SizeYReq { get; set; }

    public bool? Exist { get; set; }

    public bool? Big { get; set; }

    public int? Joint { get; set; }

    public float? RollerAngle { get; set; }

    /// <summary>
    /// The three spring values are stored beside FixityType with no link between them here.
    /// </summary>
    public float? XSpring { get; set; }

    public float? YSpring { get; set; }

    public float? ZSpring { get; set; }

    /// <summary>
    /// The type is the ITrussMember interface, so any implementation can be assigned; it is null
    /// after the parameterless constructor.
    /// </summary>
    public ITrussMember SnapEdgeMbr { get; set; }

    public int? SnapMbrFacet { get; set; }

    public BearingSnapDir? SnapDir { get; set; }

    public int? SnapToMbrType { get; set; }

    public bool? PinPanels { get; set; }

    /// <summary>
    /// The left and right pieces are independent IPiece references; nothing here stops them from
    /// pointing to the same object.
    /// </summary>
    public IPiece LeftSideRefMbr { get; set; }

    public IPiece RightSideRefMbr { get; set; }

    public float? Depth { get; set; }

    public BearingCreator? CreatedBy { get; set; }

    public bool? IsBearingTrussButt { get; set; }

    public Guid? MaterialID { get; set; }

    public Guid? ConsiderListID { get; set; }

    public BearingFixity? FixityType { get; set; }

    public float? Size { get; set; }

    public float? SizeY { get; set; }

    public float? BearingCapacity { get; set; }

    /// <summary>
    /// Point uses Point2D directly, so after the parameterless constructor it holds Point2D's
    /// default rather than a nullable null.
    /// </summary>
    public Point2D Point { get; set; }

    public float? RequiredSize { get; set; }

    public BearingLocation? Location { get; set; }

    public bool? IsECB { get; set; }

    public int? UserDefinedForcePerpToGrain { get; set; }

    /// <summary>
    /// UserModified is a plain stored flag; setting other properties does not change it.
    /// </summary>
    public bool? UserModified { get; set; }

    public bool? IsTopChordBearing { get; set; }
  }
}
