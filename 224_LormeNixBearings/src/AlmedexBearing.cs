/*
 * Defines the enums used to describe a bearing's drawing state, snap direction, symbol, creator
 * and flush-plate choice, and an abstract serializable base class that holds one bearing's
 * geometry, structural settings and references to nearby members. Every constructor resets state
 * through Initialize before applying its own arguments, and the deserializing constructor does the
 * same before handing the stored data to SerializationHelper. Most properties are plain field
 * accessors; Material and InvID also keep a companion Guid in step, and only those Guids and the
 * other non-[NonSerialized] fields are written out. BearingRectF turns the point, size, depth and
 * location into an outline rectangle. Equals, Copy and Clone compare or duplicate the field set,
 * and the virtual identity members return empty defaults for subclasses to override.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Bearings
{
  /// <summary>
  /// DrawingStyle is used to denote the current draw style of the bearing.
  /// </summary>
  public enum DrawingStyle
  {
    /// <summary>
    /// PLAIN is pinned to 0 and the rest follow in order, so HILITED is 1 and FILLED_HILITE is 4.
    /// </summary>
    PLAIN = 0,
    HILITED,
    DRAGGING,
    FINISH_DRAGGING,
    FILLED_HILITE
  }
  /// <summary>
  /// DrawingStyle is used to denote the current draw style of the bearing.
  /// </summary>
  [Obsolete("Use LormeNix.Bearings.DrawingStyle instead")]
  public enum DrawingStyleEnum
  {
    /// <summary>
    /// These three values are 0, 1 and 2, the same numbers as PLAIN, HILITED and DRAGGING in
    /// DrawingStyle, so a numeric cast between the two enums keeps their meaning.
    /// </summary>
    PLAIN_NET = 0,
    HILITED_NET,
    DRAGGING_NET
  }

  /// <summary>
  /// Initialize sets new bearings to BRG_SNAP_Y_POS, not to BRG_SNAP_UNKNOWN, which is the enum's 0
  /// value.
  /// </summary>
  public enum BearingSnapDir
  {
    BRG_SNAP_UNKNOWN,
    BRG_SNAP_X_POS,
    BRG_SNAP_Y_POS,
    BRG_SNAP_X_NEG,
    BRG_SNAP_Y_NEG,
    BRG_SNAP_X_SEARCH,
    BRG_SNAP_Y_SEARCH,
    BRG_SNAP_PERP,
    BRG_SNAP_NONE
  }
	
	/// <summary>
	/// This enum defines the supported types of bearing symbols.
	/// </summary>
  public enum BearingSymbol
	{
    /// <summary>
    /// None is pinned to -1, so Plate is 0 and each later name counts up by one from there.
    /// </summary>
    None = -1,
    Plate,
    ConcreteWall,
    Hanger,
    Ledger,
    Header,
    ToeNail,
    Strut,
    SupportingFascia,
    Fascia,
    WalingPlate,
    VerticalWebHoldDown,
    UserWebHoldDown,
    SupportingWorkLine,
    HangerSide,
    SupportingFasciaSide,
    FasciaSide,
    PlateHorizontalSegment,
    Stud,
    HangerAndWall,
    // The symbols that the bearings (part 072) map supporting entities to, kept below Last.
    SymbolWood,
    SymbolSteel,
    SymbolJackStud,
    SymbolWitness,
    SymbolUnbrace,
    SymbolRidge,
    /// <summary>
    /// Counting from Plate at 0, Last is 25, and the three names after it are 26, 27 and 28, so a
    /// test such as symbol &lt; Last leaves them out.
    /// </summary>
    Last,
    // Part 189's names (the North American truss helper), each a new value after the ones above.
    Solid,
    SelleRoButtDiamondSymbol,
    SelleRoTrussButtDiamondSymbol,
	};
  /// <summary>
  /// Enum for Bearing Symbols
  /// </summary>
  [Obsolete("Use LormeNix.Bearings.BearingSymbol instead")]
	public enum BearingSymbolEnum
	{
		DOUBLE_PLATE_BRG = 0,
		CONC_WALL_BRG,
		HANGER_BRG,
		LEDGER_BRG,
		HEADER_BRG,
		TOE_NAIL_BRG,
		/// <summary>
		/// The numbers match BearingSymbol only up to TOE_NAIL_BRG at 5; HANGER_AND_WALL_BRG is 6,
		/// which is Strut in BearingSymbol, while BearingSymbol.HangerAndWall is 18.
		/// </summary>
		HANGER_AND_WALL_BRG,
		LAST_SYMBOL	  
	};

	public enum BearingCreator
	{
		/// <summary>
		/// Initialize gives every new bearing STD as its creator.
		/// </summary>
		STD = 0,
		USER,
		STUB,
		CANT,
    BC_GABLE
	};

  public enum ApplyFlushPlate
  {
    /// <summary>
    /// Use FP Threshold 
    /// </summary>
    Threshold = 0,
    /// <summary>
    /// The values are set explicitly to 0, 1 and 2, so the stored numbers stay fixed even if the
    /// names are reordered.
    /// </summary>
    Yes = 1,
    No = 2
  }

  /// <summary>
  /// abstract base class for the bearings
  /// </summary>
  [Serializable]
  public abstract class AlmedexBearing
    : ICloneable
    , IBearing
    , ISerializable
  {
    #region Constructors

    #region Default

    /// <summary>
    /// Every construction path, including deserialization, runs Initialize, so a bearing never
    /// starts with fields left at their language defaults. Because Initialize is virtual, an
    /// override runs before the derived class's own constructor body.
    /// </summary>
    public AlmedexBearing()
    {
      Initialize();
    }

    #endregion Default

    public AlmedexBearing(float xloc, float size, float depth, BearingFixity type, BearingLocation edge)
      : this()
    {
      // Initialize runs a second time here, after the chained default constructor has already
      // called it; the assignments below then replace the defaults for point X, size, contact
      // length, fixity, depth and location.
      Initialize();

      // Y is read from the point Initialize has just set, so it is 0; only X comes from the
      // argument.
      this.point = new Point2D(xloc, point.Y);
      this.size = size;
      // Contact length starts equal to the full size and can be changed later through
      // ContactLength.
      this.contactLength = size;
      this.fixityType = type;
      this.depth = depth;
      this.locEdge = edge;
    }

    public AlmedexBearing(float xloc, float size, float depth, BearingFixity type, BearingLocation edge, BearingSymbol symbol)
      : this(xloc, size, depth, type, edge)
    {
      // The other constructor does all the setup; this one only swaps the Plate default symbol for
      // the one given.
      this.symbolType = symbol;
    }

    #endregion Constructors

    #region ISerializable Interface Implimentation
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    protected AlmedexBearing(SerializationInfo info, StreamingContext context)
    {
      // Initialize runs first, so every field already holds its default before
      // SerializationHelper.SetFields receives the stored data.
      Initialize();

      SerializationHelper.SetFields(this, info, context);
    }

    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // The explicit interface method passes the call to the protected virtual one, so a subclass
      // can override serialization while callers still go through ISerializable.
      GetObjectData(info, context);
    }

    protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      SerializationHelper.GetFieldData(this, info, context);
    }

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
    #endregion ISerializable Interface Implimentation

    #region IBearing Interface Implimentation
    #region Properties

    #region DrawStatus

    public DrawingStyle DrawStatus
    {
      get{return this.drawStatus;}
      set{this.drawStatus = value;}
    }

    #endregion DrawStatus

    #region SymbolType

    public BearingSymbol SymbolType
    {
      get{return this.symbolType;}
      set{this.symbolType = value;}
    }

    #endregion SymbolType

    #region ContactLength

    public float ContactLength
    {
      get{return this.contactLength;}
      set{this.contactLength = value;}
    }

    #endregion ContactLength

    #region SizeYReq

    public float SizeYReq
    {
      get{return this.sizeYReq;}
      set{this.sizeYReq = value;}
    }

    #endregion SizeYReq

    #region Exist

    public bool Exist
    {
      get{return this.exist;}
      set{this.exist = value;}
    }

    #endregion Exist

    #region Big

    public bool Big
    {
      get{return this.big;}
      set{this.big = value;}
    }

    #endregion Big

    #region Joint

    public int Joint
    {
      get{return this.joint;}
      set{this.joint = value;}
    }

    #endregion Joint

    #region RollerAngle

    public float RollerAngle
    {
      get{return this.rollerAngle;}
      set{this.rollerAngle = value;}
    }

    #endregion RollerAngle

    #region XSpring

    public float XSpring
    {
      get{return this.xSpring;}
      set{this.xSpring = value;}
    }

    #endregion XSpring

    #region YSpring

    public float YSpring
    {
      get{return this.ySpring;}
      set{this.ySpring = value;}
    }

    #endregion YSpring

    #region ZSpring

    public float ZSpring
    {
      get{return this.zSpring;}
      set{this.zSpring = value;}
    }

    #endregion ZSpring

    #region SnapEdgeMbr

    public ITrussMember SnapEdgeMbr
    {
      get
      {
        return this.snapEdgeMbr;
      }
      set
      {
        this.snapEdgeMbr = value;
      }
    }

    #endregion SnapEdgeMbr

    #region SnapMbrFacet

    public int SnapMbrFacet
    {
      get
      {
        return this.snapMbrFacet;
      }
      set
      {
        this.snapMbrFacet = value;
      }
    }

    #endregion SnapMbrFacet

    #region SnapDir

    public BearingSnapDir SnapDir
    {
      get
      {
        return this.snapDir;
      }
      set
      {
        this.snapDir = value;
      }
    }

    #endregion SnapDir

    #region SnapToMbrType

    public int SnapToMbrType
    {
      get
      {
        return this.snapToMbrType;
      }
      set
      {
        this.snapToMbrType = value;
      }
    }

    #endregion SnapToMbrType

    #region PinPanels

    public bool PinPanels
    {
      get
      {
        return this.pinPanels;
      }
      set
      {
        this.pinPanels = value;
      }
    }

    #endregion PinPanels

    #region LeftSideRefMbr

    public IPiece LeftSideRefMbr
    {
      get
      {
        return this.leftSideRefMbr;
      }
      set
      {
        this.leftSideRefMbr = value;
      }
    }

    #endregion LeftSideRefMbr

    #region RightSideRefMbr

    public IPiece RightSideRefMbr
    {
      get
      {
        return this.rightSideRefMbr;
      }
      set
      {
        this.rightSideRefMbr = value;
      }
    }

    #endregion RightSideRefMbr

    #region Depth

    public float Depth
    {
      get
      {
        return this.depth;
      }
      set
      {
        this.depth = value;
      }
    }

    #endregion Depth

    #region Created By
    /// <summary>
    /// Bearing created by whom
    /// </summary>
    public BearingCreator CreatedBy
    {
      get
      {
        return this.createdBy;
      }
      set
      {
        this.createdBy = value;
      }
    }
    #endregion Created By

    #region IsBearingTrussButt
		
    public bool IsBearingTrussButt
    {
      get
      {
        return this.isBearingTrussButt;
      }
      set
      {
        this.isBearingTrussButt = value;
      }
    }

    #endregion IsBearingTrussButt

    #region Material
    
    public IMaterial Material
    {
      get
      {
        return this.material;
      }
      set
      {
        // Setting a material also records its Id in materialID, and null clears the ID to
        // Guid.Empty, so the stored ID follows the object that was last assigned.
        if (value != null)
        {
          this.material = value;
          this.materialID = this.material.Id;
        }
        else
        {
          this.material = null;
          this.materialID = Guid.Empty;
        }
      }
    }
    /// <summary>
    /// Read-only; within this class it changes only through the Material setter and through Copy.
    /// </summary>
    public Guid MaterialID
    {
      get
      {
        return this.materialID;
      }
    }
    #endregion Material

    #region InvID

    public IConsiderList InvID
    {
      get
      {
        return this._considerList;
      }
      set
      {
        // Works like the Material setter: the list's Id goes into _considerListID, and null sets
        // it to Guid.Empty.
        if (value != null)
        {
          this._considerList = value;
          this._considerListID = this._considerList.Id;
        }
        else
        {
          this._considerList = null;
          this._considerListID = Guid.Empty;
        }
      }
    }
    public Guid ConsiderListID
    {
      get
      {
        return this._considerListID;
      }
    }

    #endregion InvId

    #region UserModified

    public bool UserModified
    {
      get
      {
        return this.userModified;
      }
      set
      {
        this.userModified = value;
      }
    }

    #endregion UserModified

    #region UserDefinedForcePerpToGrain

    public int UserDefinedForcePerpToGrain
    {
      get
      {
        return this._userDefinedFcp;
      }
      set
      {
        this._userDefinedFcp = value;
      }
    }

    #endregion UserDefinedForcePerpToGrain

    #region FixityType

    public BearingFixity FixityType
    {
      get{return this.fixityType;}
      set{this.fixityType = value;}
    }

    #endregion FixityType
    
    #region BearingSymbolType

    public BearingSymbolTypeEnum BearingSymbolType
    {
      // Reinterprets the symbol's number as a BearingSymbolTypeEnum value, so None turns into -1
      // and Plate into 0 under the other enum's names.
      get{return (BearingSymbolTypeEnum)SymbolType;}
    }

    #endregion BearingSymbolType

    #region Size

    public float Size
    {
      get{return this.size;}
      set{this.size = value;}
    }

    #endregion Size
    
    #region SizeY

    public float SizeY
    {
      get{return sizeY;}
      set{sizeY = value;}
    }

    #endregion SizeY

    #region RequiredSize

    public float RequiredSize
    {
      get{return this.sizeReq;}
      set{this.sizeReq = value;}
    }

    #endregion RequiredSize

    #region BearingCapacity

    public float BearingCapacity
    {
      get { return this._bearingCapacity; }
      set { this._bearingCapacity = value; }
    }

    #endregion BearingCapacity

    #region Location

    public Point2D Point
    {
      get{return this.point;}
      set{this.point = value;}
    }

    public BearingLocation Location
    {
      get{return this.locEdge;}
      set{this.locEdge = value;}
    }

    #endregion Location
    #region IsECB
    public bool IsECB
    {
      get
      {
        return this.isECB;
      }
      set
      {
        this.isECB = value;
      }
    }
    #endregion IsECB
    #endregion Peoperties

    #region Methods

    #region BearingID

    /// <summary>
    /// variable unique identifier that is not saved.
    /// </summary>
    public virtual String BearingID
    {
      // The base class returns an empty string; subclasses override it to supply a real
      // identifier.
      get{return String.Empty;}
    }

    #endregion BearingID

    #region BearingLabel

    /// <summary>
    /// BearingLabel is FieldName (as required) FabId and LoadCase
    /// </summary>
    public virtual String BearingLabel
    {
      // The label is only the ID here, so a subclass that overrides BearingID alone also changes
      // what BearingLabel returns.
      get{return BearingID;}
    }

    #endregion BearingLabel

    #region SupportingEntities

    /// <summary>
    /// This property returns the entitiy ids of the object that supports the bearings
    /// </summary>
    public virtual System.Collections.Generic.List<Guid> SupportingEntities
    {
      // A new empty list comes back on every call, so anything a caller adds to it is not kept.
      get{return new System.Collections.Generic.List<Guid>(0);}
    }

    #endregion SupportingEntities

    #region ID

    /// <summary>
    /// This property returns this objects unique id
    /// </summary>
    public virtual Guid ID
    {
      // Base bearings report Guid.Empty as their ID.
      get{return Guid.Empty;}
    }

    #endregion ID

    #region Update

    /// <summary>
    /// Update the based off of the passed parameters
    /// </summary>
    public virtual void Update(IBearingOptions updateFrom)
    {
      // Assigning through the properties, not the fields, keeps materialID and _considerListID in
      // step with the new objects. A null updateFrom throws before anything changes.
      this.Material = updateFrom.BearingMaterial;
      this.InvID = updateFrom.BearingMaterialConsiderList;
    }
    #endregion Update

    #region IBearing

    #region IsReleasedBearing

    /// <summary>
    /// Like the two members after it, this returns false in the base class, and only a subclass
    /// override can report something else.
    /// </summary>
    public virtual bool IsReleasedBearing
    {
      get{return false;}
    }

    #endregion IsReleasedBearing

    #region IsReleasedAtWall

    public virtual bool IsReleasedAtWall
    {
      get{return false;}
    }

    #endregion IsReleasedAtWall

    #region IsTopChordBearing

    public virtual bool IsTopChordBearing
    {
      get{return false;}
    }

    #endregion IsTopChordBearing
    #endregion IBearing

    #region Initialize

    /// <summary>
    /// All defaults go through the property setters, so the Material and InvID setters also clear
    /// their IDs to Guid.Empty.
    /// </summary>
    public virtual void Initialize()
    {
      this.DrawStatus = DrawingStyle.PLAIN;
      this.FixityType = BearingFixity.Fixed;
      this.SymbolType = BearingSymbol.Plate;
      this.Size = 0.0f;
      this.BearingCapacity = 0.0f;
      this.ContactLength = 0.0f;
      this.SizeY = 0.0f;
      this.RequiredSize = 0.0f;
      this.SizeYReq = 0.0f;
      this.Point = new Point2D(0.0f, 0.0f);
      this.Exist = true;
      this.Location = BearingLocation.Middle;
      this.Big = false;
      this.Joint = 0;
      this.RollerAngle = 0.0f;
      this.XSpring = 0.0f;
      this.YSpring = 0.0f;
      this.ZSpring = 0.0f;
      this.SnapEdgeMbr = null;
      // SnapToMbrType below uses the same -1 value, since neither setting has been worked out yet.
      this.SnapMbrFacet = -1;//This means it has not computed the edge snapping yet;
      this.SnapDir = BearingSnapDir.BRG_SNAP_Y_POS;
      this.SnapToMbrType = -1;
      this.PinPanels = false;
      this.LeftSideRefMbr = null;
      this.RightSideRefMbr = null;
      this.Depth = 0.0f;
      this.CreatedBy = BearingCreator.STD;
      this.IsBearingTrussButt = false;
      this.Material = null;
      this.InvID = null;
      UserDefinedForcePerpToGrain = 0;
      this.IsECB = false;
    }

    #endregion Initialize

    #region BearingRect

    /// <summary>
    /// Builds the outline from the reference point, grown by fOffset on every side. With size 4,
    /// depth 2, point (10,5) and offset 1: Left gives l=5, r=11, width 6; top 6, bottom 2, height
    /// 4.
    /// </summary>
    public RectangleF BearingRectF(float fOffset)
    {
      // These start at 0 so that a location other than Left, Right or Middle gives a rectangle
      // that starts at x 0 with width 0.
      float l = 0.0f, r = 0.0f;

      // Left runs the bearing leftward from point.X, Right runs it rightward, Middle centres it. Any
      // other location leaves l and r at 0.
      switch (locEdge)
      {
        case BearingLocation.Left:
          l = (this.point.X - this.size) - fOffset;
          r = this.point.X + fOffset;
          break;
        case BearingLocation.Right:
          l = this.point.X - fOffset;
          r = (this.point.X + this.size) + fOffset;
          break;
        // Middle centres the size on point.X. With size 4, point (10,5) and offset 1, half is 2,
        // so l is 7 and r is 13, which again gives a width of 6.
        case BearingLocation.Middle:
          {
            float fHalfSize = (this.size/2.0f);
            l = (this.point.X - fHalfSize) - fOffset;
            r = (this.point.X + fHalfSize) + fOffset;
            break;
          };
      }

      // The rectangle hangs down from point.Y by depth. RectangleF gets the top edge t, the larger
      // y, as its Y, and its height is depth plus twice the offset.
      float t = (this.point.Y + fOffset);
      float b = (this.point.Y - this.depth) - fOffset;
      RectangleF rect = new RectangleF(l, t, (r - l), (t-b) );
      // Each call also copies depth into sizeY as a side effect, so SizeY shows the depth used by
      // the most recent outline.
      this.sizeY = this.depth;
      return rect;
    }
    #endregion BearingRect

    #region Equals

    /// <summary>
    /// returns true if the objects are truly equal
    /// </summary>
    public override bool Equals(object obj)
    {
      // The exact runtime types must match, so two different subclasses are never equal, even when
      // their fields agree.
      if (obj == null || GetType() != obj.GetType())
        return false;

      AlmedexBearing comp = (AlmedexBearing)obj;//This is the one we are checking against.

      if (drawStatus != comp.drawStatus)
        return false;
      if (fixityType != comp.fixityType)
        return false;
      if (symbolType != comp.symbolType)
        return false;
      // Float sizes, positions and springs are compared with Tolerance.IsNearEqual, so values that
      // differ only by rounding still count as equal.
      if(Tolerance.IsNearEqual(size, comp.size) != true)
        return false;
      if (Tolerance.IsNearEqual(BearingCapacity, comp.BearingCapacity) != true)
        return false;
      if(Tolerance.IsNearEqual(contactLength, comp.contactLength) != true)
        return false;
      if(Tolerance.IsNearEqual(sizeY, comp.sizeY) != true)
        return false;
      if(Tolerance.IsNearEqual(sizeReq, comp.sizeReq) != true)
        return false;
      if(Tolerance.IsNearEqual(sizeYReq, comp.sizeYReq) != true)
        return false;
      if(Tolerance.IsNearEqual(point.X, comp.point.X) != true)
        return false;
      if(Tolerance.IsNearEqual(point.Y, comp.point.Y) != true)
        return false;
      if (exist != comp.exist)
        return false;
      if (locEdge != comp.locEdge)
        return false;
      if (big != comp.big)
        return false;
      if (joint != comp.joint)
        return false;
      // rollerAngle is compared exactly, unlike the float fields compared with tolerance around
      // it.
      if (rollerAngle != comp.rollerAngle)
        return false;
      if(Tolerance.IsNearEqual(xSpring, comp.xSpring) != true)
        return false;
      if(Tolerance.IsNearEqual(ySpring, comp.ySpring) != true)
        return false;
      if(Tolerance.IsNearEqual(zSpring, comp.zSpring) != true)
        return false;
      if (snapMbrFacet != comp.snapMbrFacet)
        return false;
      if (snapDir != comp.snapDir)
        return false;
      if (snapToMbrType != comp.snapToMbrType)
        return false;
      if (pinPanels != comp.pinPanels)
        return false;
      if(Tolerance.IsNearEqual(depth, comp.depth) != true)
        return false;
      if (createdBy != comp.createdBy)
        return false;
      if (isBearingTrussButt != comp.isBearingTrussButt)
        return false;
      // The interface-typed field is compared by reference, not by _considerListID. Material, the
      // snap member and the side reference members are not part of the comparison.
      if (_considerList != comp._considerList)
        return false;
      if (userModified != comp.userModified)
        return false;
      if (isECB != comp.isECB)
        return false;
      return true;//No non-matches found.
    }

    /// <summary>
    /// This operator checks for equality
    /// </summary>
    public static bool operator==(AlmedexBearing m1, AlmedexBearing m2)
    {
      // Casting to object makes these checks compare references instead of calling this operator
      // again recursively; a bearing is always equal to itself, and two nulls are equal.
      if((object)m1 == (object)m2)
        return true;

      // Exactly one side is null at this point, so the result is false without calling Equals.
      if((object)m1 == null || (object)m2 == null)
        return false;

      return m1.Equals(m2);
    }

    /// <summary>
    /// This operator check for an in-equality
    /// </summary>
    public static bool operator!=(AlmedexBearing m1, AlmedexBearing m2)
    {
      // Defined as the negation of ==, so the two operators can never disagree.
      return (!(m1 == m2));
    }

    #endregion Equals

    #region GetHashCode

    /// <summary>
    /// returns the hashcode
    /// </summary>
    public override int GetHashCode()
    {
      // Only fields that Equals compares exactly are used, so equal bearings hash alike.
      unchecked
      {
        // For a Hanger symbol (2), the hash starts at 2, becomes 794 XOR the fixity value, then is
        // multiplied by 397 again and XORed with joint; unchecked lets the multiplications wrap
        // around.
        int hash = (int)symbolType;
        hash = (hash * 397) ^ (int)fixityType;
        hash = (hash * 397) ^ joint;
        return hash;
      }
    }
    #endregion GetHashCode

    #region Copy

    /// <summary>
    /// Copy method
    /// </summary>
    public virtual void Copy(AlmedexBearing from)
    {
      // A null source, or copying onto itself, leaves the bearing unchanged.
      if (from == null || (object)this == (object)from)
        return;

      this.DrawStatus = from.DrawStatus;
      this.FixityType = from.FixityType;
      this.SymbolType = from.SymbolType;
      this.Size = from.Size;
      this.BearingCapacity = from.BearingCapacity;
      this.ContactLength = from.ContactLength;
      this.SizeY = from.SizeY;
      this.RequiredSize = from.RequiredSize;
      this.SizeYReq = from.SizeYReq;
      // Point is assigned as it stands, unlike Clone, which builds a new Point2D.
      this.Point = from.Point;
      this.Exist = from.Exist;
      this.Location = from.Location;
      this.Big = from.Big;
      this.Joint = from.Joint;
      this.RollerAngle = from.RollerAngle;
      this.XSpring = from.XSpring;
      this.YSpring = from.YSpring;
      this.ZSpring = from.ZSpring;
      this.SnapEdgeMbr = from.SnapEdgeMbr;
      this.SnapMbrFacet = from.SnapMbrFacet;
      this.SnapDir = from.SnapDir;
      this.SnapToMbrType = from.SnapToMbrType;
      this.PinPanels = from.PinPanels;
      this.LeftSideRefMbr = from.LeftSideRefMbr;
      this.RightSideRefMbr = from.RightSideRefMbr;
      this.Depth = from.Depth;
      this.CreatedBy = from.CreatedBy;
      this.IsBearingTrussButt = from.IsBearingTrussButt;
      this.Material = from.Material;
      // The Material setter has just derived materialID from the source material, or set it to
      // Guid.Empty for null. This line puts back the source's stored ID, so a bearing whose
      // material object is unset still keeps its material ID.
      this.materialID = from.materialID;
      this.InvID = from.InvID;
      // Restores the source's list ID in the same way, after the InvID setter has set it.
      this._considerListID = from._considerListID;
      this.UserModified = from.UserModified;
      this.IsECB = from.IsECB;
    }
   
    #endregion Copy

    #region Clone

    /// <summary>
    /// This method returns the clone of the current object
    /// </summary>
    public virtual object Clone()
    {
      // MemberwiseClone copies every field, so material, the consider list, the snap member and
      // both reference members stay shared with the original.
      AlmedexBearing clonedObject = (AlmedexBearing) this.MemberwiseClone();
      // Gives the clone its own Point2D built from the same coordinates.
      clonedObject.Point = new Point2D(this.point.X, this.point.Y);

      return clonedObject;
    }

    #endregion Clone
    #endregion Methods
    #endregion IBearing Interface Implimentation

    #region Member Variables
    /// <summary>
    /// [NonSerialized] leaves the material object out of the serialized data; the materialID below
    /// is the part that gets stored.
    /// </summary>
    [NonSerialized]
    private IMaterial material;
    private Guid materialID;
    /// <summary>
    /// Like material, only the list's ID below is serialized, not the list object itself.
    /// </summary>
    [NonSerialized]
    private IConsiderList _considerList;
    private Guid _considerListID;
    private DrawingStyle drawStatus;
    private BearingFixity fixityType;
    private BearingSymbol symbolType;
    private float size;
    private float contactLength;
    private float sizeY;
    private float sizeReq;
    private float sizeYReq;
    private float _bearingCapacity;
    /// <summary>
    /// Together with size, depth and locEdge, this is the input that BearingRectF uses to build the
    /// outline.
    /// </summary>
    private Point2D point;
    private bool exist;
    private BearingLocation locEdge;
    private bool big;
    private int joint;
    private float rollerAngle;
    private float xSpring;
    private float ySpring;
    private float zSpring;
    private ITrussMember snapEdgeMbr;
    /// <summary>
    /// -1 means the edge snap facet has not been computed yet.
    /// </summary>
    private int snapMbrFacet;
    private BearingSnapDir snapDir;
    private int snapToMbrType;
    private bool pinPanels;
    private IPiece leftSideRefMbr;
    private IPiece rightSideRefMbr;
    private float depth;
    private BearingCreator createdBy;
    private bool isBearingTrussButt;
    private bool userModified;
    private bool isECB;
    private int _userDefinedFcp;
    #endregion Member Variables
  }
}
