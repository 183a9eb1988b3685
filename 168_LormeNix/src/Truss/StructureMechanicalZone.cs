/*
 * Holds the settings of a mechanical zone in a truss and turns them into loads: its size and
 * position, collar tie, stacked bottom chord, decking, floor loads and AC unit loads. Values come
 * in through the constructors, ReplaceProperties or Copy, and AreSame, AreSameACUnitLoad and
 * RequireRebuild compare two zones. CalculateRectangle derives the zone outline. GetLoadingInfo
 * builds AC point loads and floor dead and live loads, each from CreateDefaultZoneLoadingAttrib,
 * then moves them vertically with ApplyVerticalOffsets. CollarTieSegment must be set before
 * GetLoadingInfo for collar-tie or web placement to take effect, because neither constructor nor
 * ReplaceProperties supplies it.
 */
using System;
using System.Linq;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;
using LormeNix.Geometry.Objects.Primatives;
using LormeNix.Geometry.Utilities;
using LormeNix.Foundation.Units;
using LormeNix.Geometry.Utilities.XML;
using LormeNix.Loading;
using LormeNix.Defaults;
using System.Runtime.Serialization;
using LormeNix.ModeledTruss;

namespace LormeNix.Truss
{
  [Serializable]
  public class StructureMechanicalZone : IMechZoneTrussData, IMechZoneBasics, ISerializable
  {
    /// <summary>
    /// Read-only: none of the constructors, ReplaceProperties, Copy or Initialize assign length.
    /// </summary>
    float length;
    public float Length
    {
      get { return length; }
    }
    float width;
    public float Width
    {
      get { return width; }
      set { width = value; }
    }
    float height;
    public float Height
    {
      get { return height; }
      set { height = value; }
    }
    MechZoneCollarTieOption collarTieOption;
    public MechZoneCollarTieOption CollarTieOption
    {
      get { return collarTieOption; }
      set { collarTieOption = value; }
    }
    float collarTieButtCutt;
    public float CollarTieButtCutt
    {
      get { return collarTieButtCutt; }
      set { collarTieButtCutt = value; }
    }
    /// <summary>
    /// When non-null and longer than Tolerance.Inch, this segment makes GetChordType return
    /// CollarTie. With WEBS placement it also becomes the support segment of every generated load.
    /// AreSame and RequireRebuild do not compare it.
    /// </summary>
    LineSeg2D collarTieSegment;
    public LineSeg2D CollarTieSegment
    {
      get { return collarTieSegment; }
      set { collarTieSegment = value; }
    }
    MechZoneStackedBCType stackedBCType;
    public MechZoneStackedBCType StackedBCType
    {
      get { return stackedBCType; }
      set { stackedBCType = value; }
    }
    float stackedBCLength;
    public float StackedBCLength
    {
      get { return stackedBCLength; }
      set { stackedBCLength = value; }
    }
    /// <summary>
    /// The setter wraps any non-null value in a new StructureTrussMemberMaterial and keeps null as
    /// null.
    /// </summary>
    StructureTrussMemberMaterial stackedBCMaterial;
    public ITrussMemberMaterial StackedBCMaterial
    {
      get { return stackedBCMaterial; }
      set { stackedBCMaterial = value == null ? null : new StructureTrussMemberMaterial(value); }
    }
    /// <summary>
    /// Added to lowerThresholdOffset to give the bottom edge of the zone rectangle.
    /// </summary>
    float deckingThickness;
    public float DeckingThickness
    {
      get { return deckingThickness; }
      set { deckingThickness = value; }
    }
    bool maintainWebs;
    public bool MaintainWebs
    {
      get { return maintainWebs; }
      set { maintainWebs = value; }
    }
    bool uninhabitable;
    public bool UnInhabitable
    {
      get { return uninhabitable; }
      set { uninhabitable = value; }
    }
    float floorLiveLoad;
    public float FloorLiveLoad
    {
      get { return floorLiveLoad; }
      set { floorLiveLoad = value; }
    }
    float floorDeadLoad;
    public float FloorDeadLoad
    {
      get { return floorDeadLoad; }
      set { floorDeadLoad = value; }
    }
    MechZoneACLoadType acLoadingType;
    public MechZoneACLoadType ACLoadingType
    {
      get { return acLoadingType; }
      set { acLoadingType = value; }
    }
    float ac_UserLoad;
    public float AC_UserLoad
    {
      get { return ac_UserLoad; }
      set { ac_UserLoad = value; }
    }
    /// <summary>
    /// Used only with UserDefined AC loading, as the distance between the two AC point loads.
    /// </summary>
    float ac_Userwidth;
    public float AC_UserWidth
    {
      get { return ac_Userwidth; }
      set { ac_Userwidth = value; }
    }
    /// <summary>
    /// Measured from the zone's left edge, not from its centre; GetLoadingInfo adds it to
    /// centerline - width / 2.
    /// </summary>
    float ac_CenterLineLocation;
    public float AC_CenterlineLocation
    {
      get { return ac_CenterLineLocation; }
      set { ac_CenterLineLocation = value; }
    }
    /// <summary>
    /// Selects the chord named on every generated load. With WEBS, it also lets the collar tie
    /// segment carry the loads.
    /// </summary>
    MechZoneACAppliedLocation ac_AppliedLocation;
    public MechZoneACAppliedLocation AC_AppliedLocation
    {
      get { return ac_AppliedLocation; }
      set { ac_AppliedLocation = value; }
    }
    /// <summary>
    /// Only Copy and Initialize assign this; the data constructor and ReplaceProperties leave it
    /// alone, and neither comparison checks it.
    /// </summary>
    MechZoneDesignMethod designMethod;
    public MechZoneDesignMethod DesignMethod
    {
      get { return designMethod; }
      set { designMethod = value; }
    }
    /// <summary>
    /// The data constructor and Copy take the source's ID; ReplaceProperties keeps the current one.
    /// </summary>
    Guid id;
    public Guid ID
    {
      get { return id; }
      set { id = value; }
    }
    float lowerThresholdHeight;
    public float LowerThresholdHeight
    {
      get { return lowerThresholdHeight; }
      set { lowerThresholdHeight = value; }
    }
    float lowerThresholdOffset;
    public float LowerThresholdOffset
    {
      get { return lowerThresholdOffset; }
      set { lowerThresholdOffset = value; }
    }
    /// <summary>
    /// Horizontal centre of the zone; the zone spans width / 2 on each side of it.
    /// </summary>
    float centerLineLocation;
    public float CenterLineLocation
    {
      get { return centerLineLocation; }
      set { centerLineLocation = value; }
    }
    /// <summary>
    /// Filled only by CalculateRectangle or the setter, so it is stale after width, height or
    /// position change until that method runs again.
    /// </summary>
    Rect2D rect;
    public Rect2D Rect
    {
      get { return rect; }
      set { rect = value; }
    }
    public string SchemeUsed
    {
      get { return ""; }
    }
    float unitMass;
    public float UnitMass
    {
      get { return unitMass; }
      set { unitMass = value; }
    }
    float unitCapacity;
    public float UnitCapacity
    {
      get { return unitCapacity; }
      set { unitCapacity = value; }
    }
    int runnerQuantity;
    public int RunnerQuantity
    {
      get { return runnerQuantity; }
      set { runnerQuantity = value; }
    }
    bool isSupportedByTopChord;
    public bool IsSupportedByTopChord
    {
      get { return isSupportedByTopChord; }
      set { isSupportedByTopChord = value; }
    }
    bool isSupportedByDecking;
    public bool IsSupportedByDecking
    {
       get { return isSupportedByDecking; }
      set { isSupportedByDecking = value; }
    }
    public StructureMechanicalZone()
    {
      Initialize();
    }
    /// <summary>
    /// Builds from interface data without calling Initialize. So designMethod keeps the enum's zero
    /// value and collarTieSegment is explicitly null. The material is always wrapped in a new
    /// StructureTrussMemberMaterial, even when the source's is null, unlike the property setter.
    /// </summary>
    public StructureMechanicalZone(IMechZoneTrussData mechZoneData)
    {
      width = mechZoneData.Width;
      height = mechZoneData.Height;
      collarTieOption = mechZoneData.CollarTieOption;
      collarTieButtCutt = mechZoneData.CollarTieButtCutt;
      collarTieSegment = null;
      stackedBCType = mechZoneData.StackedBCType;
      stackedBCLength = mechZoneData.StackedBCLength;
      stackedBCMaterial = new StructureTrussMemberMaterial(mechZoneData.StackedBCMaterial);
      maintainWebs = mechZoneData.MaintainWebs;
      uninhabitable = mechZoneData.UnInhabitable;
      floorLiveLoad = mechZoneData.FloorLiveLoad;
      floorDeadLoad = mechZoneData.FloorDeadLoad;
      acLoadingType = mechZoneData.ACLoadingType;
      ac_CenterLineLocation = mechZoneData.AC_CenterlineLocation;
      ac_UserLoad = mechZoneData.AC_UserLoad;
      ac_Userwidth = mechZoneData.AC_UserWidth;
      centerLineLocation = mechZoneData.CenterLineLocation;
      deckingThickness = mechZoneData.DeckingThickness;
      ac_AppliedLocation = mechZoneData.AC_AppliedLocation;
      lowerThresholdHeight = mechZoneData.LowerThresholdHeight;
      lowerThresholdOffset = mechZoneData.LowerThresholdOffset;
      id = mechZoneData.ID;
      unitMass = mechZoneData.UnitMass;
      unitCapacity = mechZoneData.UnitCapacity;
      runnerQuantity = mechZoneData.RunnerQuantity;
      isSupportedByTopChord = mechZoneData.IsSupportedByTopChord;
      isSupportedByDecking = mechZoneData.IsSupportedByDecking;
    }

    /// <summary>
    /// Same field transfer as the data constructor, but it keeps id, designMethod, collarTieSegment
    /// and rect as they are.
    /// </summary>
    public void ReplaceProperties(IMechZoneTrussData mechZoneData)
    {
      width = mechZoneData.Width;
      height = mechZoneData.Height;
      collarTieOption = mechZoneData.CollarTieOption;
      collarTieButtCutt = mechZoneData.CollarTieButtCutt;
      stackedBCType = mechZoneData.StackedBCType;
      stackedBCLength = mechZoneData.StackedBCLength;
      stackedBCMaterial = new StructureTrussMemberMaterial(mechZoneData.StackedBCMaterial);
      maintainWebs = mechZoneData.MaintainWebs;
      uninhabitable = mechZoneData.UnInhabitable;
      floorLiveLoad = mechZoneData.FloorLiveLoad;
      floorDeadLoad = mechZoneData.FloorDeadLoad;
      acLoadingType = mechZoneData.ACLoadingType;
      ac_CenterLineLocation = mechZoneData.AC_CenterlineLocation;
      ac_UserLoad = mechZoneData.AC_UserLoad;
      ac_Userwidth = mechZoneData.AC_UserWidth;
      centerLineLocation = mechZoneData.CenterLineLocation;
      deckingThickness = mechZoneData.DeckingThickness;
      ac_AppliedLocation = mechZoneData.AC_AppliedLocation;
      lowerThresholdHeight = mechZoneData.LowerThresholdHeight;
      lowerThresholdOffset = mechZoneData.LowerThresholdOffset;
      unitMass = mechZoneData.UnitMass;
      unitCapacity = mechZoneData.UnitCapacity;
      runnerQuantity = mechZoneData.RunnerQuantity;
      isSupportedByTopChord = mechZoneData.IsSupportedByTopChord;
      isSupportedByDecking = mechZoneData.IsSupportedByDecking;
    }

    /// <summary>
    /// For centerLineLocation 100, width 40 and xOffset 10, the edges are 90 and 130. With
    /// lowerThresholdOffset 5 and decking 1 the bottom is 6, and with height 30 the top is 36. The
    /// result is Rect2D(90, 36, 40, 30): the top Y is passed with a positive width and height.
    /// </summary>
    public void CalculateRectangle(float xOffset)
    {
      float lowerLeft = centerLineLocation - width / 2.0f + xOffset;
      float lowerRight = lowerLeft + width;
      float botY = lowerThresholdOffset + deckingThickness;
      float topY = botY + height;

      rect = new Rect2D(lowerLeft, topY, lowerRight - lowerLeft, topY - botY);
    }

    /// <summary>
    /// Compares geometry, flags, stacked bottom chord, floor loads and AC loading within Tolerance.
    /// It ignores id, designMethod, collarTieSegment, rect, unit mass and capacity, runner quantity
    /// and support flags. A null compare is never the same.
    /// </summary>
    public bool AreSame(StructureMechanicalZone compare)
    {
      if (compare == null)
        return false;
      if ((!Tolerance.IsNearEqual(centerLineLocation, compare.CenterLineLocation)) ||
          (!Tolerance.IsNearEqual(width, compare.Width)) ||
          (!Tolerance.IsNearEqual(height, compare.Height)) ||
          (!Tolerance.IsNearEqual(deckingThickness, compare.DeckingThickness)) ||
          (!Tolerance.IsNearEqual(lowerThresholdHeight, compare.LowerThresholdHeight)) ||
                    (!Tolerance.IsNearEqual(lowerThresholdOffset, compare.LowerThresholdOffset)) ||
                    (uninhabitable != compare.UnInhabitable))
        return false;
     if ((maintainWebs != compare.MaintainWebs) ||
          (collarTieOption != compare.CollarTieOption) ||
          (!Tolerance.IsNearEqual(collarTieButtCutt, compare.CollarTieButtCutt)) ||
          (stackedBCType != compare.StackedBCType))
        return false;
      // Length and material of the stacked bottom chord matter only when one exists. When compare
      // has no material, the zones match only if this one has none either.
      if (stackedBCType != MechZoneStackedBCType.No_StackedBC)
      {
        if (!Tolerance.IsNearEqual(stackedBCLength, compare.StackedBCLength))
          return false;
        if (compare.stackedBCMaterial != null)
        {
          if (!stackedBCMaterial.AreSame(compare.StackedBCMaterial as StructureTrussMemberMaterial))
            return false;
        }
        else if (stackedBCMaterial != null)
          return false;
      }
      if ((!Tolerance.IsNearEqual(floorLiveLoad, compare.FloorLiveLoad)) ||
           (!Tolerance.IsNearEqual(floorDeadLoad, compare.FloorDeadLoad)))
        return false;
      // AC comparison is delegated; compare is already known to be non-null here.
      if (!AreSameACUnitLoad(compare))
        return false;
      return true;
    }

    /// <summary>
    /// Point2D offset moves the loads: a negative X shifts the centreline, and Y is added to loads
    /// that have a support segment. For centerline 100, width 40, ac_CenterLineLocation 12 and
    /// UserDefined width 10, AC point loads land at 87 and 97. Floor dead and live loads then each
    /// cover 80 to 120.
    /// </summary>
    public StructureLoads GetLoadingInfo(float trussSpacing, Point2D offset)
    {
      StructureLoads loads = new StructureLoads();

      // Get the Centerline location after applying local X coordinate offset value.
      float centerline = AdjCenterLineLocation(offset);

      // Create AC Loading
      if (acLoadingType != MechZoneACLoadType.None)
      {
        float acCenterline = centerline - (width / 2.0f) + ac_CenterLineLocation;
        // Non-user AC types use a fixed 5 inch spacing, converted to internal units, between the
        // two point loads.
        float adjacentDistance = ACLoadingType == MechZoneACLoadType.UserDefined ? ac_Userwidth : (float)5.0.ConvertToInternal(LengthMeasurementUnit.Inch);
        loads.AddLoad(GetACLoad(acCenterline - adjacentDistance / 2));
        loads.AddLoad(GetACLoad(acCenterline + adjacentDistance / 2));
      }

      // Create Floor Dead Load
      loads.AddLoad(GetFloorDeadLoad(trussSpacing, centerline));

      // Create Floor Live Load
      loads.AddLoad(GetFloorLiveLoad(trussSpacing, centerline));

      // Must run after all loads are added, since it only adjusts loads already in the collection.
      ApplyVerticalOffsets(loads, offset);

      return loads;
    }

    /// <summary>
    /// Only a negative offset.x is applied: with centerLineLocation 50 and offset.x -12 the result
    /// is 62, while offset.x 12 leaves 50.
    /// </summary>
    private float AdjCenterLineLocation(Point2D offset)
    {
      if (offset.x < 0)
      {
        // Less than zero means the truss was moved to the right.
        return centerLineLocation - offset.x;
      }
      else
      {
        return centerLineLocation;
      }
    }

    /// <summary>
    /// Narrower than AreSame. It ignores decking thickness, uninhabitable, floor loads and AC
    /// loading, and a null compare always requires a rebuild.
    /// </summary>
    public bool RequireRebuild(StructureMechanicalZone compare)
    {
      if (compare == null)
        return true;

      if (!Tolerance.IsNearEqual(centerLineLocation, compare.CenterLineLocation) ||
        !Tolerance.IsNearEqual(width, compare.Width) ||
        !Tolerance.IsNearEqual(height, compare.Height) ||
        !Tolerance.IsNearEqual(lowerThresholdHeight, compare.LowerThresholdHeight) ||
        !Tolerance.IsNearEqual(lowerThresholdOffset, compare.LowerThresholdOffset))
        return true;

      if (maintainWebs != compare.MaintainWebs ||
        collarTieOption != compare.CollarTieOption ||
        !Tolerance.IsNearEqual(collarTieButtCutt, compare.CollarTieButtCutt) ||
        stackedBCType != compare.StackedBCType)
        return true;

      if (stackedBCType != MechZoneStackedBCType.No_StackedBC)
      {
        // When a stacked bottom chord type is set, this zone's material is dereferenced, so it
        // must be non-null here.
        if (!stackedBCMaterial.AreSame(compare.StackedBCMaterial as StructureTrussMemberMaterial))
          return true;

        // Compared exactly here, while AreSame uses Tolerance for the same value.
        if (stackedBCLength != compare.stackedBCLength)
          return true;
      }

      return false;
    }

    /// <summary>
    /// Types must match. The AC centreline matters only when AC loading exists, and user load and
    /// width only for UserDefined. Applied location is compared in every case. compare must be
    /// non-null.
    /// </summary>
    public bool AreSameACUnitLoad(StructureMechanicalZone compare)
    {
      if (acLoadingType != compare.ACLoadingType)
        return false;
      if (acLoadingType != MechZoneACLoadType.None)
      {
        if (!Tolerance.IsNearEqual(ac_CenterLineLocation, compare.AC_CenterlineLocation))
          return false;
        if (acLoadingType == MechZoneACLoadType.UserDefined)
        {
          if (!Tolerance.IsNearEqual(ac_UserLoad, compare.AC_UserLoad) ||
              !Tolerance.IsNearEqual(ac_Userwidth, compare.AC_UserWidth))
            return false;
        }
      }
      if (ac_AppliedLocation != compare.ac_AppliedLocation)
        return false;
      return true;
    }

    /// <summary>
    /// Copies every field but length and rect, including id and designMethod. Null or self input
    /// does nothing. collarTieSegment is assigned directly instead of being rebuilt as
    /// CreateWebLoadSupportSegment does.
    /// </summary>
    public void Copy(StructureMechanicalZone from)
    {
      if ((from == null) || (this == from))
        return;
      centerLineLocation = from.CenterLineLocation;
      width = from.Width;
      height = from.Height;
      collarTieOption = from.CollarTieOption;
      collarTieButtCutt = from.CollarTieButtCutt;
      stackedBCType = from.StackedBCType;
      stackedBCLength = from.StackedBCLength;
      stackedBCMaterial = new StructureTrussMemberMaterial(from.StackedBCMaterial);
      maintainWebs = from.MaintainWebs;
      uninhabitable = from.UnInhabitable;
      floorLiveLoad = from.FloorLiveLoad;
      floorDeadLoad = from.FloorDeadLoad;
      acLoadingType = from.ACLoadingType;
      ac_CenterLineLocation = from.AC_CenterlineLocation;
      ac_UserLoad = from.AC_UserLoad;
      ac_Userwidth = from.AC_UserWidth;
      designMethod = from.DesignMethod;
      centerLineLocation = from.CenterLineLocation;
      deckingThickness = from.DeckingThickness;
      ac_AppliedLocation = from.AC_AppliedLocation;
      id = from.ID;
      collarTieSegment = from.CollarTieSegment;
      lowerThresholdHeight = from.LowerThresholdHeight;
      lowerThresholdOffset = from.LowerThresholdOffset;
      unitMass = from.UnitMass;
      unitCapacity = from.UnitCapacity;
      runnerQuantity = from.RunnerQuantity;
      isSupportedByTopChord = from.IsSupportedByTopChord;
      isSupportedByDecking = from.IsSupportedByDecking;
    }

    /// <summary>
    /// Loads without a support segment keep their Y. For the rest, with segment start Y 48 and
    /// offset.Y 3, the first location becomes 51. A distributed load also gets its second location
    /// set to 51, but a concentrated load has only the first changed.
    /// </summary>
    void ApplyVerticalOffsets(StructureLoads mechanicalZoneAppliedLoads, Point2D offset)
    {
      foreach (StructureLoad load in mechanicalZoneAppliedLoads.GetLoads)
      {
        if (load.WebLoadSupportSegment != null)
        {
          load.Location[0].Y = (float)load.WebLoadSupportSegment.Start.Y + offset.Y;
          if (!load.IsConcentratedLoad)
            load.Location[1].Y = (float)load.WebLoadSupportSegment.Start.Y + offset.Y;
        }
      }
    }

    /// <summary>
    /// Starts from the default uniform definition and then turns it into a point load at dist,
    /// overwriting Begin, End, distribution and dialog type. The magnitude is fixed per AC type.
    /// For UserDefined, each of the two points carries half of ac_UserLoad, so a 120 user load
    /// gives -60 at each point.
    /// </summary>
    StructureLoad GetACLoad(float dist)
    {
      LoadAttrib definition = CreateDefaultZoneLoadingAttrib(dist);
      definition.Begin = definition.End = dist;
      definition.Distrib = LoadDistribEnum.POINT;
      definition.DlgBox = IncomingTrussMode.PointLoad;
      definition.LoadSet = LoadSetEnum.LSET0;

      switch (ACLoadingType)
      {
        default:
        case MechZoneACLoadType.None:
          definition.Val1 = 0;
          break;
        case MechZoneACLoadType.TN:
          definition.Val1 = -60;
          break;
        case MechZoneACLoadType.CZ:
          definition.Val1 = -75;
          break;
        case MechZoneACLoadType.COPPERMAX:
          definition.Val1 = -100;
          break;
        case MechZoneACLoadType.UserDefined:
          definition.Val1 = -ac_UserLoad / 2;
          break;
      }
      definition.Val2 = 0;
      return new StructureLoad(definition)
      {
        LoadOrigin = LoadOrigin.MZONE_ENGINE,
        WebLoadSupportSegment = CreateWebLoadSupportSegment(),
        TrussUserLoadInfo = CreateUserLoadInfo(),
        UserLoadEnteredInPlanView = true
      };
    }

    /// <summary>
    /// Multiplies the floor live load by trussSpacing to get an equal value at both ends; for
    /// floorLiveLoad 40 and spacing 2 this is -80. The load set is LSET1 and the load is tagged
    /// Live.
    /// </summary>
    StructureLoad GetFloorLiveLoad(float trussSpacing, float centerline)
    {
      LoadAttrib definition = CreateDefaultZoneLoadingAttrib(centerline);

      definition.Val1 = -floorLiveLoad * trussSpacing;
      definition.Val2 = -floorLiveLoad * trussSpacing;
      definition.LoadSet = LoadSetEnum.LSET1;

      return new StructureLoad(definition)
      {
        TypeLoad = LoadCaseComponent.Live,
        LoadOrigin = LoadOrigin.MZONE_ENGINE,
        WebLoadSupportSegment = CreateWebLoadSupportSegment(),
        TrussUserLoadInfo = CreateUserLoadInfo(),
        UserLoadEnteredInPlanView = true
      };
    }

    /// <summary>
    /// Same spread as the live load but in LSET0. TypeLoad is not set here, so it keeps whatever
    /// StructureLoad assigns.
    /// </summary>
    StructureLoad GetFloorDeadLoad(float trussSpacing, float centerline)
    {
      LoadAttrib definition = CreateDefaultZoneLoadingAttrib(centerline);

      definition.Val1 = -floorDeadLoad * trussSpacing;
      definition.Val2 = -floorDeadLoad * trussSpacing;
      definition.LoadSet = LoadSetEnum.LSET0;

      return new StructureLoad(definition)
      {
        LoadOrigin = LoadOrigin.MZONE_ENGINE,
        WebLoadSupportSegment = CreateWebLoadSupportSegment(),
        TrussUserLoadInfo = CreateUserLoadInfo(),
        UserLoadEnteredInPlanView = true
      };
    }

    /// <summary>
    /// Returns null unless AC loading goes to WEBS and the collar tie is longer than
    /// Tolerance.Inch. Each call builds a new LineSeg2D, so every load gets its own segment
    /// instance.
    /// </summary>
    LineSeg2D CreateWebLoadSupportSegment()
    {
      LineSeg2D loadSuppportSegment = null;

      if ((ac_AppliedLocation == MechZoneACAppliedLocation.WEBS) && (collarTieSegment != null) && (collarTieSegment.Length > Tolerance.Inch))
        loadSuppportSegment = new LineSeg2D(collarTieSegment);
      return loadSuppportSegment;
    }

    /// <summary>
    /// Gives a downward uniform load spanning the zone width around centerLine; centre 92 and width
    /// 40 give 72 to 112. The chord comes from GetChordType, and the three SetAs calls run after
    /// construction on every definition.
    /// </summary>
    LoadAttrib CreateDefaultZoneLoadingAttrib(float centerLine)
    {
      LoadAttrib defaultZoneLoadingDefinition = new LoadAttrib()
      {
        Begin = centerLine - (width / 2),
        End = centerLine + width / 2,
        Val1 = 0,
        Val2 = 0,
        Origin = LoadAttribOriginEnum.INCHES,
        Projected = false,
        Distrib = LoadDistribEnum.UDL,
        Dir = DirectionEnum.G_DOWN,
        PosDir = PosDirecEnum.DEF_POS,
        LoadSet = LoadSetEnum.SLSET,
        LoadSubSet = LoadSubSetEnum.DEAD,
        LoadType = LoadAttribTypeEnum.NODL,
        DlgBox = IncomingTrussMode.MechanicalZone,
        ChordName = GetChordType()
      };
      defaultZoneLoadingDefinition.SetAsGraphic();
      defaultZoneLoadingDefinition.SetAsDaldaren();
      defaultZoneLoadingDefinition.SetAsEdit();
      return defaultZoneLoadingDefinition;
    }

    /// <summary>
    /// All generated loads apply to the top edge for all load cases, with an empty source ID and no
    /// connection info.
    /// </summary>
    StructureTrussUserLoadInfo CreateUserLoadInfo()    
    {
      return new StructureTrussUserLoadInfo 
        { 
          LoadFace = LoadFaces.TopEdge, 
          AppliedLoadCase = AppliedLoadCases.AllLoadCases, 
          LoadSourceId = Guid.Empty, 
          ConnectionInfo = null 
        };
    }

    /// <summary>
    /// Top and bottom chord settings win directly. Any other location uses the collar tie if its
    /// segment exists and exceeds Tolerance.Inch, and falls back to the top chord otherwise.
    /// </summary>
    public ChordType GetChordType()
    {
      if (ac_AppliedLocation == MechZoneACAppliedLocation.TopChord)
        return ChordType.CT_TOP_CHORD;
      else if (ac_AppliedLocation == MechZoneACAppliedLocation.BottomChord)
        return ChordType.CT_BOT_CHORD;
      else if ((collarTieSegment != null) && (collarTieSegment.Length > Tolerance.Inch))
        return ChordType.CollarTie;

      return ChordType.CT_TOP_CHORD;
    }

    /// <summary>
    /// Only the parameterless constructor calls this, so the data and serialization constructors do
    /// not get these defaults.
    /// </summary>
    void Initialize()
    {
      centerLineLocation = 0.0f;
      width = 0.0f;
      height = 0.0f;
      collarTieOption = MechZoneCollarTieOption.Yes;
      collarTieButtCutt = 0.0f;
      collarTieSegment = null;
      stackedBCType = MechZoneStackedBCType.No_StackedBC;
      stackedBCLength = 0.0f;
      stackedBCMaterial = null;
      maintainWebs = false;
      uninhabitable = true;
      floorLiveLoad = 0.0f;
      floorDeadLoad = 0.0f;
      acLoadingType = MechZoneACLoadType.None;
      ac_CenterLineLocation = 0.0f;
      ac_UserLoad = 0.0f;
      ac_Userwidth = 0.0f;
      designMethod = MechZoneDesignMethod.Pitch;
      centerLineLocation = 0.0f;
      deckingThickness = 0.0f;
      ac_AppliedLocation = MechZoneACAppliedLocation.BottomChord;
      id = System.Guid.Empty;
      lowerThresholdHeight = 0.0f;
      lowerThresholdOffset = 0.0f;
      unitMass = 0.0f;
      unitCapacity = 0.0f;
      runnerQuantity = 0;
      isSupportedByTopChord = false; // This is false by default, because if the quantity of 
      isSupportedByDecking = true;   // runner is zero, then the decking should exist.
    }

    #region ISerializable Implementation

    /// <summary>
    /// Restores fields through SerializationHelper.SetFields and is the counterpart of
    /// GetObjectData below; Initialize is not called.
    /// </summary>
    private StructureMechanicalZone(SerializationInfo info, StreamingContext context)
    {
      SerializationHelper.SetFields(this, info, context);
    }

    /// <summary>
    /// Writes the fields out through SerializationHelper.GetFieldData, in the form the private
    /// constructor above reads back.
    /// </summary>
    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
      SerializationHelper.GetFieldData(this, info, context);
    }
    #endregion
  }
}
